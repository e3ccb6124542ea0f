/*
 * Encodes an ellipse that fills the DrawRectangle bounds X, Y, Width and Height. ToString writes
 * "b" and the four values, and Path gives path markup for JSON.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using System.Xml.Serialization;
using Newtonsoft.Json;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    /// DrawEllipse
    /// </summary>
    public class DrawEllipse : DrawRectangle
    {
        private const string CommandId = "b";

        /// <summary>
        /// The Rect spans from (X, Y) to (X+Width, Y+Height), so the EllipseGeometry fills it.
        /// Invariant culture keeps the decimal separator a period, giving 1.5 rather than 1,5.
        /// </summary>
        [JsonProperty("d")]
        [XmlIgnore]
        public override string Path =>
            PathGeometry.CreateFromGeometry(
                    new EllipseGeometry(new Rect(
                        new Point(this.X, this.Y),
                        new Point(this.X + this.Width, this.Y + this.Height))))
                .ToString(CultureInfo.InvariantCulture);

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            return CommandId
                + FBase10toN(this.X, 2)
                + FBase10toN(this.Y, 2)
                + FBase10toN(this.Width, 2)
                + FBase10toN(this.Height, 2);
        }
    }
}
