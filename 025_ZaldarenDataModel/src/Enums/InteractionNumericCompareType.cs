/*
 * Numeric comparison kinds for interactions, with explicit values and XML codes.
 */
using System.Xml.Serialization;

using Zaldaren.Attributes;

namespace Zaldaren.DataModel.Enums
{
    [LocalizableDescription("ElbeLia.Shapes.Interactions.InteractionNumericCompareTypeInfo, ElbeLia.Story")]
    public enum InteractionNumericCompareType
    {
        /// <summary>
        /// none at 0 is the unset value; the comparisons run from EqualTo at 1 to NotBetween at 8.
        /// </summary>
        [XmlEnum("none")]
        none = 0,
        [XmlEnum("eq")]
        EqualTo = 1,
        [XmlEnum("btwn")]
        Between = 2,
        [XmlEnum("gt")]
        GreaterThan = 3,
        [XmlEnum("gte")]
        GreaterThanOrEqualTo = 4,
        [XmlEnum("lt")]
        LessThan = 5,
        [XmlEnum("lte")]
        LessThanOrEqualTo = 6,
        /// <summary>
        /// NotEqualTo and NotBetween, at 7 and 8, are the negated forms of EqualTo and Between.
        /// </summary>
        [XmlEnum("notEq")]
        NotEqualTo = 7,
        [XmlEnum("notBtwm")]
        NotBetween = 8
    }
}
