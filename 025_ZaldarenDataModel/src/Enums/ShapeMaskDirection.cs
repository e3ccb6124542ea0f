using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing mask directions.
    /// </summary>
    public enum ShapeMaskDirection
    {
        /// <summary>
        /// In direction.
        /// </summary>
        [XmlEnum("in")]
        In = 19,

        /// <summary>
        /// Out direction.
        /// </summary>
        [XmlEnum("out")]
        Out = 20
    }
}
