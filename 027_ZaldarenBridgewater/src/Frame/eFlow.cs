/*
 * Navigation flow settings written as "free", "restricted" or "locked"; free is 0, so an unset
 * field reads as free.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Frame
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eFlow
    {
        [System.Xml.Serialization.XmlEnum("free")]
        free,

        [System.Xml.Serialization.XmlEnum("restricted")]
        restricted,

        [System.Xml.Serialization.XmlEnum("locked")]
        locked
    }
}
