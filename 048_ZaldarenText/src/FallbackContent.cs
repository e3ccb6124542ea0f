/*
 * Wraps content so each span can carry the fallback font families that a range map assigns to its
 * position. When a map is given, every block is wrapped together with its start offset. The block
 * walks its spans with a running absolute offset, looks up the fonts covering each span, and wraps
 * the span in a provider that exposes them. Spans with no usable font pass through unchanged, and
 * blocks with a non-empty end-of-block style also get a trailing newline span.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Zaldaren.Text
{
    /// <summary>
    /// Makes it explicit what font to use for a certain range.
    /// </summary>
    public class FallbackContent : ContentWrapper
    {
        private readonly RangeMap<string> fallbackFonts;

        public FallbackContent(IContent content, RangeMap<string> fallbackFonts) : base(content)
        {
            this.fallbackFonts = fallbackFonts;
        }

        /// <summary>
        /// A null map leaves the blocks as they are. Otherwise p.Key.Begin, the start of the range
        /// WithRanges pairs with each block, becomes that block's offset into the map.
        /// </summary>
        public override IEnumerable<IBlock> Blocks => fallbackFonts == null
            ? base.Blocks
            : base.Blocks.WithRanges().Select(p => new FallbackBlock(p.Value, fallbackFonts, p.Key.Begin));

        private sealed class FallbackBlock : BlockWrapper
        {
            private readonly RangeMap<string> fallbackFonts;
            private readonly int offset;

            public FallbackBlock(IBlock innerBlock, RangeMap<string> fallbackFonts, int offset) : base(innerBlock)
            {
                this.fallbackFonts = fallbackFonts;
                this.offset = offset;
            }

            private ISpan GetSpan(ISpan span, IEnumerable<string> fallbackFonts)
            {
                // Only a non-empty font list gets a wrapper; otherwise the original span is
                // returned.
                if (fallbackFonts != null && fallbackFonts.Any())
                {
                    ISpan fallbackProvider = new FallbackFontFamilySpan(span, fallbackFonts);

                    return fallbackProvider;
                }

                return span;
            }

            public override IEnumerable<ISpan> Spans
            {
                get
                {
                    // Absolute position of the current span, advanced by each span's length.
                    // Example: offset 10 with spans of lengths 3 and 4 queries 10 to 13, then 13
                    // to 17.
                    var spanOffset = this.offset;

                    foreach (var span in base.Spans)
                    {
                        var spanRange = new Range(spanOffset, spanOffset + span.Length);

                        // Null or empty names are dropped and duplicates removed. ToList
                        // materialises the query, so it runs once per span and the wrapper keeps a
                        // fixed list.
                        var distinctSpanFallbackFonts = fallbackFonts
                            .Sub(spanRange)
                            .Select(r => r.Value)
                            .Where(font => !string.IsNullOrEmpty(font))
                            .Distinct().ToList();

                        yield return this.GetSpan(span, distinctSpanFallbackFonts);

                        spanOffset += span.Length;
                    }

                    // The newline span stacks the end-of-block style over the block's base span
                    // style. It comes after all real spans and does not move spanOffset.
                    if (this.Inner.EndBlockSpanStyle != null && this.Inner.EndBlockSpanStyle.Equals(SpanStyles.None) == false)
                    {
                        yield return new StringSpan(new StringContent("\n"), new Range(0, 1), SpanStyles.Stacked(this.Inner.EndBlockSpanStyle, this.Inner.Style.BaseSpanStyle));
                    }
                }
            }
        }

        /// <summary>
        /// Passes every member through to the wrapped span and adds FallbackFonts.
        /// </summary>
        private sealed class FallbackFontFamilySpan : ISpan, IFallbackFontsProvider
        {
            private readonly ISpan inner;
            private readonly IEnumerable<string> fallbackFonts;

            public FallbackFontFamilySpan(ISpan inner, IEnumerable<string> fallbackFonts)
            {
                this.inner = inner;
                this.fallbackFonts = fallbackFonts;
            }

            public string Text => inner.Text;
            public int Length => inner.Length;

            public ISpanStyle Style => inner.Style;

            public ISpan Sub(Range range)
            {
                // Rewraps the slice so the fallback fonts survive splitting.
                return new FallbackFontFamilySpan(inner.Sub(range), fallbackFonts);
            }

            public char CharAt(int index)
            {
                return inner.CharAt(index);
            }

            public void AppendTextTo(StringBuilder stringBuilder)
            {
                inner.AppendTextTo(stringBuilder);
            }

            IContentPart IContentPart.Sub(Range range)
            {
                return Sub(range);
            }

            public bool Equals(ISpan other)
            {
                // Equality is decided by the wrapped span alone.
                return inner.Equals(other);
            }

            public IEnumerable<string> FallbackFonts => fallbackFonts;
        }
    }
}
