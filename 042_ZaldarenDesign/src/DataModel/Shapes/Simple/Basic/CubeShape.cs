/*
 * Builds the cube drawing shape over a CubeShapeModel. InitializeShape names the model after base
 * setup. GetMargins combines the base margin calculation with the renderer's, and new cubes get a
 * square default size. The other members are fixed lookups for icon, group, layer, renderer kind
 * and feature flag, plus a factory for an XML-built counterpart.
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
    /// Cube shape
    /// </summary>
    [Serializable]
    public sealed class CubeShape : DrawingShape<CubeShapeModel>
    {
        public CubeShape(CubeShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Passes serialized data through to DrawingShape unchanged.
        /// </summary>
        private CubeShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
        }

        /// <summary>
        /// Computes the generic margins for the bounds first and passes them, with the same bounds,
        /// to the renderer. The renderer's result is what callers get, so it has the final say over
        /// the base value.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds)
        {
            return Renderer.GetMargins(bounds, base.GetMargins(bounds));
        }

        /// <summary>
        /// A square default: a new cube is 130 by 130.
        /// </summary>
        public override Size DefaultSize => new Size(130, 130);

        protected override StockImages TimeLayerIconType => StockImages.Graphics_cube;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheCubes;

        protected override string DefaultTypeName => Properties.Resources.Cube;

        protected override Type LayerType => typeof(CubeShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Cube;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// The full namespace separates the XML-built counterpart from this same-named class.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.CubeShape(xelement, context);
    }
}
