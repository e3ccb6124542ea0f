/*
 * Left and Right are 1 and 2, so the zero default names no member.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum EmphasisDirection
{
    [XmlEnum("left")]
    Left = 1,
    
    [XmlEnum("right")] 
    Right = 2,
}
