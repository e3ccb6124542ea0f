/*
 * Builds the donut drawing shape over a DonutShapeModel. Initialization names the model and sets
 * the instance foreground to theme Color1. Default appearances get the same colour with a Fixed
 * scheme. EmfVectored returns false for every shape state. The remaining overrides are constants
 * for icon, group, layer, renderer kind and feature flag, plus a factory for an XML-built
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
    /// Donut shape
    /// </summary>
    [Serializable]
    public sealed class DonutShape : DrawingShape<DonutShapeModel>
    {
        public DonutShape(DonutShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Deserialization constructor; only forwards to DrawingShape.
        /// </summary>
        private DonutShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Names the model and sets the live foreground after base setup, so neither is replaced by
        /// the base's initialization.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
            Appearance.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
        }

        /// <summary>
        /// Ignores shapeState and answers false in every case, so the result does not depend on the
        /// shape's state.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        /// <summary>
        /// Applies base defaults first, then fixes the foreground to Color1 and the scheme to Fixed
        /// on the supplied appearance.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);

            a.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
            a.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.Fixed;
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_donut;

        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;

        public override string PluralTriggerDescription => Properties.Resources.TheDonuts;

        protected override string DefaultTypeName => Properties.Resources.Donut;

        protected override Type LayerType => typeof(DonutShapeLayer);

        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Donut;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Creates the Zaldaren.Design DonutShape from XML; the full name separates it from this
        /// class.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
            => new Zaldaren.Design.Shapes.Simple.Basic.DonutShape(xelement, context);
    }
}
