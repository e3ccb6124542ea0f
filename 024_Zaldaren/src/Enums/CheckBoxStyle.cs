/*
 * Check box looks saved as def or style1 to style4; Default is the zero value.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum CheckBoxStyle
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("style1")] 
    Style1,

    [XmlEnum("style2")]
    Style2,
        
    [XmlEnum("style3")]
    Style3,

    [XmlEnum("style4")]
    Style4
}
