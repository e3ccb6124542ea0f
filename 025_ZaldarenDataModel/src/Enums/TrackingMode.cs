/*
 * Flags for what gets tracked. Each value is a distinct bit, so Slides | Results is 6, which
 * XmlSerializer writes as "slide result".
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    [System.Flags]
    public enum TrackingMode
    {
        [XmlEnum("none")]
        None = 0,
        [XmlEnum("def")]
        Default = 1,
        [XmlEnum("slide")]
        Slides = 2,
        [XmlEnum("result")]
        Results = 4,
        [XmlEnum("trigger")]
        Trigger = 8
    }
}
