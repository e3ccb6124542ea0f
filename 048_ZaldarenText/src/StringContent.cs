/*
 * Immutable content over a single string, with styles held by the base class. It can be built from
 * a plain string, copied from other content with its styles, or given one span style across the
 * whole text.
 */
using System;

namespace Zaldaren.Text {
    /// <summary>
    /// An immutable string content.
    /// </summary>
    [Serializable]
    public class StringContent : StringContentBase {
        private readonly string content;

        public StringContent(string content)
            : base(true) {
            this.content = content;
        }

        public StringContent(IContent that)
            : base(true) {
            content = that.Text;
            CopyStyles(that);
        }

        public StringContent(string content, ISpanStyle spanStyle)
            : base(true) {
            this.content = content;
            // The style range covers the full string, from 0 to its length.
            SetSpanStyle(new Range(0, content.Length), spanStyle);
        }

        // IContent

        public override int Length { get { return content.Length; } }

        public override string Text { get { return content; } }
    }
}
