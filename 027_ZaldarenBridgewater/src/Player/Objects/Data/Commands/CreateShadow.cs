using Zaldaren.Bridgewater.Serialization.Json;
using Zaldaren.Bridgewater.Serialization.Json.Filters;
using System;
using System.Xml.Serialization;

namespace Zaldaren.Bridgewater.Player.Objects.Data.Commands
{
    /// <summary>
    ///     CreateShadow
    /// </summary>
    public class CreateShadow : VectorCommand,
        IConvertibleToJsonCommand
    {
        /// <summary>
        /// CreateShapeShadow overrides CommandIdValue to use a different code, so ToString must go
        /// through CommandIdValue and not this constant.
        /// </summary>
        private const string CommandId = "t";

        protected virtual string CommandIdValue => CommandId;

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
        /// Hides the numeric colour from XML, which is left to ColorString in hex form.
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
            // The "X6" format pads to six hex digits, so 0x00FF00 stays "0x00FF00". Assigning to
            // this property does nothing.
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
        ///     Gets or sets a value indicating whether this <see cref="CreateShadow"/>
        ///     is inner.
        /// </summary>
        /// <value>
        ///   <c>true</c> if inner; otherwise, <c>false</c>.
        /// </value>
        [XmlAttribute("inner")]
        public bool Inner
        {
            get;
            set;
        }

        /// <summary>
        ///     Gets or sets the scale.
        /// </summary>
        /// <value>
        ///     The scale.
        /// </value>
        [XmlAttribute("scale")]
        public float Scale
        {
            get;
            set;
        }

        /// <summary>
        /// XmlIgnore keeps this flag out of the XML; subclasses override it so the JSON filter can
        /// tell shape shadows apart.
        /// </summary>
        [XmlIgnore]
        protected virtual bool IsShapeShadow => false;

        IJsonCommand IConvertibleToJsonCommand.ConvertToJsonCommand(
            Func<Type, object?>
            propertyRetrieverFunc)
        {
            var shapeReferenceContainer =
                propertyRetrieverFunc(typeof(ShapeReferenceContainer)) as
                    ShapeReferenceContainer;

            // The single Scale value is copied to both ScaleX and ScaleY, so this shadow always
            // scales evenly. Inner selects the Inner shadow type, and otherwise the type is Outer.
            var command = new GaussianBlurShadowFilter(
                new GaussianBlurShadowProperties()
                {
                    Alpha = this.Alpha,
                    Angle = this.Angle,
                    BlurX = this.BlurX,
                    BlurY = this.BlurY,
                    Color = this.Color,
                    Distance = this.Distance,
                    IsShapeShadow = this.IsShapeShadow,
                    ScaleX = this.Scale,
                    ScaleY = this.Scale,
                    ShadowType =
                        this.Inner
                            ? GaussianBlurShadowType.Inner
                            : GaussianBlurShadowType.Outer,
                    ShapeY = this.ShapeY,
                    ShapeHeight = this.ShapeHeight,
                    ShapeIdReference = shapeReferenceContainer?.ShapeId,
                    ShapeX = this.ShapeX,
                    ShapeWidth = this.ShapeWidth,
                    Strength = this.Strength,
                });

            return command;
        }

        /// <summary>
        /// Write the command out the compacted string format
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // The layout matches CreatePerspectiveShadow through Quality, then adds a
            // one-character inner flag and a two-digit scale. The field order must stay aligned
            // with the reader.
            return this.CommandIdValue
                + FBase10toN(this.Distance, 2)
                + FBase10toN(this.Angle, 2)
                + UBase10toN(this.Color, 4)
                + UBase10toN(this.Alpha, 2)
                + UBase10toN(this.BlurX, 2)
                + UBase10toN(this.BlurY, 2)
                + UBase10toN(this.Strength, 2)
                + UBase10toN(this.Quality, 1)
                + (this.Inner ? "1" : "0")
                + FBase10toN(this.Scale, 2);
        }
    }
}
