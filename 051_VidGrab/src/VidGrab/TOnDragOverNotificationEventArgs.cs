/*
 * Drag-over event data: sender, source, x/y position, a TDragAction state and a public accept flag
 * that a handler can set.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnDragOverNotificationEventArgs: System.EventArgs
	{
		public int sender;
		public int source;
		public int x;
		public int y;
		public VidGrab.TDragAction state;
		public bool accept;

	}
}
