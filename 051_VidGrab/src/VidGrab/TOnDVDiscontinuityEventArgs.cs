/*
 * Event data with an int sender and a public deliverNewFrame flag that a handler can overwrite.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnDVDiscontinuityEventArgs: System.EventArgs
	{
		public int sender;
		public bool deliverNewFrame;

	}
}
