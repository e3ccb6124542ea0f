/*
 * Exposes the size a layout occupies as a read-only SizeF.
 */
using System.Drawing;

namespace Zaldaren.Text.Platform.DirectWrite;

internal interface ILayoutBounds
{
	SizeF Occupied
	{
		get;
	}
}
