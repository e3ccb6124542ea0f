/*
 * Builds the folded-corner drawing shape over a FoldedCornerShapeModel. After base setup the model
 * is named from the localized FoldedCorner resource. The timeline icon is the generic Document_New
 * stock image rather than a shape-specific graphic. Other overrides are fixed lookups for group,
 * layer, renderer kind and feature flag, plus a factory for the XML-built counterpart.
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
    /// Folded corner
    /// </summary>
    [Serializable]
    public sealed class FoldedCornerShape : DrawingShape<FoldedCornerShapeModel>
    {
        public FoldedCornerShape(FoldedCornerShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Forwards serialized data to the base.
        /// </summary>
        private FoldedCornerShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Runs base initialization before writing the name, making this the final assignment.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.Document_New;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheFoldedCornerShapes;

        protected override string DefaultTypeName => Properties.Resources.FoldedCorner;

        protected override Type LayerType => typeof(FoldedCornerShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.FoldedCorner;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Full namespace needed because the counterpart class shares the FoldedCornerShape name.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.FoldedCornerShape(xelement, context);
    }
}
