/*
 * Reapplies the layout to the current slide as one undoable step. The public static Reset takes
 * any number of slides and repaints the stage once at the end.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using System.Windows.Forms;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands
{
    public class ResetBackgroundCommand : BaseCommand
    {
        internal ResetBackgroundCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
            Image = null;
        }

        public override string Text
        {
            get { return Properties.Resources.ResetBackgroundCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.ResetBackgroundCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            if (ProjectProvider.CurrentSlideBase != null)
            {
                using (UndoManager.BeginUndoGrouping(Zaldaren.Resources.Properties.Resources.ResetSlideUndo))
                {
                    Reset(ProjectProvider.CurrentSlideBase);
                }
            }
        }

        public static void Reset(params ISlideBase[] values)
        {
            using (new WaitCursor())
            {
                foreach (var slide in values)
                {
                    slide.ApplyLayout();
                }
                // The stage is invalidated once after every slide's layout has been applied, not
                // once per slide; an empty array still causes a repaint.
                Stage.Invalidate();
            }
        }

        protected override void OnUpdate()
        {
            // Enabled needs a project and a current slide that is not a base layout, with no
            // selected shapes and no shape-state editing; Visible then mirrors it.
            Enabled = HasProject && ProjectProvider.CurrentSlideBase != null && !(ProjectProvider.CurrentSlide is IBaseLayout) && ProjectProvider.CurrentSlideBase.SelectedShapes.Count == 0 && !EditingShapeState;
            Visible = Enabled;
        }
    }
}
