/*
 * Stores list-numbering attributes as an immutable value: the kind of numbering, its style, start,
 * color, size, and the bullet character, font or picture. Values come from explicit arguments,
 * from a PARAFORMAT2 structure whose mask says which members are valid, or from an ITextPara, and
 * each path maps the source's codes onto Numbering and NumberingStyle. Equals and GetHashCode
 * cover all eight fields, and ToString gives a short sample of the list style for display.
 */
using System;
using System.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Resources.Properties;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Text
{
    using Resources = Zaldaren.Resources.Properties.Resources;

    /// <summary>
    ///     Attributes that can be used to format lists. See PARAFORMAT2.wNumbering
    /// </summary>
    public struct NumberingFormat
    {
        public readonly Numbering Numbering;

        public readonly NumberingStyle NumberingStyle;

        /// <summary>
        /// Null means no start value was given; the PARAFORMAT2 constructor sets 0 instead, and the
        /// ITextPara constructor copies the paragraph's value.
        /// </summary>
        public readonly int? NumberingStart;

        /// <summary>
        ///     See tomColor (ListColor)
        /// </summary>
        public readonly TextColor? NumberingColor;

        /// <summary>
        ///     See tomParaSize? (ListSizePercent)
        /// </summary>
        public readonly int? NumberingSizePercent;

        public readonly char? BulletChar;
        public readonly string BulletFont;
        public readonly Image BulletPicture;

        public override bool Equals(object obj)
        {
            // Fields are compared pairwise; the font string compares by content, while the picture
            // uses Image's reference equality, so two separately loaded images make the values
            // unequal.
            if (obj is NumberingFormat)
            {
                var that = (NumberingFormat) obj;
                return that.Numbering == Numbering
                       && that.NumberingStyle == NumberingStyle &&
                       that.NumberingStart == NumberingStart &&
                       that.NumberingColor == NumberingColor &&
                       that.NumberingSizePercent == NumberingSizePercent &&
                       that.BulletChar == BulletChar &&
                       that.BulletFont == BulletFont &&
                       that.BulletPicture == BulletPicture;
            }

            // Anything that is not a NumberingFormat, including null, is left to the ValueType
            // comparison.
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            // Each step multiplies by 397 and XORs in the next field, with unchecked letting the
            // product wrap on overflow; a null field contributes 0, so values equal under Equals
            // give equal hashes.
            unchecked
            {
                var hashCode = Numbering.GetHashCode();
                hashCode = (hashCode * 397) ^ NumberingStyle.GetHashCode();
                hashCode = (hashCode * 397) ^ (NumberingStart?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (NumberingColor?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (NumberingSizePercent?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (BulletChar?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (BulletFont?.GetHashCode() ?? 0);
                hashCode = (hashCode * 397) ^ (BulletPicture?.GetHashCode() ?? 0);
                return hashCode;
            }
        }

        /// <summary>
        /// A fresh value with no numbering and no style; through the main constructor's defaults it
        /// still carries the '•' bullet character and null for the other optional fields.
        /// </summary>
        public static NumberingFormat Empty => new NumberingFormat(Numbering.None, NumberingStyle.None);

        /// <summary>
        /// Chains to the main constructor as a bullet list, which leaves BulletChar at '•', then
        /// sets the picture.
        /// </summary>
        public NumberingFormat(Image bulletPicture)
            : this(Numbering.Bullet, NumberingStyle.None)
        {
            BulletPicture = bulletPicture;
        }

        /// <summary>
        /// Start, color and size stay null here, unlike the PARAFORMAT2 constructor, which fills
        /// them.
        /// </summary>
        public NumberingFormat(char bulletChar, string bulletFont)
            : this(Numbering.Bullet, NumberingStyle.None, null, null, null, bulletChar, bulletFont)
        {
        }

        /// <summary>
        /// Optional arguments default to null, except bulletChar, which defaults to '•'.
        /// </summary>
        public NumberingFormat(Numbering numbering,
            NumberingStyle numberingStyle,
            int? numberingStart = null,
            TextColor? numberingColor = null,
            int? numberingSizePercent = null,
            char? bulletChar = '•',
            string bulletFont = null,
            Image bulletPicture = null)
        {
            Numbering = numbering;
            NumberingStyle = numberingStyle;
            NumberingStart = numberingStart;
            NumberingColor = numberingColor;
            NumberingSizePercent = numberingSizePercent;
            BulletChar = bulletChar;
            BulletFont = bulletFont;
            BulletPicture = bulletPicture;
        }

        public NumberingFormat(PARAFORMAT2 pf)
        {
            // wNumbering is used only when PFM_NUMBERING is set in dwMask; otherwise the numbering
            // is Indeterminate. The style likewise stays Indeterminate unless PFM_NUMBERINGSTYLE
            // is set.
            Numbering = (pf.dwMask & ParaFormatMask.PFM_NUMBERING) > 0 ? (Numbering) pf.wNumbering : Numbering.Indeterminate;
            NumberingStyle = NumberingStyle.Indeterminate;
            if ((pf.dwMask & ParaFormatMask.PFM_NUMBERINGSTYLE) > 0)
            {
                // Only the low twelve bits of wNumberingStyle are kept before the cast.
                NumberingStyle = (NumberingStyle) (pf.wNumberingStyle & 0xFFF);
            }

            // The remaining fields are not read from the structure: each gets a fixed value,
            // namely start 0, an empty color, 100 percent size, '•' in Arial, and no picture.
            NumberingStart = 0;
            NumberingColor = (TextColor) Color.Empty;
            NumberingSizePercent = 100;
            BulletChar = '•';
            BulletFont = "Arial";
            BulletPicture = null;
        }

        public NumberingFormat(ITextPara para)
        {
            // Each list type maps to the matching Numbering; a null ListType gives Indeterminate,
            // and any list type not named here gives None.
            switch (para.ListType)
            {
                case ListType.Bullet:
                    Numbering = Numbering.Bullet;
                    break;
                case ListType.ListNumberedAsArabic:
                    Numbering = Numbering.Arabic;
                    break;
                case ListType.ListNumberAsLCLetter:
                    Numbering = Numbering.Lowercase;
                    break;
                case ListType.ListNumberAsUCLetter:
                    Numbering = Numbering.Uppercase;
                    break;
                case ListType.ListNumberAsLCRoman:
                    Numbering = Numbering.LowercaseRoman;
                    break;
                case ListType.ListNumberAsUCRoman:
                    Numbering = Numbering.UppercaseRoman;
                    break;
                case null:
                    Numbering = Numbering.Indeterminate;
                    break;
                default:
                    Numbering = Numbering.None;
                    break;
            }

            // Period maps to Period and Parentheses to RightParenthesis. Plain and Minus give no
            // style, and null gives Indeterminate.
            switch (para.ListTypeFormat)
            {
                case ListTypeFormat.Period:
                    NumberingStyle = NumberingStyle.Period;
                    break;
                case ListTypeFormat.Parentheses:
                    NumberingStyle = NumberingStyle.RightParenthesis;
                    break;
                case ListTypeFormat.Plain:
                case ListTypeFormat.Minus:
                    NumberingStyle = NumberingStyle.None;
                    break;
                case null:
                    NumberingStyle = NumberingStyle.Indeterminate;
                    break;
                default:
                    NumberingStyle = NumberingStyle.None;
                    break;
            }

            NumberingStart = para.ListStart;
            NumberingColor = para.ListColor;
            NumberingSizePercent = para.ListSizePercent;
            BulletChar = para.BulletChar;
            BulletFont = para.BulletFont;
            BulletPicture = para.BulletPicture;
        }

        public override string ToString()
        {
            // Arabic and lowercase letter lists give a period sample only for
            // NumberingStyle.Period and a parenthesis sample for every other style, including None
            // and Indeterminate. Roman and uppercase samples always use periods, and a numbering
            // value not listed, such as Indeterminate, falls back to the base ToString.
            switch (Numbering)
            {
                case Numbering.None:
                    return Resources.None;
                case Numbering.Bullet:
                    return Resources.FilledRoundBulletToolTip;
                case Numbering.Arabic:
                    switch (NumberingStyle)
                    {
                        case NumberingStyle.Period:
                            return "1. 2. 3.";
                        default:
                            return "1) 2) 3)";
                    }

                case Numbering.UppercaseRoman:
                    return "I. II. III.";
                case Numbering.Uppercase:
                    return "A. B. C.";
                case Numbering.Lowercase:
                    switch (NumberingStyle)
                    {
                        case NumberingStyle.Period:
                            return "a. b. c.";
                        default:
                            return "a) b) c)";
                    }

                case Numbering.LowercaseRoman:
                    return "i. ii. iii.";
                default:
                    return base.ToString();
            }
        }
    }
}
