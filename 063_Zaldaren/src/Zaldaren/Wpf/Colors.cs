/*
 * Central colour palette for the WPF layer. Color properties build opaque colours from RGB bytes,
 * and brush properties wrap these colours in SolidColorBrush instances. The string overload of
 * MakeFrozenBrush parses text into a Color and then hands it to the Color overload. Most brushes
 * are frozen and created once in static initializers, so every caller shares the same instance.
 */
namespace Zaldaren.Wpf
{
    using System;
    using System.Windows.Media;

    public static class Colors
    {
        /// <summary>
        /// Color is a struct, so each access returns a fresh value, and FromRgb always sets alpha
        /// to 255.
        /// </summary>
        public static Color ZaldarenTrainingBlue => Color.FromRgb(0x32, 0xCE, 0xDC);
        public static Color ZaldarenReviewGreen => Color.FromRgb(0x3A, 0xB2, 0x65);
        public static Color RiseOrange => Color.FromRgb(0xE8, 0x73, 0x4B);
        public static Color StorylineMauve => Color.FromRgb(0xC2, 0x61, 0x9B);
        public static Color StudioRed => Color.FromRgb(0xDC, 0x40, 0x49);
        public static Color ReplayPurple => Color.FromRgb(0x54, 0x29, 0x95);
        public static Color PeekBlue => Color.FromRgb(0x49, 0x7a, 0xdd);
        /// <summary>
        /// Decimal bytes here; 13, 143, 208 is the same as 0x0D, 0x8F, 0xD0.
        /// </summary>
        public static Color PictonBlueDarkColor => Color.FromRgb(13, 143, 208);
        public static Color HeaderBackgroundColor => Color.FromRgb(0xFD, 0xFD, 0xFD);

        /// <summary>
        /// Freezing makes the brush read-only, so it can be shared and used from any thread, and
        /// WPF stops tracking changes to it.
        /// </summary>
        public static Brush MakeFrozenBrush(Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }

        /// <summary>
        /// Parses text, such as "#FF0000" or a named colour, into a frozen brush, and throws
        /// ArgumentException for anything it cannot parse.
        /// </summary>
        public static Brush MakeFrozenBrush(string hex)
        {
            try
            {
                // ConvertFromString returns a boxed object, and the pattern match both checks and
                // unboxes it. Exceptions other than FormatException propagate unchanged.
                var colorValue = ColorConverter.ConvertFromString(hex);
                if (colorValue is Color c)
                {
                    return MakeFrozenBrush(c);
                }
            }
            catch (FormatException) { }

            // Both a parse failure and a non-Color result end here, and the rejected input is kept
            // in Data["hex"] for diagnostics.
            var exception = new ArgumentException("Invalid color hex value.", nameof(hex));
            exception.Data["hex"] = hex;
            throw exception;
        }

        public static Brush PictonBlue { get; } = MakeFrozenBrush(Color.FromRgb(0x4F, 0xBD, 0xF4));
        /// <summary>
        /// Built from the Color properties above, so these brushes and their matching Color values
        /// cannot drift apart.
        /// </summary>
        public static Brush PictonBlueDark { get; } = MakeFrozenBrush(PictonBlueDarkColor);
        public static Brush Tacao { get; } = MakeFrozenBrush(Color.FromRgb(0xF6, 0xA9, 0x6B));
        public static Brush White { get; } = MakeFrozenBrush(Color.FromRgb(0xFF, 0xFF, 0xFF));
        public static Brush HeaderBackground { get; } = MakeFrozenBrush(HeaderBackgroundColor);
        public static Brush GhostWhite { get; } = MakeFrozenBrush(Color.FromRgb(0xF8, 0xFA, 0xFB));
        public static Brush BlackHaze { get; } = MakeFrozenBrush(Color.FromRgb(0xF6, 0xF6, 0xF6));
        /// <summary>
        /// Mercury, Bombay and Arsenic are created directly and not frozen, so they stay modifiable
        /// and are tied to the thread that first touches this class.
        /// </summary>
        public static Brush Mercury { get; } = new SolidColorBrush(Color.FromRgb(0xE7, 0xE7, 0xE8));
        public static Brush Bombay { get; } = new SolidColorBrush(Color.FromRgb(0xB1, 0xB8, 0xBd));
        public static Brush Jumbo { get; } = MakeFrozenBrush(Color.FromRgb(0x7A, 0x80, 0x84));
        public static Brush Arsenic { get; } = new SolidColorBrush(Color.FromRgb(0x3F, 0x45, 0x48));
        public static Brush Snow { get; } = MakeFrozenBrush(Color.FromRgb(0xF9, 0xF9, 0xF9));
        public static Brush Lavender { get; } = MakeFrozenBrush(Color.FromRgb(0xE9, 0xEA, 0xF5));
        public static Brush LinkWater { get; } = MakeFrozenBrush(Color.FromRgb(0xC8, 0xC9, 0xCA));
        public static Brush DarkGray { get; } = MakeFrozenBrush(Color.FromRgb(0xA3, 0xA3, 0xA3));
        public static Brush Gunmetal { get; } = MakeFrozenBrush(Color.FromRgb(0x31, 0x35, 0x37));
        public static Brush Valencia { get; } = MakeFrozenBrush(Color.FromRgb(0xDB, 0x46, 0x47));
        public static Brush Bittersweet { get; } = MakeFrozenBrush(Color.FromRgb(0xFF, 0x5F, 0x5D));
        public static Brush Geraldine { get; } = MakeFrozenBrush(Color.FromRgb(0xE3, 0x7D, 0x73));
        public static Brush SuccessGreen { get; } = MakeFrozenBrush(Color.FromRgb(0x7e, 0xd3, 0x21));
        public static Brush SuccessMidGreen { get; } = MakeFrozenBrush(Color.FromRgb(0x74, 0xbb, 0x44));
        public static Brush TacaoDark { get; } = MakeFrozenBrush(Color.FromRgb(0xE2, 0x95, 0x57));
        public static Brush HyperlinkColor { get; } = MakeFrozenBrush(Color.FromRgb(0x4E, 0xA4, 0xE0));
        public static Brush WarningText { get; } = MakeFrozenBrush(Color.FromRgb(0xB4, 0x3C, 0x3C));
    }
}
