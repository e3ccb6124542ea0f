/*
 * Checkable command that switches Project.ShowGuides. Execute flips the flag, a check change
 * copies Checked into it, and OnUpdate mirrors it back into Checked while enabling the command
 * only when a slide is being edited.
 */
using System;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShowGuidesCommand : BaseCommand
    {
        internal RibbonShowGuidesCommand()
        {
            Events |= ProjectEvent.ViewChanged;
            Enabled = false;
            Visible = true;
            Checked = false;
            QuickAccessKey = "S";
        }

        public override string Text => Zaldaren.Design.Properties.Resources.Guides;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.GuidesToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
            // Both setters act only when a Stage exists.
            if (Stage != null)
            {
                Project.ShowGuides = !Project.ShowGuides;
            }
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            if (Stage != null)
            {
                Project.ShowGuides = Checked;
            }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = EditingSlide;
            // Without a project the command shows as unchecked.
            Checked = Project != null && Project.ShowGuides;
        }
    }
}
