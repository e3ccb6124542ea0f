/*
 * Holds an int sender and a single unsigned frameInfo value.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFrameProgress2EventArgs: System.EventArgs
	{
		public int sender;
		public uint frameInfo;

	}
}
