/*
 * Fill kinds written as their lowercase attribute names in XML and JSON; linear is 0 and so the
 * default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Common.Drawing
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eFillType
    {
        [System.Xml.Serialization.XmlEnum("linear")] linear,
        [System.Xml.Serialization.XmlEnum("radial")] radial
    }
}
