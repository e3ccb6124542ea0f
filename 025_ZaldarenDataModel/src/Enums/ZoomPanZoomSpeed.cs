/*
 * Lists zoom and pan speeds. Each member has an XML token and a separate display Description;
 * VerySlow is 0.
 */
using System.ComponentModel;
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum ZoomPanZoomSpeed
    {
        [XmlEnum("veryslow")]
        [Description("Very Slow")]
        VerySlow,
        [XmlEnum("slow")]
        [Description("Slow")]
        Slow,
        [XmlEnum("med")]
        [Description("Medium")]
        Medium,
        [XmlEnum("fast")]
        [Description("Fast")]
        Fast,
        [XmlEnum("veryfast")]
        [Description("Very Fast")]
        VeryFast,
        /// <summary>
        /// Instantaneous serializes as "none" and is described as "None", not by its member name.
        /// </summary>
        [XmlEnum("none")]
        [Description("None")]
        Instantaneous
    }

}
