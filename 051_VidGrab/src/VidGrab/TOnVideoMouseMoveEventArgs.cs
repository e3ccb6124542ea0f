/*
 * Mouse-move event data: the video window and the x/y position as ints.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnVideoMouseMoveEventArgs: System.EventArgs
	{
		public int sender;
		public int videoWindow;
		public int x;
		public int y;

	}
}
