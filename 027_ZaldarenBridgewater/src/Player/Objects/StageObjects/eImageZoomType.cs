using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Zoom window kinds; none is the last member, not the default.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eImageZoomType
    {
        [XmlEnum(Name = "htmlwindow")]
        htmlwindow,
        [XmlEnum(Name = "flashwindow")]
        flashwindow,
        [XmlEnum(Name = "none")]
        none
    }
}
