/*
 * Holds the lowest and highest channel numbers of the scan range.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnTVChannelScanStartedEventArgs: System.EventArgs
	{
		public int sender;
		public int minChannel;
		public int maxChannel;

	}
}
