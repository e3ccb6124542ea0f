/*
 * Wraps content so each block is re-wrapped in StyledUnderBlock with an added span style. The
 * second constructor also passes a block style, and that style's BaseSpanStyle supplies the span
 * style.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
	internal class StyledUnderContent : ContentWrapper
	{
		public StyledUnderContent(IContent inner, ISpanStyle spanStyle) : base(inner)
		{
			this.spanStyle = spanStyle;
		}

		public StyledUnderContent(IContent that, IBlockStyle blockStyle) : base(that)
		{
			this.blockStyle = blockStyle;
			this.spanStyle = blockStyle.BaseSpanStyle;
		}

		public override IEnumerable<IBlock> Blocks
		{
			get
			{
				if (this.spanStyle == null)
				{
					// With no span style the blocks pass through unchanged, so a block style whose
					// BaseSpanStyle is null is not applied either.
					return base.Blocks;
				}
				return from b in base.Blocks
				select (IBlock)new StyledUnderBlock(b, this.blockStyle, this.spanStyle);
			}
		}

		private readonly ISpanStyle spanStyle;

		private readonly IBlockStyle blockStyle;
	}
}
