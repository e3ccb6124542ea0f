/*
 * Defines the triangle shape. It maps to the Triangle renderer type, the TriangleShapeLayer layer
 * and the "triangle" XML name, centres text horizontally and vertically by default, and has a
 * 111×96 default size. Text margins come from the base and are replaced by the renderer's
 * GetMargins result when the margin mode is Renderer. SnapToGrid only adjusts the width so the
 * triangle's sides are equal, and only in one case.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Resources;

namespace Zaldaren.Design.Shapes.Simple.Basic
{
    [Serializable()]
    public sealed class TriangleShape : DrawingShape
    {
        public const string LocalName = "triangle";
        protected override System.Xml.Linq.XName XName
        {
            get { return LocalName; }
        }

        public override void Initialize(ISlideBase slide)
        {
            base.Initialize(slide);
            name = DefaultTypeName;
        }

        public TriangleShape() : base()
        {
        }
        public TriangleShape(TriangleShape other, CopyOptions copyOptions) : base(other, copyOptions)
        {
        }
        public TriangleShape(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        public override IMargins GetMargins(System.Drawing.RectangleF bounds)
        {
            IMargins margins = base.GetMargins(bounds);
            // The base margins are replaced by the renderer's triangle-aware margins only in
            // Renderer mode. In every other mode they are returned unchanged.
            if (MarginCalculationType == Enums.MarginCalculationType.Renderer)
                margins = Renderer.GetMargins(bounds, margins);
            return margins;
        }

        public override System.Drawing.Size DefaultSize
        {
            get
            {
                return new System.Drawing.Size(111,96);
            }
        }

        /// <summary>
        /// Acts only when Layer.Width and Layer.Height both equal 1 within FloatingPointHelper's
        /// tolerance. Then width becomes height × 2/√3, about 1.1547 × height, which is the base of
        /// an equilateral triangle of that height; a height of 96 gives about 110.85. Otherwise
        /// both values are left unchanged and no grid rounding happens here.
        /// </summary>
        public override void SnapToGrid(ref float width, ref float height)
        {
            if(Zaldaren.Utility.FloatingPointHelper.Equal(Layer.Width, 1) && Zaldaren.Utility.FloatingPointHelper.Equal(Layer.Height, 1))
                width = height * (2 / (float)Math.Sqrt(3)); // see https://en.wikipedia.org/wiki/Equilateral_triangle
        }

        public override Enums.HorizontalAlign DefaultHorizontalAlign { get { return Enums.HorizontalAlign.Center; } }
        public override Enums.VerticalAlign DefaultVerticalAlign { get { return Enums.VerticalAlign.Middle; } }

        protected override StockImages TimeLayerIconType
        {
            get { return StockImages.TriangleShape; }
        }

        protected override Type LayerType
        {
            get { return typeof(TriangleShapeLayer); }
        }

        public override Design.ShapeRendererType ShapeRendererType
        {
            get
            {
                return Design.ShapeRendererType.Triangle;
            }
        }

        public override string PluralTriggerDescription
        {
            get
            {
                return Properties.Resources.TheTriangles;
            }
        }

        protected override string DefaultTypeName
        {
            get
            {
                return Properties.Resources.Triangle;
            }
        }

        // implement deserialization constructor
        private TriangleShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }// TriangleShape(info, context)
    }

    public sealed class TriangleShapeLayer : DrawingShapeLayer
    {
        public TriangleShapeLayer(Zaldaren.Drawing.Imaging.Layers layers, IShape shape)
            : base(layers, shape)
        {
        }
    }
}
