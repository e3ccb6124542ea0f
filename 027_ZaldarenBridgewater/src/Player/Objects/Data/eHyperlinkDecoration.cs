/*
 * Hyperlink decorations with explicit values 0 to 2 and no XmlEnum attributes, so XmlSerializer
 * writes the member names.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eHyperlinkDecoration
    {
        none = 0,
        underline = 1,
        highlight = 2
    }
}
