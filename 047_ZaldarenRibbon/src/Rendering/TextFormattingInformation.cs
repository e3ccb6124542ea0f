/*
 * Describes one text layout in two equivalent forms: GDI TextFormatFlags, the flag type used by
 * TextRenderer, and a GDI+ StringFormat for Graphics.DrawString. Both are built together from the
 * same right-to-left, wrapping, alignment and mnemonic choices. The struct holds the StringFormat,
 * which Dispose releases.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Globalization;
using System.Drawing.Text;

namespace Zaldaren.Ribbon.Rendering
{
    /// <summary>
    /// Holds information about how to draw text
    /// </summary>
    public struct TextFormattingInformation : IDisposable
    {
        #region Public Methods

        /// <summary>
        /// Creates TFI from arguments
        /// </summary>
        public static TextFormattingInformation CreateFormattingInformation(bool rtl,
            bool allowWrap, StringAlignment horizontalAlignment, bool showMnemonics)
        {
            TextFormattingInformation tfi = new TextFormattingInformation();

            // Every result ends overflowing text with an ellipsis, centres vertically, keeps the
            // caller's clip and translation, and adds no padding.
            TextFormatFlags flags = TextFormatFlags.EndEllipsis |
                TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping
                | TextFormatFlags.PreserveGraphicsTranslateTransform | TextFormatFlags.NoPadding;



            if (rtl)
                flags |= TextFormatFlags.RightToLeft;

            if (allowWrap)
                flags |= TextFormatFlags.WordBreak;
            else
                flags |= TextFormatFlags.SingleLine;

            switch (horizontalAlignment)
            {
                case StringAlignment.Center:
                    flags |= TextFormatFlags.HorizontalCenter;
                    break;
                // Under right-to-left, Near and Far swap: Near maps to Right and Far to Default,
                // which is zero and so leaves left alignment. Any other value adds no horizontal
                // flag.
                case StringAlignment.Far:
                    if (rtl)
                        flags |= TextFormatFlags.Default;
                    else
                        flags |= TextFormatFlags.Right;
                    break;
                case StringAlignment.Near:
                    if (rtl)
                        flags |= TextFormatFlags.Right;
                    else
                        flags |= TextFormatFlags.Default;
                    break;

            }

            if (!showMnemonics)
                flags |= TextFormatFlags.HidePrefix;

            tfi.TextFormatFlags = flags;

            // Built as a new copy of GenericTypographic, so the changes below do not alter the
            // shared instance.
            StringFormat format = new StringFormat(StringFormat.GenericTypographic);

            if (rtl)
            {
                format.FormatFlags |= StringFormatFlags.DirectionRightToLeft;
            }

            // Assignment rather than OR, so this replaces every earlier flag except the
            // right-to-left direction set above.
            if (!allowWrap)
                format.FormatFlags = StringFormatFlags.NoWrap | (format.FormatFlags & StringFormatFlags.DirectionRightToLeft);

            format.Trimming = StringTrimming.EllipsisCharacter;
            format.LineAlignment = System.Drawing.StringAlignment.Center;
            format.Alignment = (System.Drawing.StringAlignment)horizontalAlignment;
            format.HotkeyPrefix = showMnemonics ? HotkeyPrefix.Show : HotkeyPrefix.Hide;
            tfi.StringFormat = format;

            // format is already stored in tfi, but StringFormat is a reference type, so clearing
            // LineLimit here still affects the returned value.
            if (CultureInfo.CurrentCulture.Name == "ja-JP")
                format.FormatFlags &= ~StringFormatFlags.LineLimit;

            return tfi;

        }

        #endregion

        #region Fields

        /// <summary>
        /// GDI format flags
        /// </summary>
        public TextFormatFlags TextFormatFlags;
        /// <summary>
        /// GDI+ format flags
        /// </summary>
        public StringFormat StringFormat;

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Copies of the struct share one StringFormat, so disposing any copy disposes it for all
        /// of them. A default instance has none, and Dispose then does nothing.
        /// </summary>
        public void Dispose()
        {
            if (StringFormat != null)
                StringFormat.Dispose();
        }

        #endregion
    }
}
