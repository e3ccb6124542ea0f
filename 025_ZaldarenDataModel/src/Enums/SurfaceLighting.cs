/*
 * Lists the lighting presets a surface can use. XmlSerializer reads and writes each member as its
 * XmlEnum token, not its C# name or number, so renaming a member leaves XML unchanged, but
 * changing a token stops existing XML from reading back.
 */
using System.Xml.Serialization;


namespace Zaldaren.DataModel.Enums
{
    public enum SurfaceLighting
    {
        /// <summary>
        /// Custom is 0, so an uninitialized field holds Custom.
        /// </summary>
        [XmlEnum("custom")]
        Custom, 
        [XmlEnum("none")]
        None, 
        [XmlEnum("point3")]
        ThreePoint, 
        [XmlEnum("bal")]
        Balance,
        [XmlEnum("soft")]
        Soft, 
        [XmlEnum("marsh")]
        Harsh, 
        [XmlEnum("flood")]
        Flood, 
        [XmlEnum("contrast")]
        Contrasting,
        [XmlEnum("morning")]
        Morning, 
        [XmlEnum("sunrise")]
        Sunrise, 
        [XmlEnum("sunset")]
        Sunset,
        [XmlEnum("chilly")]
        Chilly, 
        [XmlEnum("freeze")]
        Freezing, 
        [XmlEnum("flat")]
        Flat, 
        [XmlEnum("point2")]
        TwoPoint,
        [XmlEnum("glow")]
        Glow, 
        [XmlEnum("bright")]
        BrightRoom
    }

}
