/*
 * Holds a math expression's settings for XML and JSON: the long description, markup, markup
 * language and default color are XML attributes, and the long description's language text
 * reference is a nested element that also carries an explicit JSON name.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using System;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Zaldaren.Bridgewater.Serialization.Json;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects {
    /// <summary>
    /// Represents a math expression.
    /// </summary>
    [Serializable()]
    public sealed class bwMathExpression {
        internal const string XML_NODE_NAME = "mathExpression";
        [XmlAttribute("longDescription")]
        public string LongDescription { get; set; }

        /// <summary>
        /// This is a child element rather than an attribute because its value is an object, not a
        /// string.
        /// </summary>
        [XmlElement("longDescriptionL10nRef")]
        [JsonProperty(PropertyName = "longDescriptionL10nRef")]
        public bwLanguageTextReference LongDescriptionReference { get; set; }

        [XmlAttribute("markup")]
        public string Markup { get; set; }

        [XmlAttribute("markupLanguage")]
        public string MarkupLanguage { get; set; }

        [XmlAttribute("defaultColor")]
        public string DefaultColor { get; set; }
    }
}
