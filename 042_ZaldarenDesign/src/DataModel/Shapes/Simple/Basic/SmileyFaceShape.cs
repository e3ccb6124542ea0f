/*
 * Defines the smiley-face drawing shape with its name, default size, icon, layer and renderer
 * settings. It limits EMF vector output according to the overlay fill of the state being drawn. It
 * can also be rebuilt from an XML element through the experiment-candidate hook.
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
using System.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class SmileyFaceShape : DrawingShape<SmileyFaceShapeModel>
    {
        public SmileyFaceShape(SmileyFaceShapeModel model) : base(model) { }
        SmileyFaceShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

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
        /// Vector output is refused only for states whose appearance has an overlay fill; every
        /// other state uses the base decision.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            if (shapeState.Appearance.OverlayFillType != FillType.None)
            {
                return false; // image needs to be rastered so that the fill compositing occurs
            }

            return base.EmfVectored(shapeState);
        }

        /// <summary>
        /// A new smiley face starts as a 97 by 97 square.
        /// </summary>
        public override Size DefaultSize => new (97, 97);
        protected override StockImages TimeLayerIconType => StockImages.ShapeSmileyFace;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.TheSmileyFaces;
        protected override string DefaultTypeName => Resources.SmileyFace;
        protected override Type LayerType => typeof(SmileyFaceShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.SmileyFace;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            // Builds a fresh smiley face from the given XML element and context.
            return new SmileyFaceShape(xelement, context);
        }
    }
}
