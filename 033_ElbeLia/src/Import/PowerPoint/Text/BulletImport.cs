/*
 * Turns the bullet and numbering settings of a DrawingML paragraph-properties element into an
 * immutable value, and merges such values down a style hierarchy. The public constructor reads the
 * bullet child elements once. Anything it cannot find stays null or Indeterminate, so that
 * Inherited can later take the missing value from a parent. PowerPointDefault supplies a root with
 * no numbering and a '•' character. Two private mapping methods split an auto-number scheme into a
 * numbering kind and a punctuation style.
 */
using Zaldaren.Model.Text;
using ElbeLia.Import.PowerPoint.Colors;
using ElbeLia.Import.PowerPoint.OpenXml;
using Zaldaren.Text;
using DocumentFormat.OpenXml.Drawing;
using System;

namespace ElbeLia.Import.PowerPoint.Text
{
    /// <summary>
    /// Immutable: every property is set only in a constructor, so Inherited builds a new instance
    /// instead of changing either argument.
    /// </summary>
    class BulletImport
    {
        /// <summary>
        /// Root value with numbering and style None, start 1, and the remaining properties null or
        /// false. Because it gives Numbering and NumberingStyle definite values, a merge chain
        /// ending here never leaves them Indeterminate.
        /// </summary>
        public static BulletImport PowerPointDefault()
        {
            return new BulletImport(
                new NumberingFormat(
                    Numbering.None,
                    NumberingStyle.None,
                    1,
                    null,
                    null,
                    '•',
                    null,
                    null),
                1,
                null,
                null,
                false,
                null,
                null);
        }

        /// <summary>
        /// The child wins per property: its value is kept unless it is null or, for numbering and
        /// style, Indeterminate, in which case the parent's value is used. Example: a child with
        /// Indeterminate numbering and NumberingStart 3, under a parent with Arabic numbering and
        /// start 1, gives Arabic numbering starting at 3.
        /// </summary>
        public static BulletImport Inherited(BulletImport parent, BulletImport child)
        {
            // With one side null the other is returned unchanged, and if both are null the result
            // is null.
            if (parent == null)
            {
                return child;
            }
            if (child == null)
            {
                return parent;
            }
            var numbering = child.NumberingFormat.Numbering == Numbering.Indeterminate ?
                parent.NumberingFormat.Numbering :
                child.NumberingFormat.Numbering;
            var numberingStyle = child.NumberingFormat.NumberingStyle == NumberingStyle.Indeterminate ?
                parent.NumberingFormat.NumberingStyle :
                child.NumberingFormat.NumberingStyle;
            // NumberingStart itself stays nullable so that a later merge can still tell an unset
            // start from an explicit 1.
            var numberingStart = child.NumberingStart ?? parent.NumberingStart;
            // The format is rebuilt from the merged numbering, style and start, and an absent
            // start becomes 1.
            var numberingFormat = new NumberingFormat(
                    numbering,
                    numberingStyle,
                    numberingStart ?? 1,
                    null,
                    null,
                    '•',
                    null,
                    null);
            var relativeSize = child.RelativeSize ?? parent.RelativeSize;
            var bulletColor = child.BulletColor ?? parent.BulletColor;
            // UseTextColor is a plain bool with no unset state, so only the child's flag is used
            // and the parent's is ignored.
            var useTextColor = child.UseTextColor;
            var bulletFontName = child.BulletFontName ?? parent.BulletFontName;
            var bulletCharacter = child.BulletCharacter ?? parent.BulletCharacter;
            return new BulletImport(
                numberingFormat,
                numberingStart,
                relativeSize,
                bulletColor,
                useTextColor,
                bulletFontName,
                bulletCharacter);
        }

        public NumberingFormat NumberingFormat { get; }
        /// <summary>
        /// Null when the paragraph gives no start, whereas NumberingFormat always carries a start,
        /// 1 by default.
        /// </summary>
        public short? NumberingStart { get; }
        /// <summary>
        /// Scale factor taken from either the percentage or the point size; null when neither is
        /// present.
        /// </summary>
        public float? RelativeSize { get; }
        public ColorImport BulletColor { get; }
        /// <summary>
        /// True when a BulletColorText element is present; the element's content is not read.
        /// </summary>
        public bool UseTextColor { get; }
        public string BulletFontName { get; }
        /// <summary>
        /// First character of the bullet's char attribute, or null.
        /// </summary>
        public char? BulletCharacter { get; }

        /// <summary>
        /// Used by the merge and default factories; stores the values as given, without checks.
        /// </summary>
        private BulletImport(
            NumberingFormat numberingFormat,
            short? numberingStart,
            float? relativeSize,
            ColorImport bulletColor,
            bool useTextColor,
            string bulletFontName,
            char? bulletCharacter)
        {
            NumberingFormat = numberingFormat;
            NumberingStart = numberingStart;
            RelativeSize = relativeSize;
            BulletColor = bulletColor;
            UseTextColor = useTextColor;
            BulletFontName = bulletFontName;
            BulletCharacter = bulletCharacter;
        }

        /// <summary>
        /// Reads one paragraph-properties element. Properties whose element is absent stay null or
        /// false, and numbering and style stay Indeterminate unless a bullet, auto-number or
        /// no-bullet element sets them.
        /// </summary>
        public BulletImport(TextParagraphPropertiesType paragraphProps)
        {
            // A null argument is rejected with ArgumentNullException before any element is read.
            if (paragraphProps == null)
            {
                throw new ArgumentNullException(nameof(paragraphProps));
            }
            var numbering = Numbering.Indeterminate;
            var numberingStyle = NumberingStyle.Indeterminate;
            // GetFirstChild looks only at direct children and takes the first match, so repeated
            // bullet elements after the first are ignored.
            var bulletChar = paragraphProps.GetFirstChild<CharacterBullet>();
            if (bulletChar != null)
            {
                numbering = Numbering.Bullet;
                var v = OpenXmlTypes.Nullable(bulletChar.Char);
                // Only the first character is kept; an empty or absent attribute leaves
                // BulletCharacter null.
                BulletCharacter = !string.IsNullOrEmpty(v) ? (char?)v[0] : null;
            }
            // Checked after the character bullet, so if both are present the auto-number scheme
            // overrides Numbering.Bullet; BulletCharacter is still kept.
            var autoNumbered = paragraphProps.GetFirstChild<AutoNumberedBullet>();
            if (autoNumbered != null)
            {
                numbering = NumberingFromTextAutoNumberScheme(
                    OpenXmlTypes.Nullable(autoNumbered.Type));
                numberingStyle = NumberingStyleFromTextAutoNumberScheme(
                    OpenXmlTypes.Nullable(autoNumbered.Type));
                // A missing startAt leaves NumberingStart null, which the format below turns into
                // 1.
                var startAt = OpenXmlTypes.Nullable(autoNumbered.StartAt);
                NumberingStart = startAt == null ? (short?)null : (short)startAt;
            }
            // Checked last, so a no-bullet element overrides both a character bullet and an
            // auto-number by setting both parts to None.
            if (paragraphProps.GetFirstChild<NoBullet>() != null)
            {
                numbering = Numbering.None;
                numberingStyle = NumberingStyle.None;
            }
            // Built only after all three bullet kinds are read, because it needs the final
            // numbering and style.
            NumberingFormat = new NumberingFormat(
                    numbering,
                    numberingStyle,
                    NumberingStart ?? 1,
                    null,
                    null,
                    '•',
                    null,
                    null);
            // The percentage size takes precedence; the point size is consulted only when the
            // percentage produced no value.
            var bulletSizePercentage = paragraphProps.GetFirstChild<BulletSizePercentage>();
            if (bulletSizePercentage != null)
            {
                RelativeSize = OpenXmlTypes.FloatFromPowerPointPercentage(bulletSizePercentage.Val);
            }
            if (RelativeSize == null)
            {
                var bulletSizePoints = paragraphProps.GetFirstChild<BulletSizePoints>();
                float? points = bulletSizePoints == null ? null : OpenXmlTypes.PointsFromHundredths(bulletSizePoints.Val);
                // Lifted float arithmetic: without a point element the result is null; otherwise
                // the size is divided by 18, so 18 points gives 1.0 and 9 points gives 0.5.
                RelativeSize = points / 18f;
            }
            var bulletColor = paragraphProps.GetFirstChild<DocumentFormat.OpenXml.Drawing.BulletColor>();
            if (bulletColor != null)
            {
                BulletColor = ColorImport.FromAnyChild(bulletColor);
            }
            var bulletColorText = paragraphProps.GetFirstChild<BulletColorText>();
            UseTextColor = bulletColorText != null;
            var bulletFont = paragraphProps.GetFirstChild<BulletFont>();
            // Surrounding whitespace is trimmed; a missing element or typeface gives null.
            BulletFontName = bulletFont == null ? null :
                OpenXmlTypes.Nullable(bulletFont.Typeface)?.Trim();
        }

        /// <summary>
        /// Maps a scheme to its numbering kind. A null scheme gives Indeterminate, so Inherited can
        /// take the parent's kind.
        /// </summary>
        private static Numbering NumberingFromTextAutoNumberScheme(TextAutoNumberSchemeValues? value)
        {
            if (value == null)
            {
                return Numbering.Indeterminate;
            }
            switch (value.Value)
            {
                case TextAutoNumberSchemeValues.AlphaLowerCharacterParenBoth:
                case TextAutoNumberSchemeValues.AlphaLowerCharacterParenR:
                case TextAutoNumberSchemeValues.AlphaLowerCharacterPeriod:
                    return Numbering.Lowercase;
                case TextAutoNumberSchemeValues.AlphaUpperCharacterParenBoth:
                case TextAutoNumberSchemeValues.AlphaUpperCharacterParenR:
                case TextAutoNumberSchemeValues.AlphaUpperCharacterPeriod:
                // Thai and Hindi alphabetic schemes are grouped with upper-case letters.
                case TextAutoNumberSchemeValues.ThaiAlphaPeriod:
                case TextAutoNumberSchemeValues.ThaiAlphaParenthesisRight:
                case TextAutoNumberSchemeValues.ThaiAlphaParenthesisBoth:
                case TextAutoNumberSchemeValues.HindiAlphaPeriod:
                case TextAutoNumberSchemeValues.HindiAlpha1Period:
                    return Numbering.Uppercase;
                case TextAutoNumberSchemeValues.ArabicParenBoth:
                case TextAutoNumberSchemeValues.ArabicParenR:
                case TextAutoNumberSchemeValues.ArabicPeriod:
                case TextAutoNumberSchemeValues.ArabicPlain:
                    return Numbering.Arabic;
                case TextAutoNumberSchemeValues.RomanLowerCharacterParenBoth:
                case TextAutoNumberSchemeValues.RomanLowerCharacterParenR:
                case TextAutoNumberSchemeValues.RomanLowerCharacterPeriod:
                    return Numbering.LowercaseRoman;
                case TextAutoNumberSchemeValues.RomanUpperCharacterParenBoth:
                case TextAutoNumberSchemeValues.RomanUpperCharacterParenR:
                case TextAutoNumberSchemeValues.RomanUpperCharacterPeriod:
                    return Numbering.UppercaseRoman;
                // Schemes not listed, such as Thai number or circled number schemes, fall back to
                // Arabic.
                default:
                    return Numbering.Arabic;
            }
        }

        /// <summary>
        /// Maps a scheme to how its number is punctuated, independently of the numbering kind
        /// chosen above.
        /// </summary>
        private static NumberingStyle NumberingStyleFromTextAutoNumberScheme(TextAutoNumberSchemeValues? value)
        {
            if (value == null)
            {
                return NumberingStyle.Indeterminate;
            }
            switch (value.Value)
            {
                case TextAutoNumberSchemeValues.AlphaLowerCharacterParenBoth:
                case TextAutoNumberSchemeValues.AlphaUpperCharacterParenBoth:
                case TextAutoNumberSchemeValues.ArabicParenBoth:
                case TextAutoNumberSchemeValues.RomanLowerCharacterParenBoth:
                case TextAutoNumberSchemeValues.RomanUpperCharacterParenBoth:
                // Example: ThaiNumberParenthesisBoth gets Arabic numbering from the method above
                // and parentheses on both sides here.
                case TextAutoNumberSchemeValues.ThaiAlphaParenthesisBoth:
                case TextAutoNumberSchemeValues.ThaiNumberParenthesisBoth:
                    return NumberingStyle.EncloseInParenthesis;
                case TextAutoNumberSchemeValues.AlphaLowerCharacterParenR:
                case TextAutoNumberSchemeValues.AlphaUpperCharacterParenR:
                case TextAutoNumberSchemeValues.ArabicParenR:
                case TextAutoNumberSchemeValues.RomanLowerCharacterParenR:
                case TextAutoNumberSchemeValues.RomanUpperCharacterParenR:
                case TextAutoNumberSchemeValues.ThaiAlphaParenthesisRight:
                case TextAutoNumberSchemeValues.ThaiNumberParenthesisRight:
                case TextAutoNumberSchemeValues.HindiNumberParenthesisRight:
                    return NumberingStyle.RightParenthesis;
                case TextAutoNumberSchemeValues.ArabicPlain:
                case TextAutoNumberSchemeValues.CircleNumberDoubleBytePlain:
                case TextAutoNumberSchemeValues.CircleNumberWingdingsBlackPlain:
                case TextAutoNumberSchemeValues.CircleNumberWingdingsWhitePlain:
                case TextAutoNumberSchemeValues.ArabicDoubleBytePlain:
                case TextAutoNumberSchemeValues.EastAsianSimplifiedChinesePlain:
                case TextAutoNumberSchemeValues.EastAsianTraditionalChinesePlain:
                case TextAutoNumberSchemeValues.EastAsianJapaneseKoreanPlain:
                    return NumberingStyle.None;
                // Any scheme not listed, including ArabicPeriod and the period variants of letters
                // and Roman numerals, is treated as Period.
                default:
                    return NumberingStyle.Period;
            }
        }
    }
}
