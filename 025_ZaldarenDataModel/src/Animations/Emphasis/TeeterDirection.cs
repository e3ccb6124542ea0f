/*
 * Numbering starts at 1, so Right is 2 and zero names no member.
 */
using System.Xml.Serialization;

namespace Zaldaren.DataModel.Animations.Emphasis
{
    public enum TeeterDirection
    {
        [XmlEnum("left")]
        Left = 1,
        [XmlEnum("right")]
        Right
    }
}
