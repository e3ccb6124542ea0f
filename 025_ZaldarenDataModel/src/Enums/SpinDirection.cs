using System.Xml.Serialization;

namespace Zaldaren.DataModel.Enums
{
    /// <summary>
    /// Enum representing the direction of the spin.
    /// </summary>
    public enum SpinDirection
    {
        /// <summary>
        /// Clockwise direction.
        /// </summary>
        [XmlEnum("clock")]
        Clockwise = 21,

        /// <summary>
        /// Counter clockwise direction.
        /// </summary>
        [XmlEnum("counter")]
        CounterClockwise = 22
    }
}
