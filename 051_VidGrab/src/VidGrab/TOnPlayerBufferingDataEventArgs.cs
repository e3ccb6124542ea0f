/*
 * Holds an int sender and a startingToBuffer flag.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnPlayerBufferingDataEventArgs: System.EventArgs
	{
		public int sender;
		public bool startingToBuffer;

	}
}
