/*
 * Holds the fixed colors used to draw the table-of-contents view, given either as RGB components
 * or as HTML hex strings.
 */
using System.Drawing;

namespace Zaldaren.Design.Publish.Player.Toc.View
{
    internal static class ColorTable
    {
        /// <summary>
        /// Every field except the last is a plain static field rather than readonly, so assigning
        /// one changes that color for every later reader.
        /// </summary>
        public static Color DividerColor = Color.FromArgb(194, 194, 194);
        public static Color InformationForeColor = Color.FromArgb(0x02, 0x87, 0xC5);

        public static Color HeaderColor = ColorTranslator.FromHtml("#355a88");
        public static Color FilterColor = ColorTranslator.FromHtml("#6685AE");

        public static Color TagColor = ColorTranslator.FromHtml("#0066cc");

        public static Color TextColor = ColorTranslator.FromHtml("#333333");

        public static Color InfoLabelColor = ColorTranslator.FromHtml("#888888");

        public static Color SearchDefaultTextColor = ColorTranslator.FromHtml("#ACBED6");

        public static Color FocusedGroupColor = ColorTranslator.FromHtml("#7da2ce");

        public static Color TOCBlockColor = ColorTranslator.FromHtml("#70b7ff");

        public static Color TreeNodeForeColor = ColorTranslator.FromHtml("#333333");
        public static Color TreeNodeItemCountForeColor = ColorTranslator.FromHtml("#017914");
        /// <summary>
        /// This is the only readonly entry, and it takes the system gray-text color instead of a
        /// fixed value.
        /// </summary>
        public static readonly Color TreeNodeHiddenForecolor = SystemColors.GrayText;
    }
}
