/*
 * Resets the current slide's background appearance as one undoable step under a wait cursor, then
 * marks the slide dirty and repaints the stage. The command is offered only when the slide allows
 * a background reset and its appearance is not already at defaults.
 */
using Zaldaren.Windows.Forms;
using Zaldaren.Model;
using Zaldaren.Resources;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class ResetSlideBackgroundCommand : BaseCommand
    {
        internal ResetSlideBackgroundCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
            Image = StockResources.GetSharedImage(StockImages.Reset24);
        }

        public override string Text
        {
            get { return Properties.Resources.ResetSlideBackgroundCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.ResetSlideBackgroundCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
            var slide = ProjectProvider.CurrentSlideBase;
            if (slide != null)
            {
                using (new WaitCursor())
                {
                    using (var undoGroup = UndoManager.BeginUndoGrouping(Zaldaren.Resources.Properties.Resources.ResetSlideBackgroundUndo))
                    {
                        // The appearance is added to the undo group before ResetAppearance runs,
                        // so it joins this undoable step before it changes.
                        undoGroup.Add(slide.Appearance);
                        slide.ResetAppearance();
                        ((ISlideBase)ProjectProvider.CurrentSlide).MakeDirty(true);
                        Stage.Invalidate();
                    }
                }
            }
        }

        protected override void OnUpdate()
        {
            Visible = HasProject && ProjectProvider.CurrentSlideBase != null;
            // Being visible is not enough to be enabled: an appearance that already uses defaults
            // leaves the command shown but disabled.
            Enabled = Visible && ProjectProvider.CurrentSlideBase != null && ProjectProvider.CurrentSlideBase.CanResetBackground && !ProjectProvider.CurrentSlideBase.Appearance.UsesDefaults;
        }
    }
}
