/*
 * Holds the source video width and height as ints.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnResizeVideoEventArgs: System.EventArgs
	{
		public int sender;
		public int sourceWidth;
		public int sourceHeight;

	}
}
