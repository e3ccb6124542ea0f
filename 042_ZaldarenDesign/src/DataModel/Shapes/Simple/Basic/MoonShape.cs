/*
 * Defines the moon drawing shape, a serializable DrawingShape bound to its own model. The class
 * fixes the shape's default name, size, timeline icon, layer type, renderer type and trigger text.
 * New moons can also be built from an XML element through the experiment-candidate hook.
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
    public sealed class MoonShape : DrawingShape<MoonShapeModel>
    {
        public MoonShape(MoonShapeModel model) : base(model) { }
        MoonShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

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
        /// A new moon starts 49 wide and 97 high, about half as wide as it is tall.
        /// </summary>
        public override Size DefaultSize => new (49, 97);
        protected override StockImages TimeLayerIconType => StockImages.ShapeMoon;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.TheMoons;
        protected override string DefaultTypeName => Resources.Moon;
        protected override Type LayerType => typeof(MoonShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Moon;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds a fresh moon from the given XML element and context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new MoonShape(xelement, context);
        }
    }
}
