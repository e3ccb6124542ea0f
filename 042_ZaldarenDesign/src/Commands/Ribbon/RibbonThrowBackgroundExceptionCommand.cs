/*
 * Test command that throws from a thread-pool task rather than on the calling thread.
 */
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands.Ribbon
{
    public class RibbonThrowBackgroundExceptionCommand : BaseCommand
    {
        protected RibbonThrowBackgroundExceptionCommand()
        {
            this.Events = ProjectEvent.None;
        }

        public override string Text => "Throw Background Exception";

        public override string ToolTipTitle => string.Empty;

        protected override void OnExecute(params object[] values)
        {
            // The task is neither awaited nor stored, so the exception stays inside the discarded
            // Task and does not reach the caller of OnExecute.
            Task.Run(() => { throw new NotImplementedException("Test Background Exception"); } );
        }

        protected override void OnUpdate()
        {
            this.Enabled = true;
            this.Visible = true;
        }
    }
}
