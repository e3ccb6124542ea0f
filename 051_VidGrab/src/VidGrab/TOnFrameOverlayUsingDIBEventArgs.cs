/*
 * Overlay event data that pairs a frame bitmap handle with the frame's unsigned number, 64-bit
 * time and int id.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFrameOverlayUsingDIBEventArgs: System.EventArgs
	{
		public int sender;
		public int frameBitmapHandle;
		public uint frameNumber;
		public long frameTime;
		public int frameId;

	}
}
