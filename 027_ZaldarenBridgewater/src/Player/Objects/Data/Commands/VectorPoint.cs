using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// A point of a polyline or polygon command.
    /// </summary>
    public class VectorPoint : bwInfiniteLifetimeMarshalByRefObject
    {
        [XmlAttribute("x")]
        public float X { get; set; }

        [XmlAttribute("y")]
        public float Y { get; set; }

        public System.Windows.Point ToPoint()
        {
            return new System.Windows.Point(X, Y);
        }
    }
}
