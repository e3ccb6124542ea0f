/*
 * Immutable event data carrying the DraggableControlUpdateAction picked in the update-action combo
 * box.
 */
using System;

namespace ElbeLia.Ribbon.Widgets
{
	public sealed class DraggableControlUpdateActionSelectedEventArgs : EventArgs
	{
		public Zaldaren.Enums.DraggableControlUpdateAction UpdateAction { get; }

		public DraggableControlUpdateActionSelectedEventArgs(Zaldaren.Enums.DraggableControlUpdateAction updateAction)
		{
			this.UpdateAction = updateAction;
		}
	}
}
