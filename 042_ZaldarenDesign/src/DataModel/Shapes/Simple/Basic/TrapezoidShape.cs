/*
 * Defines the trapezoid drawing shape, a serializable DrawingShape bound to its own model. It
 * fixes the default name, size, timeline icon, layer type, renderer type and trigger text. It can
 * also be rebuilt from an XML element through the experiment-candidate hook.
 */
using System;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class TrapezoidShape : DrawingShape<TrapezoidShapeModel>
    {
        public TrapezoidShape(TrapezoidShapeModel model) : base(model) { }
        TrapezoidShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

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
        /// A new trapezoid starts 100 wide by 130 high, taller than it is wide.
        /// </summary>
        public override Size DefaultSize => new (100, 130);
        protected override StockImages TimeLayerIconType => StockImages.ShapeTrapezoid;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.TheTrapezoids;
        protected override string DefaultTypeName => Resources.Trapezoid;
        protected override Type LayerType => typeof(TrapezoidShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Trapezoid;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            // Builds a fresh trapezoid from the given XML element and context.
            return new TrapezoidShape(xelement, context);
        }
    }
}
