/*
 * Drag-and-drop styles; word, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eDragDropStyle
    {
        /// <summary>
        /// Written as "wordbank", so renaming word leaves the XML unchanged.
        /// </summary>
        [XmlEnum(Name = "wordbank")]
        word,
        [XmlEnum(Name = "matching")]
        matching
    }
}
