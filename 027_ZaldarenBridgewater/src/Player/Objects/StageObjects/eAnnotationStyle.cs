/*
 * Annotation styles arrow, spotlight and rectangle, each under its own name.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAnnotationStyle
    {
        /// <summary>
        /// arrow is 0, so an unset style is arrow.
        /// </summary>
        [XmlEnum(Name = "arrow")]
        arrow,
        [XmlEnum(Name = "spotlight")]
        spotlight,
        [XmlEnum(Name = "rectangle")]
        rectangle
    }
}
