/*
 * Checkable command, also bound to Shift+F9, that switches Project.ShowGrid. Execute flips the
 * flag, a check change copies Checked into it, and OnUpdate mirrors the flag back into Checked.
 */
using System;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Resources.Properties;

namespace Zaldaren.Design.Commands.Ribbon
{
    public sealed class RibbonShowGridlinesCommand : BaseCommand
    {
        internal RibbonShowGridlinesCommand()
        {
            Shortcut = Shortcut.ShiftF9;
            // The |= keeps whatever events the base class already registered and adds ViewChanged.
            Events |= ProjectEvent.ViewChanged;
            Enabled = false;
            Visible = true;
            Checked = false;
            QuickAccessKey = "G";
        }

        public override string Text => Zaldaren.Design.Properties.Resources.Gridlines;

        public override string ToolTipTitle => Zaldaren.Design.Properties.Resources.GridlinesToolTipTitle;

        protected override void OnExecute(params object[] values)
        {
            // Nothing changes when there is no Stage.
            if (Stage != null)
            {
                Project.ShowGrid = !Project.ShowGrid;
            }
        }

        protected override void OnCheckChanged(EventArgs e)
        {
            if (Stage != null)
            {
                Project.ShowGrid = Checked;
            }
        }

        protected override void OnUpdate()
        {
            Visible = true;
            Enabled = EditingSlide;
            // Without a project the command shows as unchecked.
            Checked = Project != null && Project.ShowGrid;
        }
    }
}
