/*
 * Holds the text that was in place before AI generation, and converts it to and from an XML
 * element with an originalText attribute. A missing attribute leaves OriginalText null. ToXElement
 * with a null OriginalText writes no attribute, so null round-trips as null.
 */
using System.Xml.Linq;
using Zaldaren.Runtime.Serialization;
using System;

namespace Zaldaren.Design.Ai.AltText
{
    [Serializable]
    public sealed record AiAltTextGenerationData : IAiGenerationData
    {
        public const string DefaultSerializationString = "altTextGenerationData";

        private const string OriginalTextAttribute = "originalText";

        public string OriginalText { get; init; }

        public AiAltTextGenerationData(string originalText)
        {
            OriginalText = originalText;
        }

        public AiAltTextGenerationData(XElement element)
        {
            if (element.HasAttribute(OriginalTextAttribute))
            {
                OriginalText = element.Attribute(OriginalTextAttribute)?.Value;
            }
        }

        /// <summary>
        /// Delegates to the record copy constructor, so copyOptions has no effect on the copy.
        /// </summary>
        public AiAltTextGenerationData(AiAltTextGenerationData other, CopyOptions copyOptions)
            : this(other)
        {
        }

        public XElement ToXElement(XName name)
        {
            var element = new XElement(name);

            // A null value adds no attribute, which is how the XElement constructor reads it back
            // as null.
            element.SetAttributeValue(OriginalTextAttribute, OriginalText);

            return element;
        }
    }
}
