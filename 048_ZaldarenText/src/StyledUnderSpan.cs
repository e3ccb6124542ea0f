/*
 * Wraps a span so its style lists the inner span's style first and the added style after it. Both
 * arguments must be non-null, and Sub keeps the added style on sub-spans.
 */
using System;

namespace Zaldaren.Text
{
	internal class StyledUnderSpan : SpanWrapper
	{
		public StyledUnderSpan(ISpan inner, ISpanStyle style) : base(inner)
		{
			if (inner == null)
			{
				throw new ArgumentNullException("inner");
			}
			if (style == null)
			{
				throw new ArgumentNullException("style");
			}
			this.style = style;
		}

		public override ISpanStyle Style
		{
			get
			{
				return SpanStyles.Stacked(new ISpanStyle[]
				{
					base.Style,
					this.style
				});
			}
		}

		public override ISpan Sub(Range range)
		{
			return new StyledUnderSpan(this.Inner.Sub(range), this.style);
		}

		private readonly ISpanStyle style;
	}
}
