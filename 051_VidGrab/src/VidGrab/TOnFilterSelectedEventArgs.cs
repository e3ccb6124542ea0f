/*
 * Event data with a filter name and a public rejectFilter flag that a handler may set.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnFilterSelectedEventArgs: System.EventArgs
	{
		public int sender;
		public string filterName;
		public bool rejectFilter;

	}
}
