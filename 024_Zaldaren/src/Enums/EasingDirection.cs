/*
 * Which end of a motion eases, saved as none, in, out or inOut.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum EasingDirection
{
    [XmlEnum("none")]
    None,
        
    [XmlEnum("in")]
    In,
        
    [XmlEnum("out")]
    Out,
        
    [XmlEnum("inOut")]
    InOut
}
