/*
 * Lists how dropped items are placed: tile, two stack kinds, snap and free, each written under its
 * member name; tile, at 0, is the default and free is 4.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eDropType
    {
        [XmlEnum(Name = "tile")]
        tile,
        [XmlEnum(Name = "stackrandom")]
        stackrandom,
        [XmlEnum(Name = "stackoffset")]
        stackoffset,
        [XmlEnum(Name = "snap")]
        snap,
        [XmlEnum(Name = "free")]
        free
    }
}
