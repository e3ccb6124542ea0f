using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     CreatePerspectiveShadow
    /// </summary>
    public class CreatePerspectiveShadow : VectorCommand,
        IConvertibleToJsonCommand
    {
        /// <summary>
        /// Shares its field layout with CreateShadow up to Quality, but is told apart by this code
        /// and adds scale and skew pairs in place of the inner flag.
        /// </summary>
        private const string CommandId = "x";

        /// <summary>
        ///     Gets or sets the shape x.
        /// </summary>
        /// <value>
        ///     The shape x.
        /// </value>
        [XmlAttribute("shapeX")]
        public float ShapeX
        {
            get;
            set;
        }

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
        ///     Gets or sets the shape y.
        /// </summary>
        /// <value>
        ///     The shape y.
        /// </value>
        [XmlAttribute("shapeY")]
        public float ShapeY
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
        public float Distance
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the angle.
        /// </summary>
        /// <value>
        ///     The angle.
        /// </value>
        [XmlAttribute("angle")]
        public float Angle
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets the color.
        /// </summary>
        /// <value>
        ///     The color.
        /// </value>
        [XmlAttribute("colorInt")]
        public int Color
        {
            get;
            set;
        }

        /// <summary>
        /// Keeps the raw integer Color out of the XML, so only the hex ColorString attribute is
        /// written.
        /// </summary>
        public bool ShouldSerializeColor() => false;

        /// <summary>
        ///     Gets the color.
        /// </summary>
        /// <value>
        ///     The color.
        /// </value>
        [XmlAttribute("color")]
        public string ColorString
        {
            // Formats the colour as at least six hex digits, for example 255 becomes "0x0000FF".
            // The setter discards input, so XML read back never sets Color through this attribute.
            get => $"0x{this.Color:X6}";
            set { }
        }

        /// <summary>
        ///     Gets or sets the alpha.
        /// </summary>
        /// <value>
        ///     The alpha.
        /// </value>
        [XmlAttribute("alpha")]
        public int Alpha
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the blur x.
        /// </summary>
        /// <value>
        ///     The blur x.
        /// </value>
        [XmlAttribute("blurX")]
        public int BlurX
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the blur y.
        /// </summary>
        /// <value>
        ///     The blur y.
        /// </value>
        [XmlAttribute("blurY")]
        public int BlurY
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the strength.
        /// </summary>
        /// <value>
        ///     The strength.
        /// </value>
        [XmlAttribute("strength")]
        public int Strength
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the quality.
        /// </summary>
        /// <value>
        ///     The quality.
        /// </value>
        [XmlAttribute("quality")]
        public int Quality
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the x scale.
        /// </summary>
        /// <value>
        ///     The x scale.
        /// </value>
        [XmlAttribute("scaleX")]
        public float ScaleX
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the y scale.
        /// </summary>
        /// <value>
        ///     The y scale.
        /// </value>
        [XmlAttribute("scaleY")]
        public float ScaleY
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the x skew.
        /// </summary>
        /// <value>
        ///     The x skew.
        /// </value>
        [XmlAttribute("skewX")]
        public float SkewX
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the y skew.
        /// </summary>
        /// <value>
        ///     The y skew.
        /// </value>
        [XmlAttribute("skewY")]
        public float SkewY
        {
            get;
            set;
        }

        /// <summary>
        /// The retriever lookups may return null. With no shape reference the filter gets a null
        /// ShapeIdReference, and with no SetLineStyle the stroke width falls back to 0.
        /// </summary>
        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(
            Func<Type, object?>
            propertyRetrieverFunc)
        {
            var shapeReferenceContainer =
                propertyRetrieverFunc(typeof(ShapeReferenceContainer)) as
                    ShapeReferenceContainer;

            var drawItemType = propertyRetrieverFunc(typeof(SetLineStyle)) as SetLineStyle;
            var strokeWidth = drawItemType is null ? 0 : drawItemType!.LineWidth;

            // ShadowType is always Perspective here. Quality goes only into the compact string and
            // is not passed to the filter.
            var command = new GaussianBlurShadowFilter(
                new GaussianBlurShadowProperties()
                {
                    Alpha = this.Alpha,
                    Angle = this.Angle,
                    BlurX = this.BlurX,
                    BlurY = this.BlurY,
                    Color = this.Color,
                    Distance = this.Distance,
                    ScaleX = this.ScaleX,
                    ScaleY = this.ScaleY,
                    ShadowType = GaussianBlurShadowType.Perspective,
                    ShapeY = this.ShapeY,
                    ShapeHeight = this.ShapeHeight,
                    ShapeIdReference = shapeReferenceContainer?.ShapeId,
                    ShapeX = this.ShapeX,
                    ShapeWidth = this.ShapeWidth,
                    SkewX = this.SkewX,
                    SkewY = this.SkewY,
                    Strength = this.Strength,
                    StrokeWidth = strokeWidth,
                });

            return command;
        }

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The field order and digit counts must match what the player reads. Color takes four
            // digits and Quality one, while every float takes two through FBase10toN.
            return CommandId
                + FBase10toN(this.Distance, 2)
                + FBase10toN(this.Angle, 2)
                + UBase10toN(this.Color, 4)
                + UBase10toN(this.Alpha, 2)
                + UBase10toN(this.BlurX, 2)
                + UBase10toN(this.BlurY, 2)
                + UBase10toN(this.Strength, 2)
                + UBase10toN(this.Quality, 1)
                + FBase10toN(this.ScaleX, 2)
                + FBase10toN(this.ScaleY, 2)
                + FBase10toN(this.SkewX, 2)
                + FBase10toN(this.SkewY, 2);
        }
    }
}
