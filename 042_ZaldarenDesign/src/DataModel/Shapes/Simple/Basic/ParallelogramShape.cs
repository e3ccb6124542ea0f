/*
 * Defines the parallelogram drawing shape, a serializable DrawingShape bound to its own model. It
 * fixes the default name, size, icon, layer type, renderer type and trigger text. It can also be
 * rebuilt from an XML element through the experiment-candidate hook.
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
    public sealed class ParallelogramShape : DrawingShape<ParallelogramShapeModel>
    {
        public ParallelogramShape(ParallelogramShapeModel model) : base(model) { }
        ParallelogramShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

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
        /// A new parallelogram starts 130 wide by 100 high, wider than it is tall.
        /// </summary>
        public override Size DefaultSize => new (130, 100);
        protected override StockImages TimeLayerIconType => StockImages.ShapeParallelogram;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.TheParallelograms;
        protected override string DefaultTypeName => Resources.Parallelogram;
        protected override Type LayerType => typeof(ParallelogramShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Parallelogram;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds a fresh parallelogram from the given XML element and context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new ParallelogramShape(xelement, context);
        }
    }
}
