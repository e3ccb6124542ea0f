/*
 * Dial looks saved as def or style1 to style3; Default is 0.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum DialStyle
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("style1")] 
    Style1,

    [XmlEnum("style2")] 
    Style2,

    [XmlEnum("style3")] 
    Style3
}
