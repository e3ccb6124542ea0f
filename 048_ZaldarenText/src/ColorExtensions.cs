/*
 * Small helpers for System.Drawing colors and TextColor: transparency and opacity tests by alpha,
 * premultiplying channels by alpha, and channel-wise equality.
 */
using System.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Enums;

namespace Zaldaren.Text
{
    public static class ColorExtensions
    {
        public static bool IsTransparent(this Color color)
        {
            return color.A == 0;
        }
        /// <summary>
        /// A TextColor bound to a theme is never transparent; only a plain color with alpha 0
        /// counts.
        /// </summary>
        public static bool IsTransparent(this TextColor color)
        {
            return color.ThemeColorType == ThemeColorType.None && color.Color.IsTransparent();

        }

        public static bool IsOpaque(this Color color)
        {
            return color.A == 255;
        }

        /// <summary>
        /// Integer division truncates: alpha 128 and red 255 give 255*128/255 = 128.
        /// </summary>
        public static Color Premultiply(this Color color)
        {
            return Color.FromArgb(color.A, color.R * color.A / 255, color.G * color.A / 255, color.B * color.A / 255);
        }

        /// <summary>
        /// Compares only the four ARGB values, unlike Color.Equals, which also compares names.
        /// </summary>
        public static bool EqualsColor(this Color color, Color other)
        {
            return
                color.A == other.A &&
                color.R == other.R &&
                color.G == other.G &&
                color.B == other.B;
        }
    }
}
