/*
 * Flags for how a grid list item links to its neighbours, combinable bitwise.
 */
using System;

namespace Zaldaren.Windows.Forms
{
	[Flags]
	public enum GridListItemLinkType
	{
		none = 0,
		above = 1 << 1,
		below = 1 << 2,
		anchored = 1 << 3
	}
}
