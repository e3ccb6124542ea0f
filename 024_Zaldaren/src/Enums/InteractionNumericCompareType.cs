using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Condition types
    /// </summary>
    [LocalizableDescription("ElbeLia.Shapes.Interactions.InteractionNumericCompareTypeInfo, ElbeLia.Story")]
    public enum InteractionNumericCompareType
    {
        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        none,

        /// <summary>
        /// Is equal to
        /// </summary>
        [XmlEnum("eq")]
        EqualTo,

        /// <summary>
        /// Between
        /// </summary>
        [XmlEnum("btwn")]
        Between,

        /// <summary>
        /// Is greater than
        /// </summary>
        [XmlEnum("gt")]
        GreaterThan,

        /// <summary>
        /// Is greater than or equal to
        /// </summary>
        [XmlEnum("gte")]
        GreaterThanOrEqualTo,

        /// <summary>
        /// Is less than
        /// </summary>
        [XmlEnum("lt")]
        LessThan,

        /// <summary>
        /// Is less than or equal to
        /// </summary>
        [XmlEnum("lte")]
        LessThanOrEqualTo,

        /// <summary>
        /// Is not equal to
        /// </summary>
        [XmlEnum("notEq")]
        NotEqualTo,

        /// <summary>
        /// Not between
        /// </summary>
        [XmlEnum("notBtwm")]
        NotBetween,
    }
}
