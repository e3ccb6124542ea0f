using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// A hyperlink in a text box's text: its id, where it starts, how many characters it covers,
    /// and its text.
    /// </summary>
    public class HyperlinkFormat : IHyperlink
    {
        public HyperlinkFormat(Guid id, string text, int start, int length)
        {
            Id = id;
            Text = text;
            Start = start;
            Length = length;
        }

        public Guid Id { get; set; }

        public int Start { get; }

        public int Length { get; }

        public string Text { get; set; }

        /// <summary>
        /// A link known by its place in the text only is laid out nowhere.
        /// </summary>
        public IEnumerable<Rectangle> Bounds => Enumerable.Empty<Rectangle>();
    }
}
