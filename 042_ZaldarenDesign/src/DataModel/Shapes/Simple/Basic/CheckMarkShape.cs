/*
 * Builds the check-mark shape on FrameBaseShape, so it inherits that base's shape group. It
 * replaces the base's default name, layer type and plural description with check-mark values. It
 * can be created around a supplied model or around a fresh default CheckMarkShapeModel. Other
 * overrides are constant lookups for icon, renderer kind and feature flag, plus a factory that
 * builds a counterpart from XML.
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
    /// Check mark shape
    /// </summary>
    [Serializable]
    public sealed class CheckMarkShape : FrameBaseShape<CheckMarkShapeModel>
    {
        /// <summary>
        /// Creates the shape around a newly constructed default model, so callers need not build
        /// one.
        /// </summary>
        public CheckMarkShape()
            : base(new CheckMarkShapeModel())
        {

        }

        public CheckMarkShape(CheckMarkShapeModel model)
            : base(model)
        {
        }

        private CheckMarkShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Base setup first, then the model is named with the check-mark resource that overrides
        /// FrameBaseShape's Frame name.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_CheckmarkShape;

        /// <summary>
        /// Replaces the FrameBaseShapeLayer type that FrameBaseShape would otherwise supply.
        /// </summary>
        protected override Type LayerType => typeof(CheckMarkShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.CheckMark;

        public override string PluralTriggerDescription => Properties.Resources.TheCheckmarks;

        protected override string DefaultTypeName => Properties.Resources.Checkmark;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        => new Zaldaren.Design.Shapes.Simple.Basic.CheckMarkShape(xelement, context);

    }

}
