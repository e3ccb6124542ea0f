/*
 * Tag for a paragraph or heading whose element name comes from the text style's level. The
 * constructor fixes the initial start and end markup, and the Start property rebuilds the opening
 * markup from the current layout properties each time it is read. Reading Start computes tab
 * stops, either every 48 pixels up to the width or by stepping a TabScanner across it, which moves
 * that scanner's Position. Clone copies the layout settings but resets Width to the default.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Zaldaren.Enums;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Utility;

namespace Zaldaren.Text
{
    public class ParagraphTag : Tag
    {
        private const string DefaultAlign = "left";
        protected const int DefaultWidth = 200;

        public int Width { get; set; }

        public string Align { get; set; }

        public bool RightToLeft { get; set; }

        // Pixels

        public int Indent { get; set; }

        // Pixels

        public int LeftMargin { get; set; }

        public double LineSpacing { get; set; }

        public TabScanner TabScanner { get; set; }

        public int Leading { get; set; }

        public float SpacingBefore { get; set; }

        public float SpacingAfter { get; set; }

        protected ITextStyle TextStyle { get; private set; }

        /// <summary>
        /// Builds the opening markup: a p element, or the heading element of the text style's
        /// level, with alignment, direction and indent, optional vertical margins, then a
        /// textformat element with leading and tab stops.
        /// </summary>
        internal override string Start
        {
            get
            {
                var leftMargin = LeftMargin;
                var scanner = new List<int>();
                if (TabScanner == null)
                {
                    // Integer division sets the count: with Width 200, (200 + 48) / 48 is 5, so i
                    // runs from 1 to 4 and the stops are 48, 96, 144 and 192.
                    for (var i = 1; i < (Width + 48) / 48; i++)
                    {
                        scanner.Add((int) (i * 48f));
                    }
                }
                else
                {
                    // look at each new tab stop
                    for (var i = 0; i <= Width; i += TabScanner.CurrentTabWidth)
                    {
                        // found a tab stop
                        scanner.Add(i);
                        // Position is set inside the body, before the loop increment reads
                        // CurrentTabWidth, so each step uses the tab width the scanner reports at
                        // that stop.
                        TabScanner.Position = i;
                    }
                }

                // A positive left margin needs a stop at 0. The scanner loop already adds 0
                // whenever Width is not negative, so this mainly affects the default branch, and
                // sorting keeps the list ascending after the add.
                if (leftMargin > 0)
                {
                    if (scanner.IndexOf(0) == -1)
                    {
                        scanner.Add(0);
                        scanner.Sort();
                    }
                }

                // With the example above this gives "48, 96, 144, 192", which is placed inside
                // square brackets in the tabstops attribute.
                var tabStops = string.Join(", ", scanner);
                // GetTag with a bare placeholder yields just the element name, such as h2 or p.
                // Align fills both the align attribute and text-align, and Indent becomes
                // padding-left.
                var result = string.Format(CultureInfo.InvariantCulture, "<{3} align='{0}' style='text-align:{0};direction: {1}; padding-left: {2}px", Align, Direction, Indent, GetTag("{0}", TextStyle));
                // Spacing is written only when it differs from zero by more than 1e-05, so the
                // style attribute carries no margin entries when there is no spacing.
                if (!FloatingPointHelper.Equal(SpacingBefore, 0, 1e-05))
                {
                    result += string.Format(CultureInfo.InvariantCulture, ";margin-top: {0}px", SpacingBefore);
                }

                if (!FloatingPointHelper.Equal(SpacingAfter, 0, 1e-05))
                {
                    result += string.Format(CultureInfo.InvariantCulture, ";margin-bottom: {0}px", SpacingAfter);
                }

                result += string.Format(CultureInfo.InvariantCulture, "'><textformat leading = '{0}' tabstops = '[{1}]'>", Leading, tabStops);
                return result;
            }
        }

        protected string Direction
        {
            get
            {
                if (RightToLeft)
                {
                    return "rtl";
                }

                return "ltr";
            }
        }

        /// <summary>
        /// Width is reset to DefaultWidth rather than copied. TabScanner is a shared reference, so
        /// reading Start on the clone also moves the original's scanner.
        /// </summary>
        internal override Tag Clone()
        {
            var clone = (ParagraphTag) base.Clone();
            clone.Width = DefaultWidth;
            clone.Align = Align;
            clone.Indent = Indent;
            clone.LeftMargin = LeftMargin;
            clone.TabScanner = TabScanner;
            clone.RightToLeft = RightToLeft;
            clone.LineSpacing = LineSpacing;
            clone.Leading = Leading;
            clone.TextStyle = TextStyle;
            return clone;
        }

        public ParagraphTag()
            : this(DefaultWidth, null)
        {
        }

        public ParagraphTag(int width, ITextStyle textStyle)
            : base(GetStartTag(textStyle), GetEndTag(textStyle))
        {
            Align = DefaultAlign;
            Width = width;
            Index = 0;
            TextStyle = textStyle;
        }

        protected static string GetTag(string formatString, ITextStyle textStyle)
        {
            // For levels H1 to H4, the element is named after the lowercased level, so H1
            // gives h1. P, Blockquote and a missing style use p, and any other level throws.
            var textStyleLevel = textStyle?.Level;
            if (textStyleLevel != null)
            {
                switch (textStyleLevel.Value)
                {
                    case TextStyleLevel.H1:
                    case TextStyleLevel.H2:
                    case TextStyleLevel.H3:
                    case TextStyleLevel.H4:
                        return string.Format(CultureInfo.CurrentCulture, formatString, textStyle.Level.ToString().ToLowerInvariant());
                    case TextStyleLevel.P:
                    case TextStyleLevel.Blockquote:
                        break;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }

            return string.Format(CultureInfo.CurrentCulture, formatString, "p");
        }

        /// <summary>
        /// For an H2 style this gives "&lt;h2 align='", and the end tag below gives
        /// "&lt;/textformat&gt;&lt;/h2&gt;", which closes the textformat element that Start opens.
        /// </summary>
        private static string GetStartTag(ITextStyle textStyle)
        {
            return GetTag("<{0} align='", textStyle);
        }

        private static string GetEndTag(ITextStyle textStyle)
        {
            return GetTag("</textformat></{0}>", textStyle);
        }
    }
}
