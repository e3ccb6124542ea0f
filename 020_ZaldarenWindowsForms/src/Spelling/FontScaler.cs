using System;
using System.Drawing;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// How text sizes follow the slide size. Font sizes are stored for a slide of
    /// <see cref="FontRelativeSize"/>; a slide of another size draws its text scaled by its
    /// document scale. The old scaling follows the slide's width only; the new one takes the
    /// smaller of the width and height ratios, so text fits slides of any aspect.
    /// </summary>
    public static class FontScaler
    {
        /// <summary>The slide size at which text is drawn at its stored size.</summary>
        public static readonly SizeF FontRelativeSize = new SizeF(720, 540);

        /// <summary>
        /// The scale that keeps content made for oldSize in proportion on newSize: the smaller of
        /// the width and height ratios, or 1 when either size is empty.
        /// </summary>
        public static float ChooseFontScaleFactor(SizeF newSize, SizeF oldSize)
        {
            if (newSize.Width <= 0 || newSize.Height <= 0 || oldSize.Width <= 0 || oldSize.Height <= 0)
            {
                return 1f;
            }

            return Math.Min(newSize.Width / oldSize.Width, newSize.Height / oldSize.Height);
        }

        /// <summary>The scale text is drawn at on a slide of that size; 1 for an empty size.</summary>
        public static float DocumentScale(SizeF slideSize, bool useNewFontScaling = false)
        {
            if (slideSize.Width <= 0 || slideSize.Height <= 0)
            {
                return 1f;
            }

            return useNewFontScaling
                ? ChooseFontScaleFactor(slideSize, FontRelativeSize)
                : slideSize.Width / FontRelativeSize.Width;
        }

        /// <summary>The stored size of a font that shows at fontSize on a slide of that size.</summary>
        public static float GetUnscaledFontSize(this float fontSize, SizeF slideSize, bool useNewFontScaling)
        {
            return fontSize / DocumentScale(slideSize, useNewFontScaling);
        }
    }
}
