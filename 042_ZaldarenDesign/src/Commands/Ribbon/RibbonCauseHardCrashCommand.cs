/*
 * Diagnostic command that ends the process with an unhandled managed exception. It turns on
 * WinForms cross-thread checking and then focuses the main form from a new thread, which the
 * framework rejects by throwing on that thread.
 */
using Zaldaren.Windows.Forms;
using Serilog;
using System.Threading;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonCauseHardCrashCommand : BaseCommand
    {
        public override string Text
        {
            get { return "Cause hard crash"; }
        }

        public override string ToolTipTitle
        {
            get { return "Cause hard crash|Terminates Storyline immediately with an unhandled managed exception."; }
        }

        protected RibbonCauseHardCrashCommand()
            : base()
        {
            this.Events = ProjectEvent.None;
        }

        protected override void OnExecute(params object[] values)
        {
            // This has to be set before the thread starts so that the cross-thread Focus call is
            // checked and throws.
            Control.CheckForIllegalCrossThreadCalls = true;
            // Nothing on the new thread catches the exception, so it goes unhandled.
            new Thread(() =>
            {
                MainForm.Focus();
            })
            { Name = "Watchdog hard crash test"}.Start();
        }

        protected override void OnUpdate()
        {
            Enabled = true;
            Visible = true;
        }
    }
}
