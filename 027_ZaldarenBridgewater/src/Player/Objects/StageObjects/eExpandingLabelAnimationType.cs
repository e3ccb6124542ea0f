/*
 * Expanding label animations appear, fade and full; appear, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Bridgewater.Player.Animations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eExpandingLabelAnimationType
    {
        [XmlEnum(Name = "appear")]
        appear,
        [XmlEnum(Name = "fade")]
        fade,
        /// <summary>
        /// full is 2; fade is 1 here, as it is in eAnnotationAnimationType.
        /// </summary>
        [XmlEnum(Name = "full")]
        full
    }
}
