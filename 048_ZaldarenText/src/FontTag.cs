/*
 * Produces the opening markup for a font run of the text-to-HTML output: a font element carrying
 * face, point size and colour, with extra inline-block styling when bullet information is set.
 * Each instance starts from class-wide defaults. Assigning a different name, charset, colour or
 * size also replaces that default, so instances created later inherit the last values assigned on
 * any instance. Derived tags reuse the constructor that takes custom start and end markers and
 * override Start.
 */
using System;
using System.Drawing;
using System.Globalization;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using ColorTranslator = System.Drawing.ColorTranslator;

namespace Zaldaren.Text
{
    public class FontTag : Tag
    {
        /// <summary>
        /// Shared defaults seeded into each new instance's fields; the property setters overwrite
        /// them whenever a value changes.
        /// </summary>
        private static string defaultname = Fonts.DefaultFont;
        private string name = defaultname;
        protected static string defaultcharset = "0";
        private string charset = defaultcharset;
        protected static string defaultcolor = "#000000";
        private string color = defaultcolor;
        protected static DisplayUnit defaultsize = DisplayUnit.FromPoints(12.0);
        private DisplayUnit size = defaultsize;

        public virtual string Name
        {
            get => name;
            set
            {
                if (name != value)
                {
                    name = value;
                    defaultname = name;
                }
            }
        }
        public virtual string Charset
        {
            get => charset;
            set
            {
                if (charset != value)
                {
                    charset = value;
                    defaultcharset = charset;
                }
            }
        }
        public virtual string Color
        {
            get => color;
            set
            {
                if (color != value)
                {
                    color = value;
                    defaultcolor = color;
                }
            }
        }
        public virtual DisplayUnit Size
        {
            get => size;
            set
            {
                if (size != value)
                {
                    size = value;
                    defaultsize = size;
                }
            }
        }
        public BulletInfo? BulletInfo { get; set; }

        internal override string Start
        {
            get
            {
                // A size passed at construction overrides the Size property. Its
                // FlashPixelFontSize is written with at most four decimals, so 12.5 prints as 12.5
                // and 12.0 as 12.
                var fontSize = (SpecificFontSize ?? size).FlashPixelFontSize;

                // Bullet runs become inline blocks. Placeholder 3 is the bullet width, used as
                // min-width; 4 is its offset, used as the left margin; 5 is its alignment.
                if (BulletInfo != null)
                {
                    return string.Format(CultureInfo.InvariantCulture, "<font face='{0}' size='{1:0.####}pt' style=\"font-size:{1:0.####}pt;display: inline-block; text-align:{5}; min-width: {3}px; margin-left: {4}px;\" color='{2}'>",
                        name, fontSize, color, BulletInfo?.Width, BulletInfo?.Offset, BulletInfo?.Align);
                }
                
                return string.Format(CultureInfo.InvariantCulture, "<font face='{0}' size='{1:0.####}pt' style=\"font-size:{1:0.####}pt;\" color='{2}'>",
                       name, fontSize, color);
            }
        }
        /// <summary>
        /// Copies the fields directly rather than through the setters, so cloning leaves the shared
        /// defaults unchanged.
        /// </summary>
        internal override Tag Clone()
        {
            var tag = (FontTag)base.Clone();
            tag.name = Name;
            tag.charset = Charset;
            tag.color = Color;
            tag.size = Size;
            return tag;
        }
        protected DisplayUnit? SpecificFontSize { get; }
        internal bool HasText { get; set; }
        /// <summary>
        /// Passes null to the size-only constructor, so Start falls back to the Size property.
        /// </summary>
        public FontTag() : this(null)
        {
        }
        internal FontTag(string start, string end, DisplayUnit? specificFontSize=null) : base(start, end)
        {
            SpecificFontSize = specificFontSize;
            //A font could take precedence over a paragraph depending on what start/end tags are specified
            Index = 10;
        }
        internal FontTag(DisplayUnit? specificFontSize) : this("<font", "</font>", specificFontSize)
        {
        }
    }
}
