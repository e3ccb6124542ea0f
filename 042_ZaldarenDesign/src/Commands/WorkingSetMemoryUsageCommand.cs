/*
 * Shows the process's working set in kilobytes as the text of a hidden, disabled, inert command.
 * One cached Process is reused, refreshed on each read and disposed with the command.
 */
using System.Diagnostics;
using System.Numerics;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
	public sealed class WorkingSetMemoryUsageCommand : BaseCommand
	{
		Process currentProcess = null;

        internal WorkingSetMemoryUsageCommand() : base()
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
				currentProcess.Refresh();
				long workingSet64 = currentProcess.WorkingSet64;
				// A negative reading is taken as a wrapped 32-bit value and 2^32 is added, so -1
				// becomes 4294967295 bytes.
				if (workingSet64 < 0)
				{
					workingSet64 += (1L << 32);
				}
				return "Working Set: " + (workingSet64 / 1024).ToString("N0") + " K";
			}
		}

		public override string ToolTipTitle => string.Empty;

		protected override void OnExecute(params object[] values)
		{
		}
		protected override void Dispose(bool disposing)
		{
			base.Dispose (disposing);
			if (disposing)
				currentProcess?.Dispose();
		}

		protected override void OnUpdate()
		{
			Enabled = false;
			Visible = false;
		}


	}
}
