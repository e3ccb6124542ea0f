/*
 * Defines two player window enums whose XmlEnum names set their XML text; defaultsize maps to
 * default, a C# keyword that can't be a plain member name, and both name a Newtonsoft converter.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Windows
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eWindowSize
    {
        [XmlEnum("fullscreen")]
        fullscreen,
        [XmlEnum("custom")]
        custom,
        [XmlEnum("default")]
        defaultsize
    }

    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eWndType
    {
        [XmlEnum("normal")]
        normal,
        [XmlEnum("slideframe")]
        slideframe
    }
}
