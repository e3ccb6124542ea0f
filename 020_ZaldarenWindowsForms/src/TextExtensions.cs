/*
 * Extension methods that convert between the text object model's font and paragraph properties and
 * System.Drawing fonts, GdiFont and the project's NumberingFormat. The getters map unknown or
 * mixed values to Indeterminate or NotSet where such a value exists. The numbering setter writes
 * only the parts its source defines and leaves the rest of the paragraph alone. The font getters
 * return null when the name or size is missing, so callers must handle null.
 */
using System.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Text;

namespace Zaldaren.Windows.Forms
{
    public static class TextExtensions
    {
        public static int GetTextLength( this ITextDocument textDocument )
        {
            // Counts UTF-16 code units of Text, not characters as displayed.
            return textDocument.Text.Length;
        }

        public static FontStyle GetStyle( this ITextFont textFont )
        {
            FontStyle style = FontStyle.Regular;
            // Comparing with true means any other value adds no flag. A mixed or unknown property
            // therefore reads as not styled.
            if( textFont.Bold == true )
            {
                style |= FontStyle.Bold;
            }

            if( textFont.Italic == true )
            {
                style |= FontStyle.Italic;
            }

            if( textFont.Underline == true )
            {
                style |= FontStyle.Underline;
            }

            if( textFont.StrikeThrough == true )
            {
                style |= FontStyle.Strikeout;
            }

            return style;
        }

        public static void SetStyle( this ITextFont textFont, FontStyle fontStyle )
        {
            // All four flags are written, so a style without a flag clears it. A Get followed by a
            // Set loses any indeterminate state.
            textFont.Bold = ( fontStyle & FontStyle.Bold ) == FontStyle.Bold;
            textFont.Italic = ( fontStyle & FontStyle.Italic ) == FontStyle.Italic;
            textFont.Underline = ( fontStyle & FontStyle.Underline ) == FontStyle.Underline;
            textFont.StrikeThrough = ( fontStyle & FontStyle.Strikeout ) == FontStyle.Strikeout;
        }

        /// <summary>
        /// SmallCaps wins when both flags are set. NotSet is returned only when neither flag
        /// is true and neither is definitely false.
        /// </summary>
        public static CapitalizationType GetCapitalizationType( this ITextFont textFont )
        {
            if( textFont.SmallCaps == true )
            {
                return CapitalizationType.SmallCaps;
            }
            else if( textFont.AllCaps == true )
            {
                return CapitalizationType.AllCaps;
            }
            else if( textFont.SmallCaps == false || textFont.AllCaps == false )
            {
                // One definite false is enough here. SmallCaps false with AllCaps unknown gives
                // None.
                return CapitalizationType.None;
            }

            return CapitalizationType.NotSet;
        }

        /// <summary>
        /// AllCaps and SmallCaps each set only their own flag without clearing the other, and
        /// NotSet changes nothing.
        /// </summary>
        public static void SetCapitalizationType( this ITextFont textFont, CapitalizationType capitalizationType )
        {
            switch( capitalizationType )
            {
                case CapitalizationType.None:
                    textFont.AllCaps = false;
                    textFont.SmallCaps = false;
                    break;

                case CapitalizationType.AllCaps:
                    textFont.AllCaps = true;
                    break;

                case CapitalizationType.SmallCaps:
                    textFont.SmallCaps = true;
                    break;
            }
        }

        public static NumberingFormat GetNumberingFormat( this ITextPara textPara )
        {
            // List types not listed below, including ListType.None, fall through to
            // NoBullets.
            Numbering numbering = Numbering.None;
            switch( textPara.ListType )
            {
                case ListType.Bullet:
                    numbering = Numbering.Bullet;
                    break;

                case ListType.ListNumberedAsArabic:
                    numbering = Numbering.Arabic;
                    break;

                case ListType.ListNumberAsLCLetter:
                    numbering = Numbering.Lowercase;
                    break;

                case ListType.ListNumberAsUCLetter:
                    numbering = Numbering.Uppercase;
                    break;

                case ListType.ListNumberAsLCRoman:
                    numbering = Numbering.LowercaseRoman;
                    break;

                case ListType.ListNumberAsUCRoman:
                    numbering = Numbering.UppercaseRoman;
                    break;

                // A null list type maps to Indeterminate rather than None.
                case null:
                    numbering = Numbering.Indeterminate;
                    break;
            }

            // The default for unlisted formats (Minus) is RightParenthesis, the same value used for
            // right-paren formats.
            NumberingStyle numberingStyle = NumberingStyle.RightParenthesis;
            switch( textPara.ListTypeFormat )
            {
                case ListTypeFormat.Period:
                    numberingStyle = NumberingStyle.Period;
                    break;

                case ListTypeFormat.Plain:
                    numberingStyle = NumberingStyle.None;
                    break;

                case ListTypeFormat.Parentheses:
                    numberingStyle = NumberingStyle.RightParenthesis;
                    break;

                case null:
                    numberingStyle = NumberingStyle.Indeterminate;
                    break;
            }

            // The remaining list properties are passed through unchanged, nulls included.
            return new NumberingFormat( numbering, numberingStyle, textPara.ListStart, textPara.ListColor, textPara.ListSizePercent, textPara.BulletChar, textPara.BulletFont, textPara.BulletPicture );
        }

        public static void SetNumberingFormat( this ITextPara textPara, NumberingFormat numberingFormat )
        {
            // Numbering values without a case here, such as Indeterminate, leave ListType as it
            // is.
            switch( numberingFormat.Numbering )
            {
                case Numbering.Bullet:
                    textPara.ListType = ListType.Bullet;
                    break;

                case Numbering.Arabic:
                    textPara.ListType = ListType.ListNumberedAsArabic;
                    break;

                case Numbering.Lowercase:
                    textPara.ListType = ListType.ListNumberAsLCLetter;
                    break;

                case Numbering.Uppercase:
                    textPara.ListType = ListType.ListNumberAsUCLetter;
                    break;

                case Numbering.LowercaseRoman:
                    textPara.ListType = ListType.ListNumberAsLCRoman;
                    break;

                case Numbering.UppercaseRoman:
                    textPara.ListType = ListType.ListNumberAsUCRoman;
                    break;

                case Numbering.None:
                    textPara.ListType = ListType.None;
                    break;
            }

            // Styles not listed below (EncloseInParenthesis, Continue, Start) leave the list format
            // as it is.
            switch( numberingFormat.NumberingStyle )
            {
                case NumberingStyle.Period:
                    textPara.ListTypeFormat = ListTypeFormat.Period;
                    break;

                case NumberingStyle.None:
                    textPara.ListTypeFormat = ListTypeFormat.Plain;
                    break;

                case NumberingStyle.RightParenthesis:
                    textPara.ListTypeFormat = ListTypeFormat.Parentheses;
                    break;
            }

            // Null members are skipped, so a partial format touches only what it defines. These
            // setters cannot reset a property to null.
            if( numberingFormat.NumberingStart != null )
            {
                textPara.ListStart = numberingFormat.NumberingStart;
            }

            if( numberingFormat.NumberingColor != null )
            {
                textPara.ListColor = numberingFormat.NumberingColor;
            }

            if( numberingFormat.NumberingSizePercent != null )
            {
                textPara.ListSizePercent = numberingFormat.NumberingSizePercent;
            }

            if( numberingFormat.BulletChar != null )
            {
                textPara.BulletChar = numberingFormat.BulletChar;
            }

            if( numberingFormat.BulletFont != null )
            {
                textPara.BulletFont = numberingFormat.BulletFont;
            }

            if( numberingFormat.BulletPicture != null )
            {
                textPara.BulletPicture = numberingFormat.BulletPicture;
            }
        }

        public static System.Drawing.Font GetFont( this ITextFont textFont )
        {
            // A new Font is returned on each call, and disposing it is the caller's job.
            if( !string.IsNullOrEmpty( textFont.Name ) && textFont.Size != null )
            {
                return new System.Drawing.Font( textFont.Name, textFont.Size.Value, textFont.GetStyle() );
            }

            return null;
        }

        public static void SetFont( this ITextFont textFont, System.Drawing.Font font )
        {
            textFont.Name = font.Name;
            // The size is stored in points whatever unit the font uses. A 16-pixel font at 96 DPI
            // stores 12.
            textFont.Size = font.SizeInPoints;
            textFont.SetStyle( font.Style );
        }

        public static GdiFont GetGdiFont( this ITextFont textFont )
        {
            if( !string.IsNullOrEmpty( textFont.Name ) && textFont.Size != null )
            {
                // Built from the same name, size and style checks as GetFont, but as a GdiFont
                // with ClearType natural quality and TrueType precision.
                return new GdiFont( textFont.Name, textFont.Size.Value, textFont.GetStyle(), 1, FontQuality.ClearTypeNatural, MapMode.MM_TEXT, FontPrecision.TTPrecis );
            }

            return null;
        }

        public static void SetGdiFont( this ITextFont textFont, GdiFont font )
        {
            textFont.Name = font.Name;
            textFont.Size = font.SizeInPoints;
            textFont.SetStyle( font.Style );
        }
    }
}
