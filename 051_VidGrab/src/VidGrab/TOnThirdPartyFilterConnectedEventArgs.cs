/*
 * Event data with a TThirdPartyFilterList location, an index, and the connected filter's interface
 * typed only as object.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnThirdPartyFilterConnectedEventArgs: System.EventArgs
	{
		public int sender;
		public VidGrab.TThirdPartyFilterList location;
		public int index;
		public object intf;

	}
}
