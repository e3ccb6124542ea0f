/*
 * Holds the index of the text overlay whose scrolling has finished.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnTextOverlayScrollingCompletedEventArgs: System.EventArgs
	{
		public int sender;
		public int textOverlayIndex;

	}
}
