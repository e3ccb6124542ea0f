/*
 * Chooses between auto and onclick loading, serialized as those words.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Mobile
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eLoadType
    {
        /// <summary>
        /// auto is 0, the default.
        /// </summary>
        [XmlEnum("auto")]
        auto,
        [XmlEnum("onclick")]
        onclick
    }
}
