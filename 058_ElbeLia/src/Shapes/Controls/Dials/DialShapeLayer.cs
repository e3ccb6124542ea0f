/*
 * Provides the design-surface layer for a dial shape: it fixes the resize handles, tracks whether
 * the dial face is selected, and widens hit testing so clicks on the face start a move. A bit-flag
 * field holds the face-selected state, and changing that state raises a selection event for the
 * parent. Painting, shadow and appearance defer to the dial renderer and
 * DialPaintAppearanceService when the shape is a dial, and otherwise fall back to the base layer.
 */
namespace ElbeLia.Shapes.Controls.Dials
{
    using Zaldaren.Design;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Drawing.Imaging;
    using System.Drawing;
    using Zaldaren.Drawing;
    using System.Drawing.Drawing2D;

    public sealed class DialShapeLayer : DrawingShapeLayer
    {
        #region Private State handling

        /// <summary>
        /// Bit mask for the face-selected flag inside the state field; new flags need distinct
        /// bits.
        /// </summary>
        const int STATE_FACESELECTED = 0x0001;

        int state = 0;

        private bool GetDialState(int flag)
        {
            return ((state & flag) != 0);
        }

        private void SetDialState(int flag, bool value)
        {
            // Sets or clears only the given bit, e.g. state 0 with flag 0x0001 and true gives 1,
            // then false gives 0 again.
            state = (value) ? state | flag : state & ~flag;
        }

        #endregion
        #region Properties

        public IDialShape Dial
        {
            get
            {
                return this.Shape as IDialShape;
            }
        }

        public override Handles SizeHandles
        {
            get
            {
                // The getter ignores whatever the setter stored, so a dial always resizes by
                // corners with a locked aspect ratio.
                return Handles.FixAspectRatio | Handles.Corners | Handles.Adorners;
            }
            set
            {
                base.SizeHandles = value;
            }
        }

        internal bool IsFaceSelected
        {
            get
            {
                return GetDialState(STATE_FACESELECTED);
            }
            set
            {
                // Raises the event only on a real change, so setting the same value twice sends no
                // duplicate selection notification.
                if (IsFaceSelected != value)
                {
                    SetDialState(STATE_FACESELECTED, value);

                    // Because we are a dial shape.. all of this other
                    // code will select the overall dial THEN the parent
                    // SO if we set selection state LOCALLY we wont get
                    // a propper selection event.. because basically when shape
                    // selection or the layer selection event changes
                    // should trigger a property event.
                    this.NotifySelectionChanged(this.Shape, ShapeSelectionReason.SelectParent);
                }
            }
        }

        #endregion
        #region Constructors

        public DialShapeLayer(Layers layers, IShape shape)
            : base(layers, shape)
        {
        }

        #endregion
        #region Methods

        public void NotifySelectionChanged(IShape shape, ulong reason)
        {
            // A null shape yields event args with a null layer instead of dereferencing
            // shape.Layer.
            this.OnSelectionChanged((shape == null) ?
                new LayerSelectionEventArgs(null, reason) :
                new LayerSelectionEventArgs(shape.Layer, reason));
        }

        #endregion
        #region Overrides

        #region Layout

        /// <summary>
        /// Dials keep their own size, so autofit is switched off.
        /// </summary>
        protected override bool SupportsAutofit => false;

        #endregion
        #region Hit testing

        protected override DragEdge GetDragEdge(int x, int y)
        {
            // The base edge wins; the face test only fills in when the base found no edge.
            DragEdge edge = base.GetDragEdge(x, y);

            IDialShapeRenderer dialShapeRenderer = this.Shape.Renderer as IDialShapeRenderer;
            if (dialShapeRenderer != null)
            {
                if (edge == DragEdge.None)
                {
                    // A point inside the face rectangle at the current draw location counts as a
                    // move grip, so the face can be dragged.
                    if (dialShapeRenderer.GetFaceRectangle(this.DrawLocation).Contains(x, y))
                    {
                        edge = DragEdge.Move;
                    }
                }
            }

            return edge;
        }

        #endregion
        #region Paint and Appearance

        /// <summary>
        /// The result covers both the base box and the normalized area rectangle, so it is never
        /// smaller than the base box.
        /// </summary>
        protected override RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
        {
            // Start with the standard bounding box as the large mode uses the 
            // same bounding box as the default dial
            RectangleF standardBoundingBox = base.UnrotatedBoundingBox(zoomScaleFactor);

            // We want the small mode to paint with this same bounding box area 
            // to keep things simple in the canvas layer update
            standardBoundingBox = RectangleFExtensions.Union(standardBoundingBox, ImagingHelper.NormalizeRectangle(AreaRectangle(standardBoundingBox, 0f)));

            return standardBoundingBox;
        }

        protected override GraphicsPath GetInnerShadowPath(PaintState paintState, RectangleF bounds)
        {
            IDialShape dialShape = this.Shape as IDialShape;
            IDialShapeRenderer dialShapeRenderer = this.Renderer as IDialShapeRenderer;

            // If either the shape or the renderer is not a dial, the base shadow path is used.
            if (dialShape == null || dialShapeRenderer == null)
            {
                return base.GetInnerShadowPath(paintState, bounds);
            }

            return DialPaintAppearanceService.GetInnerShadowGraphicsPath(paintState, bounds, dialShape);
        }

        protected override IAppearance GetAppearanceOverride(PaintState paintState, IAppearance appearance)
        {
            IDialShape dialShape = appearance.Callback as IDialShape;
            // The appearance is returned unchanged unless its callback is a dial shape.
            if (dialShape == null)
            {
                return appearance;
            }

            return DialPaintAppearanceService.GetAppearanceForPaintState(paintState, dialShape);
        }

        protected override void OnPaintShapeLayer(PaintLayerEventArgs e)
        {
            // The layer paints twice, first with Emphasize2 set and then with it cleared, so the
            // second, normal pass draws over the emphasized one.
            e.SetPaintState(PaintState.Emphasize2, true);
            base.OnPaintShapeLayer(e);
            e.SetPaintState(PaintState.Emphasize2, false);

            base.OnPaintShapeLayer(e);
        }

        #endregion
        #endregion
    }
}
