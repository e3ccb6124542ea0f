using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// How text should flow in a text block.
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Shape class
    /// </remarks>
    public enum FloatDirection
    {
        /// <summary>
        /// Ascend
        /// </summary>
        [XmlEnum("asc")]
        Ascend = 19,

        /// <summary>
        /// Descend
        /// </summary>
        [XmlEnum("des")]
        Descend = 20
    }
}
