/*
 * Central palette for the WPF layer. It exposes named Color values as expression-bodied properties
 * and named brushes created once by static initializers. Most brushes are built with
 * MakeFrozenBrush, which wraps a Color in a frozen SolidColorBrush. A second overload parses a
 * string through WPF's ColorConverter first.
 */
using System;
using System.Windows.Media;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Wpf
{
    /// <summary>
    /// Inside the Zaldaren.Wpf namespace, this class takes precedence over
    /// System.Windows.Media.Colors, which is why other files in the namespace call
    /// Colors.MakeFrozenBrush.
    /// </summary>
    public static class Colors
    {
        /// <summary>
        /// Expression-bodied, so every read builds a new Color value; no initialization order
        /// applies.
        /// </summary>
        public static Color ZaldarenTrainingBlue => Color.FromRgb(50, 206, 220);

        public static Color ZaldarenReviewGreen => Color.FromRgb(58, 178, 101);

        public static Color RiseOrange => Color.FromRgb(232, 115, 75);

        public static Color StorylineMauve => Color.FromRgb(194, 97, 155);

        public static Color StudioRed => Color.FromRgb(220, 64, 73);
        public static Color ReplayPurple => Color.FromRgb(84, 41, 149);
        public static Color PeekBlue => Color.FromRgb(73, 122, 221);

        public static Color PictonBlueDarkColor => Color.FromRgb(13, 143, 208);

        public static Color HeaderBackgroundColor => Color.FromRgb(253, 253, 253);

        /// <summary>
        /// Extension method on Color; freezing makes the brush immutable and shareable between
        /// threads.
        /// </summary>
        public static Brush MakeFrozenBrush(this Color color)
        {
            var brush = new SolidColorBrush(color);
            brush.Freeze();
            return brush;
        }
        
        /// <summary>
        /// Accepts anything ColorConverter understands, such as "#RRGGBB", "#AARRGGBB" or a known
        /// color name.
        /// </summary>
        public static Brush MakeFrozenBrush(string hex)
        {
            try
            {
                var conv = System.Windows.Media.ColorConverter.ConvertFromString(hex);
                // Any result that is not a Color falls through to the ArgumentException below, as
                // does a FormatException thrown by the converter; other exception types propagate
                // unchanged.
                if (conv is Color c)
                {
                    return MakeFrozenBrush(c);
                }
            }
            catch (FormatException)
            {
            }
            
            // The collection initializer stores the rejected input under the "hex" key of
            // Exception.Data, so error reports show the exact string.
            throw new ArgumentException("Invalid color hex value.", nameof(hex))
            {
                Data =
                {
                    {"hex", hex}
                }
            };
        }

        /// <summary>
        /// Static initializers run in textual order, but those that read a Color property, such as
        /// PictonBlueDark and HeaderBackground, call expression-bodied members and so do not depend
        /// on that order.
        /// </summary>
        public static Brush PictonBlue { get; } = MakeFrozenBrush(Color.FromRgb(79, 189, 244)); // #4FBDF4
        public static Brush PictonBlueDark { get; } = MakeFrozenBrush(PictonBlueDarkColor); // #0D8FD0
        public static Brush Tacao { get; } = MakeFrozenBrush(Color.FromRgb(246, 169, 107)); // #F6A96B
        public static Brush White { get; } = MakeFrozenBrush(Color.FromRgb(255, 255, 255)); // #FFFFFF
        public static Brush HeaderBackground { get; } = MakeFrozenBrush(HeaderBackgroundColor); // #FDFDFD
        public static Brush GhostWhite { get; } = MakeFrozenBrush(Color.FromRgb(248, 250, 251)); // #F8FAFB
        public static Brush BlackHaze { get; } = MakeFrozenBrush(Color.FromRgb(246, 246, 246)); // #F6F6F6
        public static Brush Mercury { get; } = new SolidColorBrush(Color.FromRgb(231, 231, 232)); // #E7E7E8
        public static Brush Bombay { get; } = new SolidColorBrush(Color.FromRgb(177, 184, 189)); // #B1B8BD
        public static Brush Jumbo { get; } = MakeFrozenBrush(Color.FromRgb(122, 128, 132)); // #7A8084
        public static Brush Arsenic { get; } = new SolidColorBrush(Color.FromRgb(63, 69, 72)); // #3F4548
        public static Brush Snow { get; } = MakeFrozenBrush(Color.FromRgb(249, 249, 249)); // #F9F9F9
        public static Brush Lavender { get; } = MakeFrozenBrush(Color.FromRgb(233, 234, 245)); // #E9EAF5
        public static Brush LinkWater { get; } = MakeFrozenBrush(Color.FromRgb(200, 201, 202)); // #C8C9CA
        public static Brush DarkGray { get; } = MakeFrozenBrush(Color.FromRgb(163, 163, 163)); // #A3A3A3
        public static Brush Gunmetal { get; } = MakeFrozenBrush(Color.FromRgb(49, 53, 55)); // #313537
        public static Brush Valencia { get; } = MakeFrozenBrush(Color.FromRgb(219, 70, 71)); // #DB4647
        public static Brush Bittersweet { get; } = MakeFrozenBrush(Color.FromRgb(255, 95, 93)); // #FF5F5D
        public static Brush Geraldine { get; } = MakeFrozenBrush(Color.FromRgb(227, 125, 115)); // #E37D73
        public static Brush SuccessGreen { get; } = MakeFrozenBrush(Color.FromRgb(126, 211, 33)); // #7ed321
        public static Brush SuccessMidGreen { get; } = MakeFrozenBrush(Color.FromRgb(116, 187, 68)); // #74bb44
        public static Brush TacaoDark { get; } = MakeFrozenBrush(Color.FromRgb(226, 149, 87)); // #E29557;
        public static Brush HyperlinkColor { get; } = MakeFrozenBrush(Color.FromRgb(78, 164, 224)); // #4EA4E0
        public static Brush WarningText { get; } = MakeFrozenBrush(Color.FromRgb(180, 60, 60)); // #B43C3C
    }
}
