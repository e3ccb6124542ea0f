/*
 * Defines the plaque drawing shape, a serializable DrawingShape bound to its own model. It fixes
 * the default name, timeline icon, layer type, renderer type and trigger text. It can also be
 * rebuilt from an XML element through the experiment-candidate hook.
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

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class PlaqueShape : DrawingShape<PlaqueShapeModel>
    {
        public PlaqueShape(PlaqueShapeModel model) : base(model) { }
        PlaqueShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// Base initialization runs first; the model is then named after the localized default type
        /// name.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
        }

        protected override StockImages TimeLayerIconType => StockImages.ShapePlaque;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.ThePlaques;
        protected override string DefaultTypeName => Resources.Plaque;
        protected override Type LayerType => typeof(PlaqueShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Plaque;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds a fresh plaque from the given XML element and context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new PlaqueShape(xelement, context);
        }
    }
}
