/*
 * A Flash control that shows a player logo movie and passes help requests to its parent.
 * UpdateMovie always resets first, then loads the given movie and records the logo file name, so
 * an empty movie path leaves the control in its reset state.
 */
using System.ComponentModel;
using System.Windows.Forms;
using Zaldaren.AxInterop.ShockwaveFlashObjects;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Design.UI.PlayerProperties.PlayerLayout
{
	[ToolboxItem(false)]
	public sealed class LogoFlash : FlashEx
	{
		private const int WM_HELP = 0x53;

		protected override void WndProc(ref Message m)
		{
			// Help messages are sent to the parent window instead of being handled by the Flash
			// control, and the base handler is skipped.
			if (m.Msg == WM_HELP)
			{
				user32.SendMessage(this.Parent.Handle, m.Msg, m.WParam, m.LParam);
				return;
			}
			base.WndProc(ref m);
		}

		public string OriginalFilename { get; private set; }

		internal void Reset()
		{
			this.Movie = "#0";
			this.OriginalFilename = string.Empty;
		}

		internal void UpdateMovie(string swfFilePath, string logoFileNamePath)
		{
			Reset();

			if (!string.IsNullOrEmpty(swfFilePath))
			{
				this.Movie = swfFilePath;
				this.OriginalFilename = logoFileNamePath;
			}
			else
			{
				this.OriginalFilename = string.Empty;
			}
		}
	}
}
