/*
 * Builds the can (cylinder) drawing shape over a CanShapeModel. After base initialization it names
 * the model from a localized resource and gives new instances a fixed default size. The remaining
 * overrides are constants that link it to its icon, group, layer type, renderer kind and feature
 * flag, and a factory for an XML-built counterpart.
 */
using System;
using System.Drawing;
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
    /// Can (cylinder) shape
    /// </summary>
    [Serializable]
    public sealed class CanShape : DrawingShape<CanShapeModel>
    {
        public CanShape(CanShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Serialization constructor that only forwards the stored data to DrawingShape.
        /// </summary>
        private CanShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Runs the base initialization before assigning the model name, so this name is the last
        /// one written.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        /// <summary>
        /// Size takes width first: a new can starts 97 wide and 129 tall, so it is taller than it
        /// is wide.
        /// </summary>
        public override Size DefaultSize => new Size(97, 129);

        protected override StockImages TimeLayerIconType => StockImages.Graphics_cylinder;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheCylinders;

        protected override string DefaultTypeName => Properties.Resources.Can;

        protected override Type LayerType => typeof(CanShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Can;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Creates the same-named shape from the Zaldaren.Design namespace out of an XML element
        /// and its context. The full name avoids a clash with this class.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.CanShape(xelement, context);
    }
}
