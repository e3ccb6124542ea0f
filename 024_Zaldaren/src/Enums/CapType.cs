/*
 * Line end cap styles with XML codes and display text tied to CapTypeInfo; Default is 0.
 */
using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums;

[LocalizableDescription(typeof(CapTypeInfo))]

public enum CapType
{
    [XmlEnum("def")] 
    Default,

    [XmlEnum("sq")] 
    Square,

    [XmlEnum("rnd")] 
    Round,
        
    [XmlEnum("flat")] 
    Flat
}
