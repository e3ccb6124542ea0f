/*
 * Defines the pie drawing shape with its name, icon, layer and renderer settings. It also
 * overrides the default appearance, so refreshed defaults always use the theme line colour and the
 * light colour scheme. Instances can be rebuilt from XML through the experiment-candidate hook.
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
    public sealed class PieShape : DrawingShape<PieShapeModel>
    {
        public PieShape(PieShapeModel model) : base(model) { }
        PieShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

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
        /// The base defaults are applied first. The theme line fore colour and the light scheme
        /// override then replace whatever the base set on the same appearance.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);
            a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Line1, 100000);
            a.ColorSchemeOverride = ThemeColorScheme.Light;
        }

        protected override StockImages TimeLayerIconType => StockImages.ShapePie;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.ThePies;
        protected override string DefaultTypeName => Resources.Pie;
        protected override Type LayerType => typeof(PieShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Pie;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds a fresh pie from the given XML element and context.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new PieShape(xelement, context);
        }
    }
}
