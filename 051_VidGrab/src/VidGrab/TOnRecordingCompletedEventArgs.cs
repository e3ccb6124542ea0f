/*
 * Recording result: the file name and a success flag.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnRecordingCompletedEventArgs: System.EventArgs
	{
		public int sender;
		public string fileName;
		public bool success;

	}
}
