using System;
using Zaldaren.Model.Text;

namespace Zaldaren.Windows.Forms.Spelling
{
    /// <summary>
    /// A hyperlink of a rich text box: the id stored in the linked characters' format and the run
    /// of text they cover.
    /// </summary>
    public class HyperlinkFormat : IHyperlink
    {
        public HyperlinkFormat(Guid id, int start, int length, string text)
        {
            Id = id;
            Start = start;
            Length = length;
            Text = text;
        }

        public Guid Id { get; }

        public int Start { get; }

        public int Length { get; }

        public string Text { get; set; }
    }
}
