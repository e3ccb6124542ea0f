/*
 * Progress event data with a frame's unsigned number, 64-bit time and int id.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFrameProgressEventArgs: System.EventArgs
	{
		public int sender;
		public uint frameNumber;
		public long frameTime;
		public int frameId;

	}
}
