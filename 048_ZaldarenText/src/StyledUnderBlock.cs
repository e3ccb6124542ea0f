/*
 * Wraps a block and appends a span style and a block style after the block's and each span's own
 * styles. Either may be null, and that part then passes through unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Text
{
	internal class StyledUnderBlock : BlockWrapper
	{
		public StyledUnderBlock(IBlock inner, IBlockStyle blockStyle, ISpanStyle spanStyle) : base(inner)
		{
			this.blockStyle = blockStyle;
			this.spanStyle = spanStyle;
		}

		public override IEnumerable<ISpan> Spans
		{
			get
			{
				if (this.spanStyle == null)
				{
					return base.Spans;
				}
				// Each span's own style goes first and the added style second; a span with no
				// style gets the added style alone.
				return (from span in base.Spans
				select new
				{
					span,
					newStyle = (span.Style == null) ? this.spanStyle : SpanStyles.Stacked(new ISpanStyle[]
					{
						span.Style,
						this.spanStyle
					})
				}).Select(a =>
				{
					// When stacking yields a style equal to the span's current one, the original
					// span is reused instead of wrapped.
					if (object.Equals(a.newStyle, a.span.Style))
					{
						return a.span;
					}
					ISpan span2 = new StyledSpanWrapper(a.span, a.newStyle);
					return span2;
				});
			}
		}

		public override IBlock Sub(Range range)
		{
			// A range covering the whole block returns this instance. Any other range re-wraps the
			// inner sub-block with the same two styles.
			if (range.Begin == 0 && range.Length == base.Length)
			{
				return this;
			}
			return new StyledUnderBlock(base.Sub(range), this.blockStyle, this.spanStyle);
		}

		public override IBlockStyle Style
		{
			get
			{
				if (this.blockStyle != null)
				{
					return BlockStyles.Stacked(new IBlockStyle[]
					{
						base.Style,
						this.blockStyle
					});
				}
				return base.Style;
			}
		}

		private readonly ISpanStyle spanStyle;

		private readonly IBlockStyle blockStyle;
	}
}
