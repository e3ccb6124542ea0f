/*
 * Pairs a block with the rectangle it occupies on screen.
 */
using System.Drawing;
using ElbeLia.Triggers.Internal.ViewModel;

namespace ElbeLia.Triggers.Internal.View;

internal sealed class BlockItemData
{
	public IBlock Block { get; }
	public Rectangle Bounds { get; }

	public BlockItemData(IBlock block, Rectangle bounds)
	{
		Block = block;
		Bounds = bounds;
	}
}
