/*
 * Maps the HTML list tags ul and ol to block-style adjusters. Each adjuster derives a paragraph
 * style from the parent style and sets a bullet or Arabic-numbered list style. The dictionary is
 * exposed only through a read-only wrapper.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Zaldaren.Text;
using Zaldaren.Text.TextConversion.HtmlToDocumentState;
using HtmlAgilityPack;
using static Zaldaren.Text.TextConversion.HtmlToDocumentState.BlockStyleExtractor;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.Model.Text.Translation.HtmlToDocumentState
{
    public static class StyleAdjusters
    {
        /// <summary>
        /// Defines a dictionary of custom styles to use when extracting a paragraph style from HTML.
        /// </summary>
        private static readonly IDictionary<string, StyleAdjuster> InternalAdjusters = new Dictionary<string, StyleAdjuster>()
        {
            { "ul",
            new StyleAdjuster((htmlNode, parentStyle, managedWidth) =>
            {
                // Both entries build the style the same way and differ only in the list style set
                // next.
                var output = new Zaldaren.Text.BlockStyle(parentStyle, (Zaldaren.Model.ITextStyleRef)null, 1);
                output.ListStyle = ListStyles.Bullet;
                return output;
            }) }
            ,
            { "ol",
            new StyleAdjuster((htmlNode, parentStyle, managedWidth) =>
            {
                var output = new Zaldaren.Text.BlockStyle(parentStyle, (Zaldaren.Model.ITextStyleRef)null, 1);
                output.ListStyle = ListStyles.NumberedAsArabic;
                return output;
            } ) }
        };

        /// <summary>
        /// Lookups use the default case-sensitive string comparer, so only lowercase tag names
        /// match.
        /// </summary>
        public static IDictionary<string, StyleAdjuster> MediaMarkerStyleAdjusters = new ReadOnlyDictionary<string, StyleAdjuster>(InternalAdjusters);
    }
}
