using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using Zaldaren.Bridgewater.Common.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    /// <summary>
    /// Translates a player fill (colour stops of "0xRRGGBB", alpha 0-100 and stop 0-100) into a
    /// <see cref="TranslatedColor"/> for the CSS formatters.
    /// </summary>
    internal static class CssColorTranslator
    {
        /// <summary>
        /// The stop's alpha percentage is scaled to 0-255 and cut to a whole number.
        /// </summary>
        internal static TranslatedColor TranslateColor(bwFill fill)
        {
            return Translate(fill, alpha => (int)(alpha * 255 / 100f));
        }

        /// <summary>
        /// As <see cref="TranslateColor"/>, with the alpha rounded to the nearest whole number.
        /// </summary>
        internal static TranslatedColor TranslateColorWithRoundedAlpha(bwFill fill)
        {
            return Translate(fill, alpha => (int)Math.Round(alpha * 255 / 100f));
        }

        private static TranslatedColor Translate(bwFill fill, Func<int, int> toAlpha)
        {
            var translated = new TranslatedColor { Rotation = fill.Rotation };
            foreach (var stop in fill.FillItems ?? Enumerable.Empty<bwColorStop>())
            {
                var rgb = Color.FromArgb(stop.ColorValue);
                translated.ColorStops.Add(new TranslatedColorStop
                {
                    Hex = string.Format(CultureInfo.InvariantCulture, "#{0:X2}{1:X2}{2:X2}", rgb.R, rgb.G, rgb.B),
                    Opacity = stop.Alpha / 100f,
                    Color = Color.FromArgb(Math.Max(0, Math.Min(255, toAlpha(stop.Alpha))), rgb.R, rgb.G, rgb.B),
                    Percentage = stop.Stop
                });
            }
            return translated;
        }
    }
}
