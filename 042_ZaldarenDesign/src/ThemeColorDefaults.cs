/*
 * Default colors for named theme slots: the first dark and light slots follow the system
 * window-text and window colors, and every other slot is a fixed RGB value.
 */
using System.Drawing;

namespace Zaldaren.Design
{
    static class ThemeColorDefaults
    {
        public static readonly Color Dark1Color = SystemColors.WindowText;
        public static readonly Color Light1Color = SystemColors.Window;
        public static readonly Color Dark2Color = Color.FromArgb(255, 105, 103, 109);
        public static readonly Color Light2Color = Color.FromArgb(255, 201, 194, 209);
        public static readonly Color Accent1Color = Color.FromArgb(255, 206, 185, 102);
        public static readonly Color Accent2Color = Color.FromArgb(255, 156, 176, 132);
        public static readonly Color Accent3Color = Color.FromArgb(255, 107, 177, 201);
        public static readonly Color Accent4Color = Color.FromArgb(255, 101, 133, 207);
        public static readonly Color Accent5Color = Color.FromArgb(255, 126, 107, 201);
        public static readonly Color Accent6Color = Color.FromArgb(255, 163, 121, 187);
        public static readonly Color HyperlinkColor = Color.FromArgb(255, 179, 51, 255);
        public static readonly Color FollowedHyperlinkColor = Color.FromArgb(255, 83, 0, 166);

        /// <summary>
        /// Control, custom and feedback defaults; the three-argument FromArgb overload also gives
        /// an alpha of 255, so all these defaults are opaque like the ones above.
        /// </summary>
        public static readonly Color Control1Color = Color.FromArgb(255, 13, 218, 239);
        public static readonly Color Custom1Color = Color.FromArgb(24, 136, 231);
        public static readonly Color Custom2Color = Color.FromArgb(0, 222, 241);

        public static readonly Color CorrectColor = Color.FromArgb(39, 81, 20);
        public static readonly Color IncorrectColor = Color.FromArgb(143, 0, 0);
    }
}
