/*
 * Lists vanishing point references with explicit values that are not consecutive, so 0 names no
 * member.
 */
using System.Xml.Serialization;



namespace Zaldaren.DataModel.Enums
{
    public enum VanishingPoint
    {
        [XmlEnum("shp")]
        Shape = 0x13,
        [XmlEnum("sld")]
        Slide = 30
    }
}
