/*
 * Lists never, onstart and oncomplete, each written under its own name; never, at 0, is the
 * default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eSlideLayerHideOthersType
    {
        [XmlEnum(Name = "never")]
        never,
        [XmlEnum(Name = "onstart")]
        onstart,
        [XmlEnum(Name = "oncomplete")]
        oncomplete
    }
}
