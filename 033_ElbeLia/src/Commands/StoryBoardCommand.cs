/*
 * Story command with no image, shortcut or action. Its update shows and enables it together, only
 * when a story is loaded and the view is Design.
 */
using System.Drawing;
using System.Windows.Forms;
using JetBrains.Annotations;
using Zaldaren.Design.Commands;
using Zaldaren.Windows.Forms;
using ElbeLia;
using Zaldaren.Windows.Forms.VisualStyles;

namespace ElbeLia.Commands
{
    public sealed class StoryBoardCommand : BaseCommand
    {
        internal StoryBoardCommand()
        {
            Shortcut = Shortcut.None;
            Image = null;
            // Assigned rather than combined with |=, so any event flags set by the base
            // constructor are replaced.
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text => Properties.Resources.Story;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate() => Visible = Enabled = (ProgramState.Story != null && View == Zaldaren.Design.UI.ViewType.Design);
    }
}
