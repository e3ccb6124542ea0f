using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the spoke count options.
    /// </summary>
    public enum SpokeCount
    {
        /// <summary>
        /// Single spoke.
        /// </summary>
        [XmlEnum("one")]
        One = 1,

        /// <summary>
        /// Two spokes.
        /// </summary>
        [XmlEnum("two")]
        Two = 2,

        /// <summary>
        /// Three spokes.
        /// </summary>
        [XmlEnum("three")]
        Three = 3,

        /// <summary>
        /// Four spokes.
        /// </summary>
        [XmlEnum("four")]
        Four = 4,

        /// <summary>
        /// Eight spokes.
        /// </summary>
        [XmlEnum("eight")]
        Eight = 8,
    }
}
