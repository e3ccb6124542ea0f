/*
 * Mouse button event data: the video window, a TMouseButton and the x/y position.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnVideoMouseUpDownEventArgs: System.EventArgs
	{
		public int sender;
		public int videoWindow;
		public VidGrab.TMouseButton button;
		public int x;
		public int y;

	}
}
