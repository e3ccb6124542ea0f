using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     CreateReflection
    /// </summary>
    public class CreateReflection : VectorCommand,
        IConvertibleToJsonCommand
    {
        /// <summary>
        /// Every field is written as an integer, so the shape size is not part of the compact form,
        /// and the JSON form is built by CreateReflectionJsonCommand.
        /// </summary>
        private const string CommandId = "v";

        /// <summary>
        ///     Gets or sets the width of the shape.
        /// </summary>
        /// <value>
        ///     The width of the shape.
        /// </value>
        [XmlAttribute("shapeWidth")]
        public float ShapeWidth
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the height of the shape.
        /// </summary>
        /// <value>
        ///     The height of the shape.
        /// </value>
        [XmlAttribute("shapeHeight")]
        public float ShapeHeight
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the distance.
        /// </summary>
        /// <value>
        ///     The distance.
        /// </value>
        [XmlAttribute("dist")]
        public int Distance
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the stop A.
        /// </summary>
        /// <value>
        ///     The stop A.
        /// </value>
        [XmlAttribute("stopA")]
        public int StopA
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the stop B.
        /// </summary>
        /// <value>
        ///     The stop B.
        /// </value>
        [XmlAttribute("stopB")]
        public int StopB
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the alpha A.
        /// </summary>
        /// <value>
        ///     The alpha A.
        /// </value>
        [XmlAttribute("alphaA")]
        public int AlphaA
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the alpha B.
        /// </summary>
        /// <value>
        ///     The alpha B.
        /// </value>
        [XmlAttribute("alphaB")]
        public int AlphaB
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the percent.
        /// </summary>
        /// <value>
        ///     The percent.
        /// </value>
        [XmlAttribute("pct")]
        public int Percent
        {
            get;
            set;
        }

        /// <summary>
        /// The retrieval function is handed on unchanged, so any context lookups happen inside
        /// CreateReflectionJsonCommand.
        /// </summary>
        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(
            Func<Type, object?>
            additionalPropRetrievalFunc) => new
                CreateReflectionJsonCommand(
                    this,
                    additionalPropRetrievalFunc);

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // There are six two-digit fields in a fixed order, and the reader depends on this
            // exact sequence. ShapeWidth and ShapeHeight are not written.
            return CommandId
                + UBase10toN(this.Distance, 2)
                + UBase10toN(this.StopA, 2)
                + UBase10toN(this.StopB, 2)
                + UBase10toN(this.AlphaA, 2)
                + UBase10toN(this.AlphaB, 2)
                + UBase10toN(this.Percent, 2);
        }
    }
}
