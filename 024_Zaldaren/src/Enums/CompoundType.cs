/*
 * Line compound styles. Every member except Custom carries a CompoundType attribute with a display
 * name and a rising list of fractions from 0 to 1: none for Simple, four for Double, six for
 * Triple.
 */
using System.Xml.Serialization;

namespace Zaldaren.Enums;

public enum CompoundType
{
    [XmlEnum("cstm")]
    Custom,

    [XmlEnum("sng")]
    [CompoundType("Simple")]
    Simple,

    [XmlEnum("dbl")]
    [CompoundType("Double", 0f, 0.33333334f, 0.6666667f, 1f)]
    Double,

    [XmlEnum("thickThin")]
    [CompoundType("Thick Thin", 0f, 0.6f, 0.8f, 1f)]
    ThickThin,

    /// <summary>
    /// ThinThick mirrors ThickThin, since 1 - 0.8 = 0.2 and 1 - 0.6 = 0.4.
    /// </summary>
    [XmlEnum("thinThick")]
    [CompoundType("Thin Thick", 0f, 0.2f, 0.4f, 1f)]
    ThinThick,
        
    [XmlEnum("tri")]
    [CompoundType("Triple", 0f, 0.16666667f, 0.33333334f, 0.6666667f, 0.8333333f, 1f)]
    Triple
}
