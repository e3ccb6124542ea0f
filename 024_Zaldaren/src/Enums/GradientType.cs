using System.Xml.Serialization;
using Zaldaren.Attributes;

namespace Zaldaren.Enums
{
    /// <summary>
    /// The direction and style of gradient that is applied.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Shape class
    /// </remarks>
    [LocalizableDescription(typeof(GradientTypeInfo))]
    public enum GradientType
    {
        /// <summary>
        /// Default
        /// </summary>
        [XmlEnum("def")]
        Default = 0,

        /// <summary>
        /// Linear
        /// </summary>
        [XmlEnum("lin")]
        Linear = 1,

        /// <summary>
        /// Radial
        /// </summary>
        [XmlEnum("rad")]
        Radial = 2,

        /// <summary>
        /// Rectangular
        /// </summary>
        [XmlEnum("rect")]
        Rectangular = 3,

        /// <summary>
        /// Path
        /// </summary>
        [XmlEnum("path")]
        Path = 4
    }
}
