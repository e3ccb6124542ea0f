/*
 * Reports the current process's GDI object count as command text, while the command itself stays
 * hidden, disabled and does nothing when run.
 */
using System.Diagnostics;
using System.Windows.Forms;

namespace Zaldaren.Design.Commands
{
	public sealed class GdiResourcesCommand : BaseCommand
	{
        internal GdiResourcesCommand()
		: base()
		{
			Shortcut = Shortcut.None;
			Events = ProjectEvent.None;
			Visible = false;
		}

		public override string Text
		{
			get
			{
				// A fresh Process is taken on each read of Text and disposed at the end of the
				// getter.
				using var process = Process.GetCurrentProcess();
				var count = Zaldaren.Runtime.InteropServices.user32.GetGuiResources(process.Handle, Zaldaren.Runtime.InteropServices.GuiResources.GR_GDIOBJECTS);
				return "GDI Objects: " + count.ToString("N0");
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

	}
}
