using System.Xml.Serialization;

namespace Zaldaren.Enums;

/// <summary>
/// Default is 0 and the numbered styles follow in declaration order.
/// </summary>
public enum DialStyle
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("style1")] 
    Style1,

    [XmlEnum("style2")] 
    Style2,

    [XmlEnum("style3")] 
    Style3,

    // Other names the callers give the styles, after the new-dial commands of styles 1 to 3.
    [XmlEnum("style1")]
    SpinnerClockwise = Style1,

    [XmlEnum("style2")]
    PointerCounterClockwise = Style2,

    [XmlEnum("style3")]
    SpinnerCounterClockwise = Style3
}
