using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the direction of random bars animation.
    /// </summary>
    public enum RandomBarsDirection
    {
        /// <summary>
        /// Random bars animation from left/right.
        /// </summary>
        [XmlEnum("horz")]
        Horizontal = 16,

        /// <summary>
        /// Random bars animation from top/bottom.
        /// </summary>
        [XmlEnum("vert")]
        Vertical = 17
    }
}
