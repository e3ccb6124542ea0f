using System;
using System.Collections.Generic;
using System.Drawing;
using Zaldaren.Model.Text;

namespace Zaldaren.Text
{
    /// <summary>
    /// A link over a range of a text document: its id is the range's link id, and setting its text
    /// replaces the linked text.
    /// </summary>
    public sealed class Hyperlink : IHyperlink
    {
        private readonly ITextRange range;

        public Hyperlink(ITextRange range)
        {
            this.range = range;
        }

        public Guid Id
        {
            get => range.LinkId ?? Guid.Empty;
            set => range.LinkId = value;
        }

        public int Start => range.Start;

        public int Length => range.Length;

        public string Text
        {
            get => range.Text;
            set => range.Text = value;
        }

        public IEnumerable<Rectangle> Bounds => range.Bounds;
    }
}
