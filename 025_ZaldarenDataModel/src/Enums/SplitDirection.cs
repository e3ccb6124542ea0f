using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the direction of the split.
    /// </summary>
    public enum SplitDirection
    {
        /// <summary>
        /// Split in horizontal direction.
        /// </summary>
        [XmlEnum("horzIn")]
        HorizontalIn = 23,

        /// <summary>
        /// Split out horizontal direction.
        /// </summary>
        [XmlEnum("horzOut")]
        HorizontalOut = 24,

        /// <summary>
        /// Split in vertical direction.
        /// </summary>
        [XmlEnum("vertIn")]
        VerticalIn = 25,

        /// <summary>
        /// Split out vertical direction.
        /// </summary>
        [XmlEnum("vertOut")]
        VerticalOut = 26
    }
}
