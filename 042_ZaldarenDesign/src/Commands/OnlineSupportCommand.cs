/*
 * Declares the online-support command with localized text and tooltip, no shortcut and
 * ProjectEvent.None as its events.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Diagnostics.Instrumentation;
using Zaldaren.Globalization;
using Zaldaren.Windows.Forms;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
    public sealed class OnlineSupportCommand : BaseCommand
    {
        internal OnlineSupportCommand()
        {
            Shortcut = Shortcut.None;
            Events = ProjectEvent.None;
        }

        public override string Text
        {
            get { return Properties.Resources.OnlineSupportCommandText; }
        }

        public override string ToolTipTitle
        {
            get { return Properties.Resources.OnlineSupportCommandToolTipTitle; }
        }

        protected override void OnExecute(params object[] values)
        {
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            // Visible copies Enabled, which was just set to true, so the command is always shown
            // and enabled.
            Visible = Enabled;
        }
    }
}
