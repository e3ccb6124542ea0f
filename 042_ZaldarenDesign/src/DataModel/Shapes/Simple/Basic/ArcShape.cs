/*
 * Defines the arc drawing shape on top of the generic drawing shape. It fills in the overrides the
 * base reads: the name, default theme colors, icon, layer type and renderer type. The legacy
 * binary formatter rebuilds it through the private serialization constructor. It reports itself as
 * neither a line nor EMF-vectored. For experiment runs it builds a matching shape from the saved
 * XML element.
 */
namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    using System;
    using System.Runtime.Serialization;
    using System.Windows.Media;
    using System.Xml.Linq;
    using Zaldaren.Configuration;
    using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
    using Zaldaren.DataModel.Enums;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Design.Shapes.Simple.Lines;
    using Zaldaren.Resources;
    using Zaldaren.Runtime.Serialization;

    [Serializable]
    public sealed class ArcShape : DrawingShape<ArcShapeModel>, ILineShape
    {
        public ArcShape(ArcShapeModel model) 
            : base(model)
        {
        }

        private ArcShape(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }

        /// <summary>
        /// The base initialization runs first, so the arc's resource name is the value left in the
        /// model, whatever the base steps wrote.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
          }

        /// <summary>
        /// Arcs are never EMF-vectored, whatever state is passed in.
        /// </summary>
        protected override bool EmfVectored(IShapeStateInfo shapeState)
        {
            return false;
        }

        /// <summary>
        /// DrawingShape.Reset calls this, and DrawingShape.InitializeShape calls Reset, so these
        /// values are what a new arc starts with: Text1 fore color, solid fill, and a solid
        /// 1.0-wide Accent1 line with no color scheme override.
        /// </summary>
        public override void SetDefaultShapeAppearance()
        {
            var basicStyle = Appearance;
            basicStyle.ForeColor = ThemeColor.FromTheme(ThemeColorType.Text1);
            basicStyle.FillType = FillType.Solid;
            basicStyle.LineType = LineType.Solid;
            basicStyle.LineStyle.LineWidth = 1.0f;
            basicStyle.SolidLine.Color = ThemeColor.FromTheme(ThemeColorType.Accent1);
            basicStyle.ColorSchemeOverride = ThemeColorScheme.NoOverride;
        }

        protected override StockImages TimeLayerIconType
        {
            get { return StockImages.Arc_16x; }
        }

        public override string PluralTriggerDescription
        {
            get { return Resources.TheArcs; }
        }

        protected override string DefaultTypeName
        {
            get { return Resources.Arc; }
        }

        public override ShapeGroup ShapeGroup
        {
            get { return ShapeGroup.Shape; }
        }

        protected override System.Type LayerType
        {
            get { return typeof(ArcShapeLayer); }
        }

        public override ShapeRendererType ShapeRendererType
        {
            get { return ShapeRendererType.Arc; }
        }

        /// <summary>
        /// Implemented explicitly, so only callers using the ILineShape interface see this; an arc
        /// always answers false.
        /// </summary>
        bool ILineShape.IsLine
        {
            get { return false; }
        }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds the experiment counterpart from the XML element and context just written, for
        /// comparison with this shape.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Basic.ArcShape(xelement, context);
        }

        /// <summary>
        /// Explicit IShape member that forwards to the class's own AddHistory.
        /// </summary>
        void IShape.AddHistory(string actionName)
        {
            AddHistory(actionName);
        }
    }
}
