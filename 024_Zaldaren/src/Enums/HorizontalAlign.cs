using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Horizontal alignment
    /// </summary>
    /// <remarks>
    /// Underlying enum values obtained from the Frame class
    /// </remarks>
    public enum HorizontalAlign
    {
        /// <summary>
        /// Not Set
        /// </summary>
        [XmlEnum("not")]
        NotSet = -1,

        /// <summary>
        /// Left Align
        /// </summary>
        [XmlEnum("l")]
        Left = 0,

        /// <summary>
        /// Center Align
        /// </summary>
        [XmlEnum("c")]
        Center = 1,

        /// <summary>
        /// Right Align
        /// </summary>
        [XmlEnum("r")]
        Right = 2,

        /// <summary>
        /// Justify
        /// </summary>
        [XmlEnum("j")]
        Justify = 3
    }
}
