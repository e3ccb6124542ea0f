/*
 * Defines the oval drawing shape with oval-specific text margins. Default margins are fixed here.
 * The margins for given bounds come from the base result, which is then refined by the renderer or
 * dropped, depending on the calculation type and alignment.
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
    public sealed class OvalShape : DrawingShape<OvalShapeModel>
    {
        public OvalShape(OvalShapeModel model) : base(model) { }
        OvalShape(SerializationInfo info, StreamingContext context) : base(info, context) { }

        protected override IFeature ScientistFeature => Features.ScientistBlockShapesBasic;

        protected override IShape CreateExperimentCandidate(XElement xelement, IXContext context)
        {
            return new OvalShape(xelement, context);
        }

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
        /// Default margins are two 15 values followed by two zeros, in the argument order of the
        /// Margins constructor.
        /// </summary>
        protected override IMargins GetDefaultMargins()
        {
            return new Margins(15, 15, 0, 0);
        }

        /// <summary>
        /// With Precise calculation, the renderer refines the base margins for these bounds.
        /// Otherwise, text centred both ways gets no margins at all, and any other alignment keeps
        /// the base margins unchanged.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds)
        {
            var ret = base.GetMargins(bounds);

            if (MarginCalculationType == MarginCalculationType.Precise)
            {
                ret = Renderer.GetMargins(bounds, ret);
            }
            else if (HorizontalAlign == HorizontalAlign.Center && VerticalAlign == VerticalAlign.Center)
            {
                return Margins.Empty;
            }

            return ret;
        }

        protected override StockImages TimeLayerIconType => StockImages.ShapeOval;
        protected override Type LayerType => typeof(OvalShapeLayer);
        public override ShapeRendererType ShapeRendererType => ShapeRendererType.Oval;
        public override string PluralTriggerDescription => Resources.TheOvals;
        protected override string DefaultTypeName => Resources.Oval;
    }
}
