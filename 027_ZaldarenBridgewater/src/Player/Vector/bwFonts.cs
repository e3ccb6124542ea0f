using System.Collections.Generic;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Vector
{
    /// <summary>
    /// The fonts published with the content (fonts.xml): the vector fonts and the url of the
    /// Flash font factory.
    /// </summary>
    [XmlRoot(XML_NODE_NAME)]
    public sealed class bwFonts : bwInfiniteLifetimeMarshalByRefObject
    {
        public const string XML_NODE_NAME = "fonts";

        [XmlAttribute("fontfactory")]
        [JsonProperty(PropertyName = "fontfactory")]
        public string FontFactoryUrl { get; set; }

        [XmlElement(typeof(bwVectorFont), ElementName = bwVectorFont.XML_NODE_NAME)]
        [JsonProperty(PropertyName = "fonts")]
        public List<bwVectorFont> Fonts { get; set; }

        public void AddFont(bwVectorFont font)
        {
            if (Fonts == null)
            {
                Fonts = new List<bwVectorFont>();
            }

            Fonts.Add(font);
        }
    }
}
