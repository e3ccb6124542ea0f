using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// The direction and style of gradient that is applied.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Shape class
    /// </remarks>
    public enum GradientStyle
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
        /// Reflected
        /// </summary>
        [XmlEnum("ref")]
        Reflected = 2,
    }
}
