using Zaldaren.Bridgewater.Serialization.Json;
using System;
using System.Drawing;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     DrawLine
    /// </summary>
    public class DrawLine : VectorCommand,
        IConvertibleToJsonCommand,
        IJsonCreateShapeCommand
    {
        /// <summary>
        /// The two endpoints follow this code in x1, y1, x2, y2 order.
        /// </summary>
        private const string CommandId = "d";

        /// <summary>
        ///     Gets or sets the x1.
        /// </summary>
        /// <value>
        ///     The x1.
        /// </value>
        [XmlAttribute("x1")]
        public float X1
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the y1.
        /// </summary>
        /// <value>
        ///     The y1.
        /// </value>
        [XmlAttribute("y1")]
        public float Y1
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the x2.
        /// </summary>
        /// <value>
        ///     The x2.
        /// </value>
        [XmlAttribute("x2")]
        public float X2
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the y2.
        /// </summary>
        /// <value>
        ///     The y2.
        /// </value>
        [XmlAttribute("y2")]
        public float Y2
        {
            get;
            set;
        }

        /// <summary>
        ///     Returns the region covered by this <see cref="DrawLine"/>.
        /// </summary>
        /// <returns></returns>
        public RectangleF GetBounds()
            => RectangleF.FromLTRB(this.X1, this.Y1, this.X2, this.Y2);

        /// <summary>
        ///     Writes the command to a compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Each coordinate is written with two digits through FBase10toN, and the order must
            // match the player's reader.
            return CommandId
                + FBase10toN(this.X1, 2)
                + FBase10toN(this.Y1, 2)
                + FBase10toN(this.X2, 2)
                + FBase10toN(this.Y2, 2);
        }

        /// <inheritdoc />
        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(
            Func<Type, object?>
            additionalPropRetrievalFunc) => new
            DrawLineJsonCommand(
                this,
                additionalPropRetrievalFunc);
    }
}
