/*
 * Describes one window through its int handle, its name and its class, with the int sender.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnEnumerateWindowsEventArgs: System.EventArgs
	{
		public int sender;
		public int windowHandle;
		public string windowName;
		public string windowClass;

	}
}
