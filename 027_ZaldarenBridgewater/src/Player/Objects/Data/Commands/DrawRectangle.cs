/*
 * Stores a rectangle as a float position and size. XML gets these as attributes and ToString
 * writes them as a string, while JSON is opt-in and carries only RefId and the path data built
 * from the bounds.
 */
using System.Drawing;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Serialization.Json;
using Newtonsoft.Json;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    [JsonNodeType(NodeType = NodeType.Path)]
    public class DrawRectangle : VectorCommand, IJsonPathCommand, IJsonCreateShapeCommand
    {
        private const string CommandId = "c";

        [XmlAttribute("x")]
        public float X { get; set; }

        [XmlAttribute("y")]
        public float Y { get; set; }

        [XmlAttribute("w")]
        public float Width { get; set; }

        [XmlAttribute("h")]
        public float Height { get; set; }

        public RectangleF GetBounds()
        {
            return new RectangleF(X, Y, Width, Height);
        }

        [XmlIgnore]
        [JsonProperty("data-ref-id")]
        public string RefId { get; set; }

        [XmlIgnore]
        [JsonProperty("d")]
        public virtual string Path
        {
            get
            {
                // The bounds pass through ImagingHelper.NormalizeRectangle. A RectangleGeometry is
                // then turned into a PathGeometry, and its text form becomes "d".
                var r = ImagingHelper.NormalizeRectangle(GetBounds());
                var geometry = PathGeometry.CreateFromGeometry(new RectangleGeometry(new Rect(r.X, r.Y, r.Width, r.Height)));
                // The invariant culture keeps the decimal separator a period, whatever the
                // machine's locale.
                return geometry.ToString(CultureInfo.InvariantCulture);
            }
        }

        public override string ToString()
        {
            // Fixed order: id, X, Y, Width, Height, each at width 2.
            return CommandId + FBase10toN(X, 2) + FBase10toN(Y, 2) + FBase10toN(Width, 2) + FBase10toN(Height, 2);
        }
    }
}
