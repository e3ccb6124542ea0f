/*
 * Delegate and event data for owner-change notifications, carrying one flag that tells whether
 * deserialization caused the change.
 */
using System;

namespace Zaldaren.Collections
{
	public delegate void OwnerChangedEventHandler(object sender, OwnerChangedEventArgs e);

	public class OwnerChangedEventArgs : EventArgs
	{
		private bool deserialization;
		public bool Deserialization {get {return deserialization;} }

		public OwnerChangedEventArgs(bool deserialization)
		{
			this.deserialization = deserialization;
		}
	}
}
