/*
 * Outcome of a frame capture: the bitmap handle and its width and height, the frame's unsigned
 * number, 64-bit time and int id, the TFrameCaptureDest kind, a file name and a success flag.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFrameCaptureCompletedEventArgs: System.EventArgs
	{
		public int sender;
		public int frameBitmapHandle;
		public int bitmapWidth;
		public int bitmapHeight;
		public uint frameNumber;
		public long frameTime;
		public VidGrab.TFrameCaptureDest destType;
		public string fileName;
		public bool success;
		public int frameId;

	}
}
