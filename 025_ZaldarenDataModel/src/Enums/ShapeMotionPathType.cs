using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing motion path shapes.
    /// </summary>
    public enum ShapeMotionPathType
    {
        /// <summary>
        /// Circle motion path shape.
        /// </summary>
        [XmlEnum("cir")]
        Circle = 0,

        /// <summary>
        /// Square motion path shape.
        /// </summary>
        [XmlEnum("sq")]
        Square = 1,

        /// <summary>
        /// Equal triangle motion path shape.
        /// </summary>
        [XmlEnum("triangle")]
        EqualTriangle = 2,

        /// <summary>
        /// Trapezoid motion path shape.
        /// </summary>
        [XmlEnum("trapezoid")]
        Trapezoid = 3
    }
}
