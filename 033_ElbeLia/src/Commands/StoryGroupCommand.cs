/*
 * Story command with no image, shortcut or action. Its update sets the two states separately: it
 * is enabled whenever a story exists and visible only in Design view.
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
    public sealed class StoryGroupCommand : BaseCommand
    {
        internal StoryGroupCommand()
        {
            Shortcut = Shortcut.None;
            Image = null;
            Events = ProjectEvent.CurrentSlideChanged | ProjectEvent.CurrentSlideChanged;
        }

        public override string Text => Properties.Resources.Story;

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            // Visibility ignores the story, so in Design view with no story loaded the item shows
            // but stays disabled.
            Enabled = (ProgramState.Story != null);
            Visible = (View == Zaldaren.Design.UI.ViewType.Design);
        }
    }
}
