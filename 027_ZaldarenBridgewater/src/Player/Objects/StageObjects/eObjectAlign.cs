using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.ComponentModel;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Each member has its own value, so the members can be told apart by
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
        /// Right takes the next value after left.
        /// </summary>
        [XmlEnum("right")]
        [Description("Right")]
        right
    }
}
