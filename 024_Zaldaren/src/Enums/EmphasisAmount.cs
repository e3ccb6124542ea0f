/*
 * Emphasis strength from Low to High, plus Restore; Low is 0.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum EmphasisAmount
{
    [XmlEnum("low")]
    Low,
    [XmlEnum("medium")]
    Medium,
    [XmlEnum("high")]
    High,
    [XmlEnum("restore")]
    Restore
}
