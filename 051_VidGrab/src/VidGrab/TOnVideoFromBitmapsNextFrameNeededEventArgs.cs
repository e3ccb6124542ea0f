/*
 * Holds an int sender and a firstSample flag.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnVideoFromBitmapsNextFrameNeededEventArgs: System.EventArgs
	{
		public int sender;
		public bool firstSample;

	}
}
