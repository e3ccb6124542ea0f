/*
 * A three-way flag in which True is 0, so a field that is never assigned reads True rather than
 * Indeterminate.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    public enum BoolState
    {
        [XmlEnum("true")]
        True = 0,
        [XmlEnum("false")]
        False = 1,
        [XmlEnum("none")]
        Indeterminate = 2
    }
}
