/*
 * Holds both the old and the new TPlayerState of a player state change.
 */
using System;
using System.Windows.Forms;

namespace VidGrab
{
	public class TOnPlayerStateChangedEventArgs: System.EventArgs
	{
		public int sender;
		public VidGrab.TPlayerState oldPlayerState;
		public VidGrab.TPlayerState newPlayerState;

	}
}
