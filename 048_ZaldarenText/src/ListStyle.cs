/*
 * Holds the optional settings of a list's numbering or bullet and turns them into the marker span
 * drawn before each item. SpanTemplate builds a template span from the current settings: bullet
 * text with its font, or a "{{#x}}" placeholder plus an optional ")" or "." suffix. GetMarker
 * checks that a template exists, then GetSpan sizes and colours the marker from the first
 * character's style and fills the item number into the placeholder. Equality and hashing cover the
 * same eight settings that the copy constructor copies. The template is rebuilt on each read, so
 * changes to the settings show up in the next marker.
 */
using Zaldaren.Drawing;
using Zaldaren.Model.Text;
using Zaldaren.Resources;
using Zaldaren.Text.Xml;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Text;
using JetBrains.Annotations;

namespace Zaldaren.Text
{
    [Serializable]
    public class ListStyle : IListStyle, IEquatable<IListStyle>
    {
        #region Fields

        /// <summary>
        /// The three constants must agree: the template, once formatted, produces text that starts
        /// with PlaceholderPrefix and ends with PlaceholderSuffix, which GetSpan searches for.
        /// </summary>
        private const string PlaceholderSuffix = "}}";
        private const string PlaceholderPrefix = "{{#";
        /// <summary>
        /// Doubled braces are escapes for AppendFormat, so formatting with 'd' yields "{{#d}}".
        /// </summary>
        private const string PlaceholderTemplate = "{{{{#{0}}}}}";

        #endregion

        #region Constructors

        public ListStyle()
        {
        }

        /// <summary>
        /// A null source leaves every setting unset (null).
        /// </summary>
        public ListStyle(IListStyle listStyle)
        {
            if (listStyle != null)
            {
                ListType = listStyle.ListType;
                ListTypeFormat = listStyle.ListTypeFormat;
                Start = listStyle.Start;
                Color = listStyle.Color;
                SizePercent = listStyle.SizePercent;
                BulletChar = listStyle.BulletChar;
                BulletFont = listStyle.BulletFont;
                BulletPicture = listStyle.BulletPicture;
            }
        }

        #endregion

        #region IListStyle Members

        /// <summary>
        /// A null ListType is not numbered, and neither are None or Bullet; any other list type
        /// counts as numbered.
        /// </summary>
        public bool IsNumbered
        {
            get { return ListType != null && ListType != Zaldaren.Model.Text.ListType.None && ListType != Zaldaren.Model.Text.ListType.Bullet; }
        }

        /// <summary>
        /// Needs Bullet as the list type together with a picture that is both present and
        /// non-empty; a bullet list without such a picture falls back to a text bullet.
        /// </summary>
        public bool IsPictureBullet
        {
            get { return ListType == Zaldaren.Model.Text.ListType.Bullet && BulletPicture != null && !BulletPicture.IsEmpty(); }
        }

        public bool IsNone
        {
            get { return ListType == null || ListType == Zaldaren.Model.Text.ListType.None; }
        }

        public ListType? ListType { get; set; }

        public ListTypeFormat? ListTypeFormat { get; set; }

        public int? Start { get; set; }

        public TextColor? Color { get; set; }

        public int? SizePercent { get; set; }

        public char? BulletChar { get; set; }

        public string BulletFont { get; set; }

        public IImageGlyph BulletPicture { get; set; }

        /// <summary>
        /// Returns the same instance, so every setting of this style is treated as explicitly set.
        /// </summary>
        public IListStyle ExplicitProperties
        {
            get { return this; }
        }

        /// <summary>
        /// Built anew on each read; returns null when the settings produce no text, for example a
        /// None list type with the Plain format.
        /// </summary>
        public ISpan SpanTemplate
        {
            get
            {
                StringBuilder template = new StringBuilder();
                SpanStyle spanStyle = new SpanStyle(SpanStyles.None);
                switch (ListType)
                {
                    case Zaldaren.Model.Text.ListType.Bullet:
                        // Unset bullet char and font fall back to '•' and "Wingdings".
                        template.Append(BulletChar ?? '•');
                        spanStyle.FontFamily = BulletFont ?? "Wingdings";
                        break;
                    case Zaldaren.Model.Text.ListType.ListNumberedAsArabic:
                        template.AppendFormat(PlaceholderTemplate, 'd');
                        break;
                    case Zaldaren.Model.Text.ListType.ListNumberAsLCLetter:
                        template.AppendFormat(PlaceholderTemplate, 'a');
                        break;
                    case Zaldaren.Model.Text.ListType.ListNumberAsUCLetter:
                        template.AppendFormat(PlaceholderTemplate, 'A');
                        break;
                    case Zaldaren.Model.Text.ListType.ListNumberAsLCRoman:
                        template.AppendFormat(PlaceholderTemplate, 'm');
                        break;
                    case Zaldaren.Model.Text.ListType.ListNumberAsUCRoman:
                        template.AppendFormat(PlaceholderTemplate, 'M');
                        break;
                }
                // Bullets never get a suffix; for any other type, including null, Parentheses adds
                // ")" and Period adds ".", so an Arabic list with Period gives "{{#d}}.".
                if (ListType != Zaldaren.Model.Text.ListType.Bullet)
                {
                    switch (ListTypeFormat)
                    {
                        case Zaldaren.Model.Text.ListTypeFormat.Parentheses:
                            template.Append(')');
                            break;
                        case Zaldaren.Model.Text.ListTypeFormat.Period:
                            template.Append('.');
                            break;
                        default:
                            break;
                    }
                }
                return !string.IsNullOrEmpty(template.ToString())
                           ? new Xml.Span(template.ToString(), spanStyle)
                           : null;
            }
        }

        /// <summary>
        /// Null when SpanTemplate is null; otherwise GetSpan builds the marker from a fresh
        /// template.
        /// </summary>
        public ISpan GetMarker(int itemNumber, ISpanStyle firstCharSpanStyle)
        {
            return SpanTemplate == null
                       ? null
                       : GetSpan(itemNumber, firstCharSpanStyle);
        }

        public void SetStart(int? start)
        {
            Start = start;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Scales a font size by EffectiveSizePercent: a size of 12 at 80 percent gives 9.6.
        /// </summary>
        private float GetBulletFontSize(float fontSize)
        {
            return fontSize * (EffectiveSizePercent / 100.0f);
        }

        public float EffectiveSizePercent
        {
            get
            {
                // An unset size counts as 100 percent, and a bullet char of 161 is scaled by a
                // further 0.66: SizePercent 80 with char 161 gives 52.8.
                return (SizePercent ?? 100) * (BulletChar == 161 ? 0.66f : 1.00f);
            }
        }

        #endregion Properties

        #region Private Methods

        /// <summary>
        /// Builds the marker for one item: picture bullets get a resized image, numbered lists get
        /// their placeholder replaced by the formatted item number, and all other lists reuse the
        /// template text unchanged.
        /// </summary>
        protected ISpan GetSpan(int itemNumber, ISpanStyle firstCharSpanStyle)
        {
            ImageGlyph image = null;
            if (IsPictureBullet && firstCharSpanStyle != null)
            {
                // Converts the bullet size from points to pixels and rounds up; the image is then
                // cut to 0.66 of that and truncated. If PixelsPerInch were 96 and the bullet size
                // 12, res is 16 and the image becomes 10 by 10.
                var res = (int)Math.Ceiling(DisplayUnit.PixelsPerInch / 72f * GetBulletFontSize(firstCharSpanStyle.FontSize.Value));
                image = new ImageGlyph(
                    BulletPicture.Image.Resize((int)(res * 0.66), (int)(res * 0.66),
                                                InterpolationMode.HighQualityBicubic));
            }
            // Picture bullets read firstCharSpanStyle.FontSize.Value above when the style is
            // non-null; with a null style no picture is built and the style below is None.
            ISpanStyle spanStyle =
                firstCharSpanStyle != null
                    ? new SpanStyle
                    {
                        FontFamily = firstCharSpanStyle.FontFamily,
                        FontSize = GetBulletFontSize(firstCharSpanStyle.FontSize.Value),
                        ForegroundColor = Color != null && !Color.Value.IsTransparent() ? Color : firstCharSpanStyle.ForegroundColor,
                        Image = image,
                        FontIsBold = IsNumbered ? firstCharSpanStyle.FontIsBold : null,
                        FontIsItalic = IsNumbered ? firstCharSpanStyle.FontIsItalic : null,
                    }
                    : SpanStyles.None;
            // Bullets and None keep the template text; only the style from above is applied under
            // it.
            if (!IsNumbered)
            {
                return new StyledUnderSpan(SpanTemplate, spanStyle);
            }
            string text = SpanTemplate.Text;
            // When the template holds no complete placeholder, the text is returned unchanged with
            // the computed style.
            int start = text.IndexOf(PlaceholderPrefix, StringComparison.Ordinal);
            if (start < 0)
            {
                return new StyledUnderSpan(SpanTemplate, spanStyle);
            }
            int end = text.IndexOf(PlaceholderSuffix, start, StringComparison.Ordinal);
            if (end < 0)
            {
                return new StyledUnderSpan(SpanTemplate, spanStyle);
            }
            // Spans from just after the prefix up to the suffix, which is the format letter that
            // is handed to IntFormatter.Format.
            Range range = new Range(start + PlaceholderPrefix.Length, end);
            var itemText = IntFormatter.Format(itemNumber, text.Substring(range));
            // Replaces the whole placeholder, braces included, keeping any suffix: in "{{#d}})"
            // only the ")" remains after the formatted number.
            text = text.Substring(0, start) + itemText + text.Substring(end + PlaceholderSuffix.Length);
            return new Span(text, spanStyle);
        }

        #endregion

        #region Equality Members

        /// <summary>
        /// Indicates whether this instance is equal to another instance.
        /// </summary>
        /// <param name="other"> An object. </param>
        /// <returns>
        /// true if the objects are equal; otherwise, false.
        /// </returns>
        public bool Equals(IListStyle other)
        {
            if (other == null)
            {
                return false;
            }
            if (ReferenceEquals(this, other))
            {
                return true;
            }
            // Compares each setting with object.Equals, so any IListStyle implementation with the
            // same values is equal, and two unset values match.
            return Equals(other.ListType, ListType) &&
                   Equals(other.ListTypeFormat, ListTypeFormat) &&
                   Equals(other.Start, Start) &&
                   Equals(other.Color, Color) &&
                   Equals(other.SizePercent, SizePercent) &&
                   Equals(other.BulletChar, BulletChar) &&
                   Equals(other.BulletFont, BulletFont) &&
                   Equals(other.BulletPicture, BulletPicture);
        }

        /// <summary>
        /// Determines whether the specified object is equal to the current object.
        /// </summary>
        /// <param name="obj"> The object to compare with the current object. </param>
        /// <returns>
        /// true if the specified object  is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as IListStyle);
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns> A 32-bit signed integer that is the hash code for this instance. </returns>
        public override int GetHashCode()
        {
            unchecked
            {
                // Uses the same eight settings as Equals, so equal styles hash alike; an unset
                // nullable value hashes to 0.
                int result = ListType.GetHashCode();
                result = (result * 397) ^ ListTypeFormat.GetHashCode();
                result = (result * 397) ^ Start.GetHashCode();
                result = (result * 397) ^ Color.GetHashCode();
                result = (result * 397) ^ SizePercent.GetHashCode();
                result = (result * 397) ^ BulletChar.GetHashCode();
                result = (result * 397) ^ (BulletFont != null ? BulletFont.GetHashCode() : 0);
                result = (result * 397) ^ (BulletPicture != null ? BulletPicture.GetHashCode() : 0);
                return result;
            }
        }

        /// <summary>
        /// Uses object.Equals: two nulls are equal, and one null is unequal to any instance.
        /// </summary>
        public static bool operator ==(ListStyle left, ListStyle right)
        {
            return Equals(left, right);
        }

        public static bool operator !=(ListStyle left, ListStyle right)
        {
            return !Equals(left, right);
        }

        #endregion
    }
}
