/*
 * Event data with an int sender, an integer new-state value and its text label.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnDVCommandCompletedEventArgs: System.EventArgs
	{
		public int sender;
		public int newStateValue;
		public string newStateLabel;

	}
}
