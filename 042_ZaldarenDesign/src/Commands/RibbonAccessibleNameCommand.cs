/*
 * Ribbon toggle that always shows and enables itself. It forwards execution, with its arguments,
 * to the command named AccessibleName and copies that command's Checked state on each update.
 */
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class RibbonAccessibleNameCommand : BaseCommand
    {
        private RibbonAccessibleNameCommand()
        {
            Events = ProjectEvent.None;
        }

        public override string Text
        {
            get { return "Show Accessibility Names"; }
        }

        public override string ToolTipTitle
        {
            get { return string.Empty; }
        }

        protected override void OnExecute(params object[] values)
        {
            GetCommand("AccessibleName").Execute(values);
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
            Checked = GetCommand("AccessibleName").Checked;
        }
    }
}
