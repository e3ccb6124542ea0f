/*
 * Two fade styles: Smoothly is written to XML as "smooth" and ThroughBlack as "thruBlack".
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum FadeType
    {
        [XmlEnum("smooth")]
        Smoothly = 0,
        [XmlEnum("thruBlack")]
        ThroughBlack = 1
    }
}
