/*
 * One piece of caption text and the distinct formatting tags applied to it. Tags are added one at
 * a time and exposed only as a sequence.
 */
namespace Zaldaren.ClosedCaptions
{
    using System.Collections.Generic;

    public sealed class ClosedCaptionFormattedTextRun
    {
        public string Text { get; }

        public IEnumerable<ClosedCaptionTextFormattingTag> FormattingTags => this.formattingTags;

        public ClosedCaptionFormattedTextRun() : this(string.Empty) { }

        private readonly List<ClosedCaptionTextFormattingTag> formattingTags = new List<ClosedCaptionTextFormattingTag>();

        public ClosedCaptionFormattedTextRun(string text)
        {
            this.Text = text;
        }

        public void SetFormattingTag(ClosedCaptionTextFormattingTag tag)
        {
            // Tags whose names match ignoring case are stored once, so adding Bold twice leaves
            // one entry.
            if (!this.formattingTags.Exists(formattingTag => formattingTag.HtmlTagName.Equals(tag.HtmlTagName, System.StringComparison.OrdinalIgnoreCase)))
            {
                this.formattingTags.Add(tag);
            }
        }
    }
}
