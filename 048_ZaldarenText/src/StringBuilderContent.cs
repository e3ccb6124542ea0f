/*
 * Mutable content whose text lives in a StringBuilder and whose styles are kept by the base class.
 * Append writes the text and then styles exactly the new range. Insert and Delete shift or shrink
 * the style ranges to follow the text, while ReplaceTextKeepStyles leaves them where they are.
 */
using System.Text;

namespace Zaldaren.Text {
    /// <summary>
    /// A mutable string content backed by a StringBuilder
    /// </summary>
    public class StringBuilderContent : StringContentBase {
        private readonly StringBuilder builder;

        public StringBuilderContent()
            : base(true) {
            builder = new StringBuilder();
        }

        /// <summary>
        /// Copies both the text and the styles of the source content.
        /// </summary>
        public StringBuilderContent(IContent that)
            : base(true) {
            builder = new StringBuilder(that.Text);
            CopyStyles(that);
        }

        /// <summary>
        /// begin is read before appending, so the range covers only the new text. For example,
        /// length 5 plus "abc" gives [5,8), and an empty string gives an empty range.
        /// </summary>
        public void Append(string s, ISpanStyle spanStyle, IBlockStyle blockStyle) {
            int begin = Length;
            builder.Append(s);
            Range range = new Range(begin, Length);
            SetBlockStyle(range, blockStyle, false);
            SetSpanStyle(range, spanStyle);
        }

        public void Append(string s, ISpanStyle spanStyle) {
            Append(s, spanStyle, BlockStyles.None);
        }

        public void Append(string s, IBlockStyle blockStyle) {
            Append(s, SpanStyles.None, blockStyle);
        }

        public void Append(string s) {
            Append(s, SpanStyles.None, BlockStyles.None);
        }

        /// <summary>
        /// The text goes in first, then the styles at point grow by s.Length to stay aligned.
        /// </summary>
        public void Insert(InsertionPoint point, string s) {
            builder.Insert(point.EditIndex, s);
            ExpandStyles(point, s.Length);
        }

        /// <summary>
        /// StringBuilder.Remove throws for ranges outside the text, so bad input fails before any
        /// style is touched.
        /// </summary>
        public void Delete(Range range) {
            builder.Remove(range.Begin, range.Length);
            ContractStyles(range);
        }

        /// <summary>
        /// The method replaces the text in the range with the text argument
        /// WITHOUT shifting or changing the style ranges.
        /// </summary>
        /// <param name="range">the replacement range</param>
        /// <param name="text">the string that replaces the internal text at range</param>
        public void ReplaceTextKeepStyles(Range range, string text) {
            // If text.Length differs from range.Length, the characters after the range move but
            // the style ranges do not.
            builder.Remove(range.Begin, range.Length);
            builder.Insert(range.Begin, text);
        }

        // IContent

        public override int Length { get { return builder.Length; } }

        public override string Text { get { return builder.ToString(); } }

        public override void AppendTextTo(StringBuilder stringBuilder) {
            stringBuilder.Append(builder);
        }

        /// <summary>
        /// Empty ranges return early; otherwise StringBuilder.ToString(start, length) throws for
        /// out-of-range input.
        /// </summary>
        public override string Substring(Range range) {
            if (range.Length == 0)
                return string.Empty;
            return builder.ToString(range.Begin, range.Length);
        }

        public override char CharAt(int index) {
            return builder[index];
        }
    }
}
