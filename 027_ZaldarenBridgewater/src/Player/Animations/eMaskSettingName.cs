/*
 * Mask setting names written by their XmlEnum strings; direction is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Animations
{
    /// <summary>
    /// Enumeration of constants for maskSettingName.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eMaskSettingName
    {
        [System.Xml.Serialization.XmlEnum("direction")]
        direction,

        [System.Xml.Serialization.XmlEnum("spokes")]
        spokes,
        /// <summary>
        /// Written in camel case as "diamondAngle"; member names here don't affect the serialised
        /// text.
        /// </summary>
        [XmlEnum("diamondAngle")]
        DiamondAngle,
        [XmlEnum("squares")]
        Squares,
        [XmlEnum("type")]
        Type,
        /// <summary>
        /// Also camel case, as "maskLogoTextEffectValue".
        /// </summary>
        [XmlEnum("maskLogoTextEffectValue")]
        MaskLogoTextEffectValue
    }


}
