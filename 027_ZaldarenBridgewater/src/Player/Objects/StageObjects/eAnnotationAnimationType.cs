/*
 * Annotation animations, written as lowercase names; none, at 0, is the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Zaldaren.Bridgewater.Player.Animations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eAnnotationAnimationType
    {
        [XmlEnum(Name = "none")]
        none,
        [XmlEnum(Name = "fade")]
        fade,
        [XmlEnum(Name = "bounce")]
        bounce,
        [XmlEnum(Name = "draw")]
        draw,
        [XmlEnum(Name = "stretch")]
        stretch,
        /// <summary>
        /// appear is 5 here but 0 in eExpandingLabelAnimationType, so convert between the two by
        /// name.
        /// </summary>
        [XmlEnum(Name = "appear")]
        appear
    }
}
