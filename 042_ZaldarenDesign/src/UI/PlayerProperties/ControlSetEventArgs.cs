/*
 * Event data carrying a control set name, fixed at construction.
 */
using System;

namespace Zaldaren.Design.UI.PlayerProperties
{
	public sealed class ControlSetEventArgs : EventArgs
	{
		public string ControlSetName { get; }
		public ControlSetEventArgs(string name) { ControlSetName = name; }
	}
}
