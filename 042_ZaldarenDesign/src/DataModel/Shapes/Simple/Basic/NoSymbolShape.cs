/*
 * Defines the "no symbol" drawing shape. Besides the usual name, icon, layer and renderer
 * settings, it takes its line colour from the theme. That colour is set at initialization and
 * again whenever the default appearance is refreshed, and the refresh also forces the light colour
 * scheme. The shape never allows EMF vector output.
 */
using System;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Configuration;
using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Enums;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using System.Xml.Linq;
using System.Runtime.Serialization;
using Zaldaren.DataModel;

namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class NoSymbolShape : DrawingShape<NoSymbolShapeModel>
    {
        public NoSymbolShape(NoSymbolShapeModel model) : base(model) { }
        NoSymbolShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        /// <summary>
        /// After base initialization, both the model name and the live appearance's fore colour are
        /// set here.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
            Appearance.ForeColor = ThemeColor.FromTheme(ThemeColorType.Line1, 100000);
        }

        /// <summary>
        /// Returns false for every shape state, so this shape never takes the EMF vector path,
        /// whatever its appearance.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        /// <summary>
        /// The base defaults are applied first and then overwritten. The fore colour gets the same
        /// theme line colour as InitializeShape, and the light scheme replaces whatever the base
        /// chose.
        /// </summary>
        protected override void UpdateDefaultShapeAppearance(object key, IAppearance a)
        {
            base.UpdateDefaultShapeAppearance(key, a);
            a.ForeColor = ThemeColor.FromTheme(ThemeColorType.Line1, 100000);
            a.ColorSchemeOverride = ThemeColorScheme.Light;
        }

        protected override StockImages TimeLayerIconType => StockImages.ShapeNoSymbol;
        public override ShapeGroup ShapeGroup => ShapeGroup.Shape;
        public override string PluralTriggerDescription => Resources.TheNoSymbols;
        protected override string DefaultTypeName => Resources.NoSymbol;
        protected override Type LayerType => typeof(NoSymbolShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.NoSymbol;
        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new NoSymbolShape(xelement, context);
        }
    }
}
