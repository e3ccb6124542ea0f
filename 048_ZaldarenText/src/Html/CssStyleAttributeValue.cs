/*
 * Immutable key/value pair for one CSS declaration, stored exactly as given; only the IsFontFamily
 * check ignores case.
 */
using System;

namespace Zaldaren.Text.Html {
    public sealed class CssStyleAttributeValue {
        public string AttributeKey { get; }

        public string AttributeValue { get; }

        public bool IsFontFamily => AttributeKey.Equals("font-family", StringComparison.OrdinalIgnoreCase);

        public CssStyleAttributeValue(string attributeKey, string attributeValue) {
            AttributeKey = attributeKey;
            AttributeValue = attributeValue;
        }
    }
}
