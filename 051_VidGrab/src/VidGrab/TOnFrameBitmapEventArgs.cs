/*
 * Holds an int sender and two unsigned values, frameInfo and bitmapInfo.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFrameBitmapEventArgs: System.EventArgs
	{
		public int sender;
		public uint frameInfo;
		public uint bitmapInfo;

	}
}
