/*
 * Presents a range of an inner block as a block of its own. Length and Text come from the range,
 * and Spans clips the inner spans to it. The range must lie between 0 and the inner length.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Zaldaren.Text
{
	internal class SubBlock : BlockWrapper
	{
		public SubBlock(IBlock inner, Range range) : base(inner)
		{
			if (range.Begin < 0)
			{
				throw new ArgumentException();
			}
			if (range.End > inner.Length)
			{
				throw new ArgumentException();
			}
			this.range = range;
		}

		public override int Length
		{
			get
			{
				return this.range.Length;
			}
		}

		public override string Text
		{
			get
			{
				return StringExtensions.Substring(base.Text, this.range);
			}
		}

		public override void AppendTextTo(StringBuilder stringBuilder)
		{
			stringBuilder.Append(this.Text);
		}

		public override IEnumerable<ISpan> Spans
		{
			get
			{
				// textPosition is where the current span starts in the inner block. For range
				// [3,8) over spans of lengths 4 and 6, the first span yields [3,4) and the second
				// yields [4,8) shifted to [0,4). textPosition then reaches 10 and the loop stops.
				int textPosition = 0;
				foreach (ISpan span in base.Spans)
				{
					Range spanRange = new Range(textPosition, textPosition + span.Length);
					Range range = this.range.Intersect(spanRange);
					// Spans that only touch the range contribute nothing.
					if (range.Length > 0)
					{
						yield return span.Sub(range.Offset(-spanRange.Begin));
					}
					textPosition += span.Length;
					if (textPosition >= this.range.End)
					{
						break;
					}
				}
				yield break;
			}
		}

		public override IBlock Sub(Range subRange)
		{
			// subRange is relative to this view, so it is shifted by range.Begin and clipped, then
			// a new SubBlock is built directly on Inner rather than nesting views.
			return new SubBlock(this.Inner, this.range.Intersect(subRange.Offset(this.range.Begin)));
		}

		private readonly Range range;
	}
}
