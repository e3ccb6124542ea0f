/*
 * Ways a custom motion path is drawn: freeform, scribble or curve. Freeform is the default.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums 
{
    public enum CustomMotionPathType{

        [XmlEnum("free")]
        Freeform = 0,

        [XmlEnum("scrib")]
        Scribble = 1,

        [XmlEnum("curve")]
        Curve = 2,
    }
}
