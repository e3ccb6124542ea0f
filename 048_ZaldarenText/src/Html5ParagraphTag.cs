/*
 * Paragraph tag for HTML5 output that opens a block element styled with alignment, direction and
 * left padding taken from the indent. Margins are written when either spacing value differs from
 * zero by more than 0.00001. Otherwise, if empty paragraphs get a space inserted, zero margins are
 * written explicitly.
 */
using System.Globalization;
using Zaldaren.Model.Text.TextStyles;
using Zaldaren.Utility;

namespace Zaldaren.Text
{
    internal class Html5ParagraphTag : ParagraphTag
    {
        private readonly bool insertSpaceIntoEmptyParagraphs;
        internal override string Start
        {
            get
            {
                // The element name comes from GetTag for this paragraph's text style.
                var start = string.Format(CultureInfo.InvariantCulture, "<{0} style='text-align:{1};direction: {2};padding-left: {3}px", GetTag("{0}", TextStyle), Align, Direction, Indent);
                if (!FloatingPointHelper.Equal(SpacingBefore, 0, 0.00001) || !FloatingPointHelper.Equal(SpacingAfter, 0, 0.00001))
                {
                    // For example, SpacingBefore 6 and SpacingAfter 0 add ;margin-top:
                    // 6px;margin-bottom: 0px; to the style.
                    start += string.Format(CultureInfo.InvariantCulture, ";margin-top: {0}px;margin-bottom: {1}px;",
                        SpacingBefore, SpacingAfter);
                }
                else if (insertSpaceIntoEmptyParagraphs)
                {
                    start += ";margin-top: 0px;margin-bottom: 0pt";
                }
                start += "'>";
                return start;
            }
        }
        internal override Tag Clone()
        {
            var tag = (Html5ParagraphTag)base.Clone();
            tag.Align = Align;
            tag.Indent = Indent;
            tag.LeftMargin = LeftMargin;
            tag.TabScanner = TabScanner;
            tag.LineSpacing = LineSpacing;
            tag.RightToLeft = RightToLeft;
            tag.Leading = Leading;
            tag.SpacingBefore = SpacingBefore;
            tag.SpacingAfter = SpacingAfter;
            return tag;
        }

        /// <summary>
        /// Uses width 200 and leaves the empty-paragraph option off.
        /// </summary>
        public Html5ParagraphTag(ITextStyle textStyle) : this(200, textStyle)
        {
            
        }

        public Html5ParagraphTag(ITextStyle textStyle, bool insertSpaceIntoEmptyParagraphs) :this(200, textStyle)
        {
            this.insertSpaceIntoEmptyParagraphs = insertSpaceIntoEmptyParagraphs;
        }

        public Html5ParagraphTag(int width, ITextStyle textStyle) :  base(width, textStyle)
        {
        }
    }
}
