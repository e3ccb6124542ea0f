/*
 * Builds the diamond drawing shape over a DiamondShapeModel. It names the model from the localized
 * Diamond resource after base initialization and supplies fixed icon, layer, renderer kind and
 * feature values. It does not set ShapeGroup, so that value comes from DrawingShape. A factory
 * builds the XML-based counterpart.
 */
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Diamond shape
    /// </summary>
    [Serializable]
    public sealed class DiamondShape : DrawingShape<DiamondShapeModel>
    {
        public DiamondShape(DiamondShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Hands serialized data straight to the base constructor.
        /// </summary>
        private DiamondShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The base runs first, so the name written here comes last.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_diamond_shape;

        protected override Type LayerType => typeof(DiamondShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Diamond;

        public override string PluralTriggerDescription => Properties.Resources.TheDiamonds;

        protected override string DefaultTypeName => Properties.Resources.Diamond;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// The full namespace is required because the counterpart class is also named DiamondShape.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.DiamondShape(xelement, context);
    }
}
