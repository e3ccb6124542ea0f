using System.Xml.Serialization;

namespace Zaldaren.Enums
{
    /// <summary>
    /// Underlying enum values obtained from the Frame class
    /// </summary>
    public enum MouseEffect
    {
        /// <summary>
        /// None
        /// </summary>
        [XmlEnum("none")]
        None = 0,

        /// <summary>
        /// Effect 1
        /// </summary>
        [XmlEnum("effect1")]
        Effect1 = 1,

        /// <summary>
        /// Effect 2
        /// </summary>
        [XmlEnum("effect2")]
        Effect2 = 2,

        /// <summary>
        /// Effect 3
        /// </summary>
        [XmlEnum("effect3")]
        Effect3 = 3,

        /// <summary>
        /// Effect 4
        /// </summary>
        [XmlEnum("effect4")]
        Effect4 = 4
    }
}
