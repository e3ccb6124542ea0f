using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    /// <summary>
    /// normal is the first member and so the default; vector and vectordata are separate names.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eImageDataType
    {
        [XmlEnum("normal")]
        normal, 
        [XmlEnum("animatedgif")]
        animatedgif,
        [XmlEnum("vector")]
        vector,
        [XmlEnum("vectordata")]
        vectordata,
        [XmlEnum("panorama")]
        panorama,
        /// <summary>The image is loaded from its URL.</summary>
        [XmlEnum("url")]
        url_
    }
}
