/*
 * Records the screen bounds of an enabled icon and the triggers it affects; IsSelected calls the
 * supplied delegate on each read, so it always reflects the current state.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;
using System;

namespace ElbeLia.Triggers.Internal.View;

sealed class EnabledIconData
{
	private Func<bool> getSelectedState;
	public Rectangle Bounds { get; }
	public ITrigger[] EffectedTriggers { get; }

	public bool IsSelected => getSelectedState();

	public EnabledIconData(Rectangle bounds, Func<bool> getSelectedState, params ITrigger[] effectedTriggers)
	{
		this.getSelectedState = getSelectedState;
		this.Bounds = bounds;
		this.EffectedTriggers = effectedTriggers;
	}
}
