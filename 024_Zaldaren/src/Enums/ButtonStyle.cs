/*
 * Button looks with their XML codes; every member except Default has an explicit number from 1 to
 * 13.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum ButtonStyle
{
    [XmlEnum("def")] 
    Default,

    /// <summary>
    /// Flat is listed second but is 7, so declaration order is not numeric order, and a new member
    /// given a number already used becomes an alias of that member.
    /// </summary>
    [XmlEnum("flat")] 
    Flat = 7,

    [XmlEnum("style1")] 
    Style1 = 1,

    [XmlEnum("style2")] 
    Style2 = 2,
        
    [XmlEnum("style3")] 
    Style3 = 3,
        
    [XmlEnum("pillFlat")] 
    PillFlat = 8,
        
    [XmlEnum("pill1")] 
    PillStyle1 = 4,
        
    [XmlEnum("pill2")] 
    PillStyle2 = 5,
        
    [XmlEnum("pill3")]
    PillStyle3 = 6,

    [XmlEnum("rectFlat")]
    RectFlat = 9,

    [XmlEnum("rect1")]
    RectStyle1 = 10,

    [XmlEnum("rect2")]
    RectStyle2 = 11,

    [XmlEnum("rect3")]
    RectStyle3 = 12,
        
    [XmlEnum("modFlat")]
    ModernFlat = 13
}
