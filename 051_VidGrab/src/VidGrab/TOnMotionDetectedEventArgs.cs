/*
 * Motion event data: a double global motion ratio, the x/y of the cell with most motion, the frame
 * bitmap, number, time and id, and a writable captureFrame flag.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnMotionDetectedEventArgs: System.EventArgs
	{
		public int sender;
		public double globalMotionRatio;
		public int maxMotionCellX;
		public int maxMotionCellY;
		public int frameBitmapHandle;
		public uint frameNumber;
		public long frameTime;
		public int frameId;
		public bool captureFrame;

	}
}
