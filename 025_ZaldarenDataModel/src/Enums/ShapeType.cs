using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing shapes.
    /// </summary>
    public enum ShapeType
    {
        /// <summary>
        /// Circle shape.
        /// </summary>
        [XmlEnum("cir")]
        Circle,

        /// <summary>
        /// Diamond shape.
        /// </summary>
        [XmlEnum("dia")]
        Diamond,

        /// <summary>
        /// Plus shape.
        /// </summary>
        [XmlEnum("plus")]
        Plus,

        /// <summary>
        /// In shape.
        /// </summary>
        [XmlEnum("in")]
        In,

        /// <summary>
        /// Out shape.
        /// </summary>
        [XmlEnum("out")]
        Out
    }
}
