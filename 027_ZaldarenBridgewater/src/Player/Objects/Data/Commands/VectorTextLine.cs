using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// One line of a glyph run: how many characters it holds and where it starts.
    /// </summary>
    public class VectorTextLine : bwInfiniteLifetimeMarshalByRefObject
    {
        [XmlAttribute("cc")]
        public int CharCount { get; set; }

        [XmlAttribute("x")]
        public float X { get; set; }

        [XmlAttribute("y")]
        public float Y { get; set; }
    }
}
