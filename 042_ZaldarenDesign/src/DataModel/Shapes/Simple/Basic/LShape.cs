/*
 * Builds the L shape on FrameBaseShape, taking its shape group from that base. It replaces the
 * base's layer type, name and plural description with L-shape values. InitializeShape names the
 * model after base setup. Icon, renderer kind and feature flag are fixed, and a factory builds the
 * XML counterpart.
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
    /// Quadrant/L shape
    /// </summary>
    [Serializable]
    public sealed class LShape : FrameBaseShape<LShapeModel>
    {
        public LShape(LShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Serialization constructor forwarding to FrameBaseShape.
        /// </summary>
        private LShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Base setup first; the name written afterwards is the localized LShape resource, not the
        /// base's Frame default.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_L_ShapeArrange;

        /// <summary>
        /// Replaces the FrameBaseShapeLayer type that FrameBaseShape would otherwise supply.
        /// </summary>
        protected override Type LayerType => typeof(LShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.L;

        public override string PluralTriggerDescription => Properties.Resources.TheLShapes;

        protected override string DefaultTypeName => Properties.Resources.LShape;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Fully qualified because the counterpart class is also named LShape.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.LShape(xelement, context);
    }
}
