/*
 * Draws a plain text block in which spans marked as spelling errors stand out in bold red, while
 * every other span uses the format's default colour. It keeps PlainTextBlock's flattened block
 * style and replaces only the span styling. Unlike the base class, it uses the font size unscaled
 * and sets no wavy underline.
 */
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Text;
using Zaldaren.Model.Text;
using System.Drawing;

namespace Zaldaren.Windows.Forms
{
    internal class PlainSpellCheckedTextBlock : PlainTextBlock
    {
        private readonly ITextBaseFormatProvider provider;
        public PlainSpellCheckedTextBlock(IBlock inner, RangeMap<SpellCheckResult> results, Range suppressRange, int offset, ITextBaseFormatProvider provider)
            : base(inner, results, suppressRange, offset, provider)
        {
            this.provider = provider;
        }

        protected override ISpan GetSpan(ISpan span, SpellCheckResult result)
        {
            // Only SpellingError counts here; any other result is drawn as normal text.
            bool isError = result == SpellCheckResult.SpellingError;

            ITextBaseFormat format = this.provider.TextBaseFormat;

            SpanStyle style = new SpanStyle
            {
                FontFamily = format.DefaultFontName,
                FontSize = format.DefaultFontSize,
                ForegroundColor = isError ? (TextColor)Color.Red : format.DefaultForeColor,
                BackgroundColor = Color.Empty,
                FontIsBold = isError,
                FontIsStrikeout = false,
                FontIsItalic = false,
                FontIsUnderline = false,
                Spacing = 0,
                Shadow = null,
                WavyUnderlineColor = null
            };

            return new StyledSpanWrapper(span, style);
        }
    }
}
