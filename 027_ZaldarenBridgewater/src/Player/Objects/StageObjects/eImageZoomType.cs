using Zaldaren.Bridgewater.Serialization.Json.Converters;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.StageObjects
{
    /// <summary>
    /// Zoom window kinds and image fits; none is not the default.
    /// </summary>
    [JsonConverter(typeof(XmlEnumAttributeJsonConverter))]
    public enum eImageZoomType
    {
        [XmlEnum(Name = "htmlwindow")]
        htmlwindow,
        [XmlEnum(Name = "flashwindow")]
        flashwindow,
        [XmlEnum(Name = "none")]
        none,
        /// <summary>The image opens enlarged in a zoom window over the slide.</summary>
        [XmlEnum(Name = "zoom")]
        Zoom,
        /// <summary>The image is scaled uniformly to fit, keeping its aspect ratio.</summary>
        [XmlEnum(Name = "uniform")]
        Uniform,
        /// <summary>The image is stretched to fill its bounds.</summary>
        [XmlEnum(Name = "stretch")]
        Stretch
    }
}
