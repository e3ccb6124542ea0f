/*
 * Web object kinds; normal is 0 and the default.
 */
using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eWebObjectType
    {
        [XmlEnum(Name = "normal")]
        normal,
        /// <summary>
        /// The engage members are written as "EN09" and "EN13", in capitals, not under their member
        /// names.
        /// </summary>
        [XmlEnum(Name = "EN09")]
        engage09,
        [XmlEnum(Name = "EN13")]
        engage13
    }
}
