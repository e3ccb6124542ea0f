/*
 * Shows the process's private memory in kilobytes as command text, while the command stays hidden,
 * disabled and inert. The Process is cached on first read of Text, refreshed on every read, and
 * disposed with the command.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
	public class MemoryUsageCommand : BaseCommand
	{
		protected const int PollingInterval = 1000;

		Process currentProcess = null;

		private MemoryUsageCommand() : this(true)
		{		
		}

		protected MemoryUsageCommand(bool startTimer) : base()
		{
			Shortcut = Shortcut.None;
			Events = ProjectEvent.None;
			Visible = false;
		}

		public override string Text
		{
			get
			{
				currentProcess = currentProcess ?? Process.GetCurrentProcess();
				// Without Refresh the cached Process would keep returning its first sample.
				currentProcess.Refresh();
				return (currentProcess.PrivateMemorySize64 / 1024).ToString("N0") + " K";
			}
		}

		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}

		protected override void OnUpdate()
		{
			Enabled = false;
			Visible = false;
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (!disposing)
				return;
			currentProcess?.Dispose();
		}
	}
}
