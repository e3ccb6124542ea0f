/*
 * Builds the lightning-bolt drawing shape over a LightningBoltShapeModel. After base
 * initialization the model is named from a localized resource, and new bolts get a square default
 * size. It does not set ShapeGroup, so that value comes from DrawingShape. The other overrides are
 * fixed icon, layer, renderer kind and feature values, plus a factory for the XML-built
 * counterpart.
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
    /// Lightning bolt
    /// </summary>
    [Serializable]
    public sealed class LightningBoltShape : DrawingShape<LightningBoltShapeModel>
    {
        public LightningBoltShape(LightningBoltShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Hands serialized data to DrawingShape unchanged.
        /// </summary>
        private LightningBoltShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// The name assignment follows the base call, so it is the last write.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        /// <summary>
        /// A new bolt starts as a 97-by-97 square.
        /// </summary>
        public override System.Drawing.Size DefaultSize => new System.Drawing.Size(97, 97);

        protected override StockImages TimeLayerIconType => StockImages.Graphics_LightningBolt;

        protected override Type LayerType => typeof(LightningBoltShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.LightningBolt;

        public override string PluralTriggerDescription => Properties.Resources.TheLightningBolts;

        protected override string DefaultTypeName => Properties.Resources.LightningBolt;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds the Zaldaren.Design LightningBoltShape from an XML element and context; the full
        /// name is needed because the names match.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.LightningBoltShape(xelement, context);
    }
}
