/*
 * Builds the cross drawing shape over a CrossShapeModel. After DrawingShape's own initialization,
 * the model is named from the localized Cross resource. Every other override is a fixed value that
 * selects the icon, group, plural description, layer type, renderer kind and feature flag, along
 * with a factory that creates the XML-based counterpart.
 */
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    /// <summary>
    /// Cross shape
    /// </summary>
    [Serializable]
    public sealed class CrossShape : DrawingShape<CrossShapeModel>
    {
        public CrossShape(CrossShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Deserialization path that hands the stored data straight to DrawingShape.
        /// </summary>
        private CrossShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The name is set after the base call, so it is the final write during initialization.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_cross;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheCrosses;

        protected override string DefaultTypeName => Properties.Resources.Cross;

        protected override Type LayerType => typeof(CrossShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Cross;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds the Zaldaren.Design version of CrossShape from an XML element and context. The
        /// full namespace is needed because the names match.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.CrossShape(xelement, context);
    }
}
