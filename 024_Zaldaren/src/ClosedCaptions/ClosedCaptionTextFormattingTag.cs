/*
 * A fixed set of three formatting tags, bold, italic and underline, each named by its HTML
 * element. The private constructor blocks other instances, and other code compares tags by name.
 */
namespace Zaldaren.ClosedCaptions
{
    public sealed class ClosedCaptionTextFormattingTag
    {
        private ClosedCaptionTextFormattingTag(string htmlTagName)
        {
            this.HtmlTagName = htmlTagName;
        }

        public string HtmlTagName { get; }
         
        public static readonly ClosedCaptionTextFormattingTag Bold = new ClosedCaptionTextFormattingTag("b");
        public static readonly ClosedCaptionTextFormattingTag Italic = new ClosedCaptionTextFormattingTag("i");
        public static readonly ClosedCaptionTextFormattingTag Underline = new ClosedCaptionTextFormattingTag("u");
    }
}
