/*
 * Log event data: a TLogType, a severity held as a string, and the message text.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnLogEventArgs: System.EventArgs
	{
		public int sender;
		public VidGrab.TLogType logType;
		public string severity;
		public string infoMsg;

	}
}
