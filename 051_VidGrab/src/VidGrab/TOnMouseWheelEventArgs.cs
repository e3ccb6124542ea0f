/*
 * Mouse-wheel event data: the video window, the direction as directionUp, and the x/y position.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnMouseWheelEventArgs: System.EventArgs
	{
		public int sender;
		public int videoWindow;
		public bool directionUp;
		public int x;
		public int y;

	}
}
