/*
 * Defines the right-triangle drawing shape, a serializable DrawingShape bound to its own model.
 * Besides the name, icon, layer and renderer settings, it sets its own default text alignment. It
 * can also be rebuilt from an XML element through the experiment-candidate hook.
 */
using System;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Enums;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;
using HorizontalAlign = Zaldaren.DataModel.Enums.HorizontalAlign;
using VerticalAlign = Zaldaren.DataModel.Enums.VerticalAlign;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class RightTriangleShape : DrawingShape<RightTriangleShapeModel>
    {
        public RightTriangleShape(RightTriangleShapeModel model) : base(model) { }
        RightTriangleShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Base initialization runs first; the model is then named after the localized default type
        /// name.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
        }

        /// <summary>
        /// New text defaults to horizontal centre and bottom vertical alignment. The aliases above
        /// make these the data-model alignment enums, not the drawing ones.
        /// </summary>
        public override HorizontalAlign DefaultHorizontalAlign => HorizontalAlign.Center;
        public override VerticalAlign DefaultVerticalAlign => VerticalAlign.Bottom;

        protected override StockImages TimeLayerIconType => StockImages.ShapeRightTriangle;
        protected override Type LayerType => typeof(RightTriangleShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.RightTriangle;
        public override string PluralTriggerDescription => Resources.TheTriangles;
        protected override string DefaultTypeName => Resources.RightTriangle;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            // Builds a fresh right triangle from the given XML element and context.
            return new RightTriangleShape(xelement, context);
        }
    }
}
