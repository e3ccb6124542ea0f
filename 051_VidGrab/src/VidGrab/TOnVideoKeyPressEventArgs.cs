/*
 * Key-press event data: the video window, the char key and an int physicalKey code.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnVideoKeyPressEventArgs: System.EventArgs
	{
		public int sender;
		public int videoWindow;
		public char key;
		public int physicalKey;

	}
}
