/*
 * Raises a fixed test exception and passes it to the error reporter's silent send, then awaits the
 * result. It listens to no project events and is enabled and visible on every update.
 */
using Zaldaren.Design.Properties;
using static Zaldaren.Instances;
using System;
using System.Threading.Tasks;

namespace Zaldaren.Design.Commands.Ribbon
{
	public class RibbonSendErrorSilentlyCommand : AsyncBaseCommand
	{
		protected RibbonSendErrorSilentlyCommand()
		{
			Events = ProjectEvent.None;
		}

		public override string Text => "Log error silently";

		public override string ToolTipTitle => string.Empty;

		protected override async Task OnExecuteAsync( params object[] values )
		{
			// The exception is only created and handed on, never thrown, so no stack trace is
			// captured.
			var ex = new InvalidOperationException( "Testing sending silent background error report." );
			// ConfigureAwait(true) resumes the rest of the method on the captured synchronization
			// context.
			await ErrorReporter.SendSilentlyAsync( ex ).ConfigureAwait( true );
		}

		protected override void OnUpdate()
		{
			Enabled = true;
			Visible = true;
		}
	}
}
