/*
 * Ways to draw a custom motion path, saved as free, scrib or curve.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum CustomMotionPathType
{
    [XmlEnum("free")] 
    Freeform,

    [XmlEnum("scrib")] 
    Scribble,

    [XmlEnum("curve")] 
    Curve
}
