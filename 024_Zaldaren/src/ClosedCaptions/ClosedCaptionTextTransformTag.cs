/*
 * A tag whose element is replaced by generated text instead of being kept as formatting. Its only
 * instance is the speaker tag "v".
 */
namespace Zaldaren.ClosedCaptions
{
    using System.Linq;
    using HtmlAgilityPack;

    public sealed class ClosedCaptionTextTransformTag
    {
        private ClosedCaptionTextTransformTag(string htmlTagName)
        {
            this.HtmlTagName = htmlTagName;
        }

        public string HtmlTagName { get; }

        public string Transform(HtmlNode node)
        {
            if (node.Attributes.Count < 1)
            {
                return string.Empty;
            }

            // Words after the tag name parse as attributes, so <v Narrator> yields "Narrator: ".
            // OriginalName keeps their case, and an element without attributes yields an empty
            // string.
            return string.Join(" ", node.Attributes.Select(n => n.OriginalName)) + ": ";
        }

        public static readonly ClosedCaptionTextTransformTag Speaker = new ClosedCaptionTextTransformTag("v");
    }
}
