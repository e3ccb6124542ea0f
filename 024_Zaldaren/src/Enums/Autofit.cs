using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum Autofit
{
    /// <summary>
    /// Default is member 0 and is stored as "def", so it stays distinct from an explicit None.
    /// </summary>
    [XmlEnum("def")] 
    Default,

    [XmlEnum("none")] 
    None,

    [XmlEnum("shrink")]
    Shrink,
        
    [XmlEnum("resize")]
    Resize
}
