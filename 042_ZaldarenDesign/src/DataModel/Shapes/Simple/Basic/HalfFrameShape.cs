/*
 * Builds the half-frame shape on FrameBaseShape, which supplies its shape group and its
 * FrameBaseShapeLayer layer type. Initialization names the model and sets the foreground to theme
 * Color1. Default appearances receive the same colour with a Fixed scheme. The icon, renderer
 * kind, plural description, name and feature flag are fixed, and a factory builds the XML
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
    /// Half frame shape
    /// </summary>
    [Serializable]
    public sealed class HalfFrameShape : FrameBaseShape<HalfFrameShapeModel>
    {
        public HalfFrameShape(HalfFrameShapeModel model)
            : base(model)
        {
        }

        /// <summary>
        /// Passes serialized data through to FrameBaseShape.
        /// </summary>
        private HalfFrameShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        /// <summary>
        /// Runs FrameBaseShape's setup, which already names the model, then writes the name and the
        /// live foreground so they are the final values.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();
            Model.Name = DefaultTypeName;
            Appearance.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
        }

        protected override StockImages TimeLayerIconType => StockImages.Graphics_HalfFrame;

        /// <summary>
        /// The layer type is not overridden here, so FrameBaseShapeLayer from the base is used
        /// together with this renderer kind.
        /// </summary>
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.HalfFrame;

        /// <summary>
        /// The base defaults are applied first, then the foreground and scheme are overwritten on
        /// the appearance passed in.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);

            a.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Color1);
            a.ColorSchemeOverride = Zaldaren.DataModel.Enums.ThemeColorScheme.Fixed;
        }

        public override string PluralTriggerDescription => Properties.Resources.TheHalfFrames;

        protected override string DefaultTypeName => Properties.Resources.HalfFrame;

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// The full namespace separates the XML-built counterpart from this same-named class.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        => new Zaldaren.Design.Shapes.Simple.Basic.HalfFrameShape(xelement, context);
    }
}
