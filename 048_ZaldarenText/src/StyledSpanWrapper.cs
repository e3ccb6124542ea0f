/*
 * Wraps a span so its style lists the added style ahead of the inner span's style, the opposite
 * order from StyledUnderSpan; both arguments must be non-null.
 */
using System;

namespace Zaldaren.Text
{
	public class StyledSpanWrapper : SpanWrapper
	{
		public StyledSpanWrapper(ISpan inner, ISpanStyle style) : base(inner)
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
				// Rebuilt on every read, so the inner span's current style is always used.
				return SpanStyles.Stacked(new ISpanStyle[]
				{
					this.style,
					base.Style
				});
			}
		}

		public override ISpan Sub(Range range)
		{
			// Sub-spans keep the added style by wrapping the inner sub-span again.
			return new StyledSpanWrapper(this.Inner.Sub(range), this.style);
		}

		private readonly ISpanStyle style;
	}
}
