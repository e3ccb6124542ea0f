/*
 * Presents a range of inner content as content of its own, with the range checked against 0 and
 * the inner length. Blocks walks the inner blocks and skips those ending at or before range.Begin.
 * It yields each remaining block clipped to the range in block-local coordinates and stops once a
 * block reaches range.End.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Text
{
	internal class SubContent : ContentWrapper
	{
		public SubContent(IContent inner, Range range) : base(inner)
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

		public override IEnumerable<IBlock> Blocks
		{
			get
			{
				int position = 0;
				foreach (IBlock block in base.Blocks)
				{
					Range blockRange = new Range(position, position + block.Length);
					position = blockRange.End;
					// An empty range that falls inside a block still yields that block as an empty
					// sub-block.
					if (blockRange.End > this.range.Begin)
					{
						Range range = this.range.Intersect(blockRange);
						yield return block.Sub(range.Offset(-blockRange.Begin));
						if (this.range.End <= position)
						{
							break;
						}
					}
				}
				yield break;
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
