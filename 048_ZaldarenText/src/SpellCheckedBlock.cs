/*
 * Wraps a block and splits its spans at the edges of spell-check result ranges, giving flagged
 * pieces a wavy underline. Results are kept in document coordinates, so offset (the block's start
 * in the document) seeds a running position that ties each span to its document range. A result
 * whose range meets suppressRange is shown as correct.
 */
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text {
    public class SpellCheckedBlock : BlockWrapper {
        private readonly RangeMap<SpellCheckResult> results;
        private readonly Range suppressRange;
        private readonly int offset;

        public SpellCheckedBlock(IBlock inner, RangeMap<SpellCheckResult> results, Range suppressRange, int offset)
            : base(inner) {
            this.results = results;
            this.suppressRange = suppressRange;
            this.offset = offset;
        }

        /// <summary>
        /// Virtual hook for subclasses; if the colour is transparent, the original span is returned
        /// unchanged.
        /// </summary>
        protected virtual ISpan GetSpan(ISpan span, SpellCheckResult result) {
            Color result_color = SpellCheckResultColors.For(result);
            if (!result_color.IsTransparent()) {
                ISpan result_span = new StyledSpanWrapper(span,
                    new SpanStyle() { WavyUnderlineColor = result_color });
                return result_span;
            } else {
                return span;
            }
        }

        public override IEnumerable<ISpan> Spans {
            get {
                int spanOffset = offset;
                foreach (var span in base.Spans) {
                    // Each result piece is moved back into span-local coordinates. For example, a
                    // span starting at document index 40 with a result range [42,45) yields
                    // span.Sub([2,5)).
                    foreach (var kvp in results.Sub(new Range(spanOffset, spanOffset + span.Length))) {
                        SpellCheckResult result = kvp.Value;
                        Range range = kvp.Key;
                        if (range.Intersects(suppressRange))
                            result = SpellCheckResult.Correct;
                        yield return GetSpan(span.Sub(range.Offset(-spanOffset)), result);
                    }
                    spanOffset += span.Length;
                }
                // Adds a one-character newline span only when the inner block has a non-None
                // end-block style, stacking that style on the block's base span style.
                if (Inner.EndBlockSpanStyle != null && !Inner.EndBlockSpanStyle.Equals(SpanStyles.None))
                    yield return new StringSpan(new StringContent("\n"), new Range(0, 1), SpanStyles.Stacked(Inner.EndBlockSpanStyle, Inner.Style.BaseSpanStyle));
            }
        }
    }
}
