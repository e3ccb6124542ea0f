/*
 * Supplies text colors from the text format and scales their alpha channel by a factor. When the
 * format also implements IParagraphAlphaInfo, it builds a separate factory for each paragraph.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Model.Text;

namespace Zaldaren.Text.Forms
{
    public class TextPaneColorFactory : DefaultColorFactory
    {
        private readonly ITextBaseFormat textBaseFormat;
        private readonly float alpha;

        public TextPaneColorFactory(ITextBaseFormat textBaseFormat, float alpha = 1.0f)
        {
            this.textBaseFormat = textBaseFormat;
            this.alpha = alpha;
        }

        public override Color GetColor(TextColor textColor)
        {
            var color = textBaseFormat.GetColor(textColor);

            // A factor of 1 or more, or NaN, keeps the format color as it is; otherwise an alpha
            // of 200 at factor 0.5 rounds to 100.
            if (!(alpha < 1.0f))
                return color;

            return Color.FromArgb((int)Math.Round(color.A * alpha), color);
        }

        public override IColorFactory GetParagraphColorFactory(int paragraphIndex)
        {
            if (!(textBaseFormat is IParagraphAlphaInfo alphaInfo))
                return base.GetParagraphColorFactory(paragraphIndex);

            // The value returned for the paragraph is used directly as the new factory's alpha
            // factor.
            var result = new TextPaneColorFactory(textBaseFormat, alphaInfo.GetAlphaPercentForParagraphIndex(paragraphIndex));
            return result;
        }
    }
}
