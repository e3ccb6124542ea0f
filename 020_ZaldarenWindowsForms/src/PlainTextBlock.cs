/*
 * Renders one block of plain text with spell-check underlines. The Style override takes the
 * inherited block style and resets its paragraph formatting to fixed values. GetSpan rebuilds
 * every span's style from the provider's default font and colour. Subclasses override GetSpan to
 * change only the span styling.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Model.Text;
using Zaldaren.Drawing;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    internal class PlainTextBlock : SpellCheckedBlock
    {
        private readonly ITextBaseFormatProvider provider;
        public PlainTextBlock(IBlock inner, RangeMap<SpellCheckResult> results, Range suppressRange, int offset, ITextBaseFormatProvider provider)
            : base(inner, results, suppressRange, offset)
        {
            this.provider = provider;
        }

        public override IBlockStyle Style
        {
            get 
            {
                // Margins, indent, list style and spacing are zeroed, and alignment is forced left
                // with single line spacing, so paragraph formatting from the inner document is not
                // shown.
                var style = new AppliedBlockStyle(base.Style);
                style.TextStyle = null;
                style.FirstLineMargin = 0;
                style.LeadingMargin = 0;
                style.IndentLevel = 0;
                style.LineSpacing = 1;
                style.LineSpacingRule = Enums.LineSpacingRule.Single;
                style.ListStyle = ListStyles.None;
                style.SpacingAfter = 0;
                style.SpacingBefore = 0;
                style.Justification = TextAlign.Left;
                return style; 
            }
        }

        protected override ISpan GetSpan(ISpan span, SpellCheckResult result)
        {
            // A transparent colour from SpellCheckResultColors means no underline, expressed as a
            // null WavyUnderlineColor. The font size is the provider's point size multiplied by
            // the display scale factor.
            var wavy = SpellCheckResultColors.For(result);

            ITextBaseFormat format = this.provider.TextBaseFormat;

            var style = new SpanStyle
            {
                FontFamily = format.DefaultFontName,
                FontSize = format.DefaultFontSize * (float)DisplayUnit.ScaleFactor,
                ForegroundColor = format.DefaultForeColor,
                BackgroundColor = Color.Empty,
                Spacing = 0,
                Shadow = null,
                WavyUnderlineColor = wavy.IsTransparent() ? (Color?)null : wavy
            };

            return new StyledSpanWrapper(span, style);          
        }
    }
}
