/*
 * Line join styles Default 0, Round 1, Bevel 2 and Miter 3, stored in XML as def, rnd, bvl and
 * mtr.
 */
using System.Xml.Serialization;

using Zaldaren.Enums;
using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription(typeof(JoinTypeInfo))]
    public enum JoinType
    {
        [XmlEnum("def")]
        Default = 0,
        [XmlEnum("rnd")]
        Round = 1,
        [XmlEnum("bvl")]
        Bevel = 2,
        [XmlEnum("mtr")]
        Miter = 3
    }
}
