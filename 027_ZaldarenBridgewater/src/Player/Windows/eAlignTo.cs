/*
 * Lists content and player as alignment targets, each under its own name; content, at 0, is the
 * default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Windows
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAlignTo
    {
        [XmlEnum("content")]
        content,
        [XmlEnum("player")]
        player
    }
}
