using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// right is set to 0, the same value as top, so these two members cannot be told apart by
    /// value.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eObjectAlign 
    {
        [XmlEnum("top")]
        [Description("Top")]
        top,
        [XmlEnum("bottom")]
        [Description("Bottom")]
        bottom,
        [XmlEnum("left")]
        [Description("Left")]
        left,
        /// <summary>
        /// Explicit 0 gives right the same value as top.
        /// </summary>
        [XmlEnum("right")]
        [Description("Right")]
        right = 0
    }
}
