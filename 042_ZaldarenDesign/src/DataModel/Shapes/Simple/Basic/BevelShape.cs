/*
 * Defines the bevel shape on top of a frame-shape base. At creation it gives the shape its
 * resource name and a Background2 fore color. It also supplies the frame icon, resource strings,
 * layer type and renderer type that the base reads. For experiment runs it builds a matching shape
 * from the saved XML element, under the basic-shapes experiment feature.
 */
namespace Zaldaren.Design.DataModel.Shapes.Simple.Basic
{
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Linq;
    using Zaldaren.Configuration;
    using Zaldaren.DataModel.Design.Shapes.Simple.Basic;
    using Zaldaren.Design.Properties;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Resources;
    using Zaldaren.Runtime.Serialization;

    [Serializable]
    public sealed class BevelShape : FrameShape<BevelShapeModel>
    {
        public BevelShape(BevelShapeModel model) 
            : base(model)
        {
        }

        private BevelShape(SerializationInfo info, StreamingContext context) 
            : base(info, context)
        {
        }

        /// <summary>
        /// The name and fore color are set after the base initialization, so they replace any
        /// values the base steps wrote.
        /// </summary>
        protected override void InitializeShape()
        {
            base.InitializeShape();

            Model.Name = DefaultTypeName;
            this.Appearance.ForeColor = ThemeColor.FromTheme(Zaldaren.DataModel.Enums.ThemeColorType.Background2);
        }

        /// <summary>
        /// Bevels reuse the frame icon in the timeline rather than having one of their own.
        /// </summary>
        protected override StockImages TimeLayerIconType
        {
            get { return StockImages.Frame_16x; }
        }

        public override ShapeGroup ShapeGroup
        {
            get { return ShapeGroup.Shape; }
        }

        public override string PluralTriggerDescription
        {
            get { return Resources.TheBevels; }
        }

        protected override string DefaultTypeName
        {
            get { return Resources.Bevel; }
        }

        protected override System.Type LayerType
        {
            get { return typeof(BevelShapeLayer); }
        }

        public override ShapeRendererType ShapeRendererType
        {
            get { return ShapeRendererType.Bevel; }
        }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        /// <summary>
        /// Builds the experiment counterpart from the XML element and context, for comparison with
        /// this shape.
        /// </summary>
        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new Zaldaren.Design.Shapes.Simple.Basic.BevelShape(xelement, context);
        }
    }
}
