/*
 * Defines the chevron shape, a sealed right-arrow variant. It maps to the Chevron renderer type,
 * the ChevronShapeLayer layer type and the "chevron" XML element name, and has a 52×52 default
 * size. Both a newly initialized shape and a default-appearance update set the fore color from the
 * theme's Light1 entry. The default-appearance update also sets the color scheme override to None.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable()]
    public sealed class ChevronShape : RightArrowBaseShape
    {
        public const string LocalName = "chevron";
        protected override XName XName
        {
            // The string constant converts implicitly to an XName with no namespace.
            get { return ChevronShape.LocalName; }
        }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            name = DefaultTypeName;
            // Runs after base.Initialize, so this color replaces whatever fore color is present
            // after base initialization.
            Appearance.ForeColor = ThemeColor.FromTheme(Enums.ThemeColorType.Light1, 100000);
        }

        protected override string DefaultTypeName
        {
            get
            {
                return Properties.Resources.Chevron;
            }
        }

        public ChevronShape()
            : base()
        {
        }

        public ChevronShape(ChevronShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }

        public ChevronShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
            : base(xelement, context)
        {
        }

        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);
            // Runs after the base update, so these two values replace whatever the base wrote to
            // the same appearance.
            a.ForeColor = ThemeColor.FromTheme(Enums.ThemeColorType.Light1, 100000);
            a.ColorSchemeOverride = Enums.ThemeColorScheme.None;
        }

        protected override StockImages TimeLayerIconType
        {
            get { return StockImages.ChevronShape; }
        }

        public override System.Drawing.Size DefaultSize
        {
            get
            {
                return new System.Drawing.Size(52,52);
            }
        }

        protected override Type LayerType
        {
            get { return typeof(ChevronShapeLayer); }
        }

        public override Design.ShapeRendererType ShapeRendererType
        {
            get
            {
                return Design.ShapeRendererType.Chevron;
            }
        }

        // implement deserialization constructor
        private ChevronShape(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }

    public sealed class ChevronShapeLayer : RightArrowBaseShapeLayer
    {
        public ChevronShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
