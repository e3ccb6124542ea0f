using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing different types of spin amounts.
    /// </summary>
    public enum SpinAmount
    {
        /// <summary>
        /// Spin a quarter.
        /// </summary>
        [XmlEnum("qua")]
        Quarter = 90,

        /// <summary>
        /// Spin half.
        /// </summary>
        [XmlEnum("half")]
        Half = 180,

        /// <summary>
        /// Spin full.
        /// </summary>
        [XmlEnum("full")]
        Full = 360,

        /// <summary>
        /// Spin twice.
        /// </summary>
        [XmlEnum("two")]
        Twice = 720
    }
}
