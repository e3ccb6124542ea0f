/*
 * Presents a range of an inner span as a span whose Length and Text come from that range; the
 * range must start at 0 or later and end within the inner span.
 */
using System;

namespace Zaldaren.Text
{
	internal class SubSpan : SpanWrapper
	{
		public SubSpan(ISpan inner, Range range) : base(inner)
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

		private readonly Range range;
	}
}
