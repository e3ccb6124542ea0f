using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Specifies the type of join to use.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Shape class
    /// </remarks>
    [LocalizableDescription(typeof(JoinTypeInfo))]
    public enum JoinType
    {

        /// <summary>
        /// Default
        /// </summary>
        [XmlEnum("def")]
        Default = 0,

        /// <summary>
        /// Round
        /// </summary>
        [XmlEnum("rnd")]
        Round = 1,

        /// <summary>
        /// Bevel
        /// </summary>
        [XmlEnum("bvl")]
        Bevel = 2,

        /// <summary>
        /// Miter
        /// </summary>
        [XmlEnum("mtr")]
        Miter = 3
    }
}
