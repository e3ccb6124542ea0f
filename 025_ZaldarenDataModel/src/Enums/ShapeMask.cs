using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing mask shapes.
    /// </summary>
    public enum ShapeMask
    {
        /// <summary>
        /// Circle mask shape.
        /// </summary>
        [XmlEnum("circle")]
        Circle = 4,

        /// <summary>
        /// Box mask shape.
        /// </summary>
        [XmlEnum("box")]
        Box = 2,

        /// <summary>
        /// Diamond mask shape.
        /// </summary>
        [XmlEnum("diamond")]
        Diamond = 5,

        /// <summary>
        /// Plus mask shape.
        /// </summary>
        [XmlEnum("plus")]
        Plus = 8
    }
}
