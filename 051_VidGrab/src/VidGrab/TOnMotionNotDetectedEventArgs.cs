/*
 * Event data with the frame bitmap, its number, time and id, plus a writable captureFrame flag.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnMotionNotDetectedEventArgs: System.EventArgs
	{
		public int sender;
		public int frameBitmapHandle;
		public uint frameNumber;
		public long frameTime;
		public int frameId;
		public bool captureFrame;

	}
}
