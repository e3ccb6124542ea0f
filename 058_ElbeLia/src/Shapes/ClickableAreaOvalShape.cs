/*
 * Defines an oval hotspot shape and the layer that renders it. Initialize names the shape from
 * resources, and the capture overload also applies the shared hotspot appearance from
 * ClickableAreaHelper in the correct or incorrect colors; later scoring changes recolor through
 * the same helper and trigger a repaint. The shape's LayerType points at
 * ClickableAreaOvalShapeLayer, which decides output: player vector data becomes a transparent hot
 * ellipse over the normalized bounds unless the metafile is in review state, and editor painting
 * draws the base appearance only in certain paint states. The shape opts out of states, emphasis
 * animation, grouping and shape-type changes.
 */
using Zaldaren;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Windows.Forms;
using Zaldaren.Drawing;
using System;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Design;
using Zaldaren.Collections;
using Zaldaren.Globalization;
using Zaldaren.Design.ErrorList.Issues;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Model;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Basic;

namespace ElbeLia.Shapes
{
    [Serializable]
    public sealed class ClickableAreaOvalShape : OvalShape, IClickableAreaOvalShape
    {

		public const string LocalName = "clkAreaOval";
		protected override XName XName => LocalName;

		public override void Initialize(ISlideBase slide)
        {
            // Base initialization runs first, so the resource name assigned afterwards is the one
            // left in place.
            base.Initialize(slide);

            this.name = Properties.CaptureResources.Resources.OvalHotspot;
        }

        // Capture
        public void Initialize(ISlideBase slide, bool correct)
        {
            // Naming and base setup come first, then the hotspot appearance; correct selects
            // between the helper's correct and incorrect hotspot colors.
            this.Initialize(slide);

            ClickableAreaHelper.PopulateClickableShapeProperties(this, correct);
        }

        #region Constructors

        public ClickableAreaOvalShape()
            : base()
        {
        }

        public ClickableAreaOvalShape(ClickableAreaOvalShape other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
        }

        #endregion Constructors

        #region XSerializable Members
        public ClickableAreaOvalShape(XElement xelement, IXContext context)
            : base(xelement, context)
        {
        }

        #endregion XSerializable Members

        public override string PluralTriggerDescription => Properties.CaptureResources.Resources.TheHotspots;
        protected override string DefaultTypeName => Properties.CaptureResources.Resources.Hotspot;
        public override bool SupportsStates => false;
        public override bool SupportsEmphasisAnimation => false;
        public override bool IsVectored => true;
        public override bool CanGroup => false;
        protected override void OnScoringDataChanged(EventArgs e)
        {
            // After the base handles the change, the helper swaps fill and line colors only where
            // they still match the opposite default, so user-chosen colors survive; Invalidate
            // then requests a repaint with the new colors.
            base.OnScoringDataChanged(e);

            ClickableAreaHelper.UpdateCorrectIncorrectColor(this, GetScoringDataInstance().Correct);
            Invalidate();
        }

        #region ISerializable Members
        private ClickableAreaOvalShape(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion ISerializable Members

        public override bool CanChangeShapeType => false;
        public override ShapeGroup ShapeGroup => ShapeGroup.Hotspot;
        protected override Type LayerType => typeof(ClickableAreaOvalShapeLayer);
    }

    public sealed class ClickableAreaOvalShapeLayer : OvalShapeLayer
    {
        public override void GetVectorData(VectorDataArgs e, Zaldaren.Bridgewater.Player.Objects.bwSlideBase slide)
        {
            var vectorDataList = e.VectorData;
            System.Drawing.RectangleF rect = ImagingHelper.NormalizeRectangle(e.Bounds);

            // Bounds that are zero-width or zero-height after normalization emit nothing at all.
            if ((rect.Width != 0) && (rect.Height != 0))
            {
                MetafileState state = e.MetafileState;

                // With the Review bit set, the base layer's normal vector output is used instead
                // of the invisible hotspot.
                if ((state != null) && (state.Adornment & ShapeStateAdornment.Review) > 0)
                {
                    base.GetVectorData(e, slide);
                    return;
                }

                // The shape is marked hot with a transparent fill, so it receives clicks in the
                // player without being seen.
                e.VectorData.SetDefaultShapeHot();
                e.VectorData.StartSolidFill(System.Drawing.Color.Transparent);

                // The ellipse is drawn from the bounds normalized again, which gives the same
                // rectangle already held in rect.
                e.VectorData.DrawEllipse(ImagingHelper.NormalizeRectangle(e.Bounds));
            }
        }

        // This method is used by shape paint (when quizzing appears in edit mode).
        protected override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // The base appearance is painted only when PlusClickable is absent and at least one
            // holds: InteractionsAlways or ClickOnly, the Review adornment, or no AnyEvent state.
            // For example, AnyEvent set with none of the others paints nothing.
            bool onClickOnly = e.Contains(PaintState.InteractionsAlways) || e.Contains(PaintState.ClickOnly);
            // This direct cast throws InvalidCastException if e is not a PaintLayeredEventArgs;
            // the Tag is only used when it is a MetafileState.
            MetafileState state = ((PaintLayeredEventArgs)e).Tag as MetafileState;
            bool preview = (state != null) && ((state.Adornment & ShapeStateAdornment.Review) > 0);
            bool anyEvent = e.Contains(PaintState.AnyEvent);

            if (!e.Contains(PaintState.PlusClickable))
            {
                if (onClickOnly || preview || !anyEvent)
                {
                    base.OnPaintAppearance(e);
                }
            }
        }

        #region Constructors

        public ClickableAreaOvalShapeLayer(Layers layers, IShape shape) : base(layers, shape)
        {
        }

        #endregion Constructors
    }
}
