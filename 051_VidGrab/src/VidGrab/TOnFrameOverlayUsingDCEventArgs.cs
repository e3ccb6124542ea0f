/*
 * Overlay event data that pairs an int dc handle with the frame's number, time and id.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFrameOverlayUsingDCEventArgs: System.EventArgs
	{
		public int sender;
		public int dc;
		public uint frameNumber;
		public long frameTime;
		public int frameId;

	}
}
