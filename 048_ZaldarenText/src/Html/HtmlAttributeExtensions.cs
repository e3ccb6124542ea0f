/*
 * Lazily turns a node's style attribute into CssStyleAttributeValue pairs; nothing runs until the
 * result is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using HtmlAgilityPack;

namespace Zaldaren.Text.Html {
    public static class HtmlAttributeExtensions {
        public static IEnumerable<CssStyleAttributeValue> GetStyleAttributeValues(this HtmlNode node) {
            if (!node.Attributes.Contains(HtmlAttributeNames.Style)) {
                yield break;
            }

            // Splitting on ';' and dropping blank items means "color:red;;" yields one
            // declaration.
            var styleAttributeList = node.Attributes[HtmlAttributeNames.Style].Value.Split(';')
                .Select(s => s.Trim())
                .Where(s => !string.IsNullOrEmpty(s));

            foreach (var itemString in styleAttributeList) {
                var nameValueParts = itemString.Split(':');

                // Items with no colon or with extra colons, such as "a:b:c", are skipped silently.
                if (nameValueParts.Length == 2) {
                    yield return new CssStyleAttributeValue(nameValueParts[0].Trim(), nameValueParts[1].Trim());
                }
            }
        }
    }
}
