/*
 * Ribbon toggle that flips the formatter's ShapePause state for the selected shapes and shows that
 * state back as the button's check mark and icon. The constructor subscribes to
 * ProjectFile.ShapeTimeChanged so that timing edits refresh the button, and Dispose removes the
 * same handler. Executing the command, or toggling its check box, writes the new state, redraws
 * the timeline and then calls Update so that OnUpdate recomputes Enabled, Checked and Image.
 */
using System;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShapePauseCommand : BaseCommand
    {
        internal RibbonShapePauseCommand()
        {
            Image = StockResources.GetSharedImage(StockImages.Pause);
            Events = ProjectEvent.CurrentProjectChanged | ProjectEvent.CurrentSlideChanged |
                     ProjectEvent.ShapeSelectionChanged;
            Enabled = false;
            Visible = true;
            QuickAccessKey = "P";
            ProjectFile.ShapeTimeChanged += ProjectFile_ShapeTimeChanged;
        }

        public override string Text => Zaldaren.Resources.Properties.Resources.PauseVideoNewLineUntilClicked;

        public override string ToolTipTitle => Zaldaren.Resources.Properties.Resources.PauseVideoUntilClickToolTip;

        private void ProjectFile_ShapeTimeChanged(object sender, ShapeEventArgs e)
        {
            Update();
        }

        protected override void OnExecute(params object[] values)
        {
            // Any value other than False becomes False, and only False becomes True.
            UI.Ribbon.FormatterContext.ShapePause =
                (UI.Ribbon.FormatterContext.ShapePause != BoolState.False) ? BoolState.False : BoolState.True;
            // The timeline is redrawn so it shows the changed pause state straight away.
            SlideView.Timeline.Invalidate(true);
            Update();
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            // Checking or unchecking routes through Execute, so both paths run the same toggle in
            // OnExecute.
            Execute();
        }

        protected override void OnUpdate()
        {
            Enabled = false;
            if (EditingSlide && ProjectProvider.CurrentSlide != null)
            {
                var shapes = UI.Ribbon.FormatterContext.Shapes;
                Enabled = shapes.Count > 0;
            }
            Visible = Enabled;
            // Checked means ShapePause is False, and a disabled command is never checked.
            Checked = Enabled && UI.Ribbon.FormatterContext.ShapePause == BoolState.False;
            // The icon is Pause while checked and Unpin otherwise.
            Image = StockResources.GetSharedImage(Checked ? StockImages.Pause : StockImages.Unpin);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            if (disposing)
            {
                ProjectFile.ShapeTimeChanged -= ProjectFile_ShapeTimeChanged;
            }
        }
    }
}
