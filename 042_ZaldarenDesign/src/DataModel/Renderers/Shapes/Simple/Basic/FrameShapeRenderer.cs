/*
 * Renders a rectangular frame: an outer rectangle with a concentric rectangular hole, inset by one
 * thickness on all four sides. The thickness is stored relative to the shape's shorter side and
 * capped at 0.5, or at 0 when either side is zero. It is read through GetFrameWidth, which uses
 * the placeholder renderer's model until VertexSet is true. A single handle on the top edge drives
 * it: HandleContains sets the drag state, and SetHandlePos turns the pointer's x position into a
 * relative value for the undo-aware FrameWidth setter. GetMargins reports the same thickness in
 * whole pixels, and the non-generic class fixes the model type.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public class FrameShapeRenderer : FrameShapeRenderer<FrameShapeRendererModel>
    {
        internal FrameShapeRenderer(IShape shape, FrameShapeRendererModel model)
            : base(shape, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="FrameShapeRenderer"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data. </param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        protected FrameShapeRenderer(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public class FrameShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IFrameShapeRenderer
        where TModel : FrameShapeRendererModel, new()
    {
        #region Types
        /// <summary>
        /// Restore snapshot holding only the frame width, created by GetRestoreState.
        /// </summary>
        private sealed class FrameShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float FrameWidth { get; set; }
        }
        #endregion


        #region SerializableMembers

        /// <summary>
        /// Serialization constants.
        /// </summary>
        private static class SerializationConstants
        {
            public const string FrameWidth = "framewidth";
        }

        #endregion
        #region Constants

        /// <summary>
        /// Private drag-state id, set by HandleContains and read by SetHandlePos.
        /// </summary>
        const int STATE_DRAGGINGFRAMEWIDTH = 1;

        #endregion
        #region Members

        /// <summary>
        /// Passed by ref to BeginUndoGrouping for every FrameWidth change until Commit resets it to
        /// null.
        /// </summary>
        private IUndoGroup frameWidthHistory;

        #endregion

        public override void Commit()
        {
            base.Commit();
            frameWidthHistory = null;
        }

        #region Properties
        /// <summary>
        /// Gets or sets the width of the frame. This is a percentage value
        /// (from 0 to maximum), relative to the minimum dimension.
        /// </summary>
        public float FrameWidth
        {
            get
            {
                return GetFrameWidth(Bounds);
            }
            set
            {                
                float maxval = MaximumValue;
                // Clamps to [0, MaximumValue] before the comparison, so an unchanged clamped value
                // records no undo step.
                MathEx.Constrain(ref value, 0, maxval);

                if (Model.FrameWidth.Value.Equal(value) == false)
                {
                    using (UndoManager?.BeginUndoGrouping(ref frameWidthHistory, Resources.ResizeObject))
                    {
                        // Writes a (frame width, vertex set) pair and calls MakeDirty(true); the
                        // getter reads the current pair. Passing (value, true) marks an explicit
                        // edit as VertexSet.
                        this.RegisterUndo(oldValue =>
                        {
                            Model.FrameWidth = oldValue.Item1;
                            Model.VertexSet = oldValue.Item2;
                            MakeDirty(true);
                        },
                        () =>
                        {
                            return (Model.FrameWidth.Value, Model.VertexSet.Value);
                        }
                        , (value, true));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the frame width from bounds.
        /// </summary>
        /// <returns>The frame width from bounds.</returns>
        /// <param name="bounds">Bounds.</param>
        public float GetFrameWidth(RectangleF bounds)
        {
            // The bounds argument does not affect the result, because the cap comes from
            // MaximumValue, which uses the shape's own Width and Height.
            float maxval = MaximumValue;

            float frameWidth = Model.FrameWidth;
            if (VertexSet == false)
            {
                if (PlaceholderRenderer is IModelElementProvider mp)
                {
                    if (mp.Model is FrameShapeRendererModel frm)
                    {
                        frameWidth = frm.FrameWidth;
                    }
                }

            }

            return Math.Min(frameWidth, maxval);
        }

        public float GetFrameWidthPixels(RectangleF bounds)
        {
            // Absolute sizes are used, so the result is non-negative even for flipped bounds. For
            // example, -200x100 with FrameWidth 0.3 gives 30.
            return GetMinimumDimension(bounds.Width, bounds.Height) * GetFrameWidth(bounds);
        }

        /// <summary>
        /// Gets the minimum dimension of the shape.
        /// </summary>
        /// <value>The minimum dimension.</value>
        private float MinimumDimension
        {
            get
            {
                return GetMinimumDimension(Width, Height);
            }
        }

        private static float GetMinimumDimension(float width, float height)
        {
            return Math.Min(Math.Abs(width), Math.Abs(height));
        }

        /// <summary>
        /// Gets the maximum value that can be assigned to FrameWidth
        /// depending on the minimum dimension.
        /// </summary>
        /// <value>The maximum value.</value>
        private float MaximumValue
        {
            get
            {
                // A zero width or height forces the cap to 0, which makes GetFrameWidth return at
                // most 0. Any other size gets 0.5, where the insets from opposite sides meet along
                // the shorter side.
                if (MinimumDimension.Equal(0.0f))
                {
                    return 0;
                }

                return 0.5F;
            }
        }

        private PointF FrameWidthCore
        {
            get
            {
                return GetFrameWidthCore(this.Layer.DrawLocation);
            }
        }

        private PointF GetFrameWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float x = r.Left;
            // GetFrameWidthPixels is never negative for a non-negative frame width, so the
            // direction is chosen here: the handle moves right from Left in a normal rectangle and
            // left in a flipped one.
            if (r.Width >= 0)
            {
                x += GetFrameWidthPixels(bounds);
            }
            else
            {
                x -= GetFrameWidthPixels(bounds);
            }

            return new PointF(x, r.Top);
        }

        /// <summary>
        /// Gets the bounding rectangle around the FrameWidthCore point.
        /// </summary>
        /// <value>The frame width rectangle.</value>
        private Rectangle FrameWidthRectangle
        {
            get
            {
                Point p = Point.Round(FrameWidthCore);

                // Builds a 12x12 hit box centred on the rounded handle point.
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }
        #endregion

        #region DrawingShapeRenderer Overrides
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[]{
                GetFrameWidthCore(r),
            };
        }

        protected override bool HandleContains(int x, int y)
        {
            bool b = FrameWidthRectangle.Contains(x, y);

            if (b)
            {
                // A hit is reported either way, but the drag state is raised only while a vertex
                // drag is in progress.
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGFRAMEWIDTH, b);
                }

                return true;
            }

            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGFRAMEWIDTH))
            {
                // The signed shorter side undoes the direction choice in GetFrameWidthCore. With
                // Left 10, bounds 200x100 and p.X 40 the result is 30 / 100 = 0.3, while a point
                // left of Left gives a negative value that the setter clamps to 0.
                float minimumDimension = GetMinimumDimension(r.Width, r.Height);
                if (r.Width < 0)
                {
                    minimumDimension *= -1;
                }

                FrameWidth = (p.X - r.Left) / minimumDimension;
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);

            // The outer rectangle is traced top-left, top-right, bottom-right, bottom-left.
            path.AddLines(new PointF[]{
                new PointF(r.Left, r.Top),
                new PointF(r.Right, r.Top),
                new PointF(r.Right, r.Bottom),
                new PointF(r.Left, r.Bottom)
            });
            path.CloseFigure();

            float frameWidth = GetFrameWidthPixels(r);
            // The negative inflate shrinks each side by the pixel thickness; for example, 200x100
            // with 30 pixels leaves 140x40.
            r.Inflate(-frameWidth, -frameWidth);

            // Only one positive side is needed, so 200x100 at the 0.5 cap (50 pixels) leaves 100x0
            // and still adds a flat inner figure.
            if (r.Width > 0 || r.Height > 0)
            {
                // The inner rectangle is traced in the opposite direction to the outer one, so it
                // forms a hole under both the alternate and the winding fill modes.
                path.AddLines(new PointF[]{
                    new PointF(r.Left, r.Top),
                    new PointF(r.Left, r.Bottom),
                    new PointF(r.Right, r.Bottom),
                    new PointF(r.Right, r.Top)
                });
                path.CloseFigure();
            }
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);
            // The path is filled and outlined before TransformPath runs; SetPath then keeps the
            // transformed path.
            FillAndOutlinePath(e, path, r);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// All four sides are set to the frame width, rounded up to whole pixels.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            // Calculate max margin
            int frameWidth = (int)Math.Ceiling(GetFrameWidthPixels(bounds));
            // Example: 12.3 pixels becomes 13 on every side. The margins object passed in is
            // modified and returned.
            margins.Left = frameWidth;
            margins.Right = frameWidth;
            margins.Top = frameWidth;
            margins.Bottom = frameWidth;
            return margins;
        }

        #endregion

        internal FrameShapeRenderer(IShape shape, TModel model)
            : base(shape, model)
        {
        }

        #region Serialization       
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameShapeRenderer&lt;TModel&gt;"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data. </param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        protected FrameShapeRenderer(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region RestoreState

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new FrameShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is FrameShapeRendererRestoreState fbrs)
            {
                fbrs.FrameWidth = Model.FrameWidth;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is FrameShapeRendererRestoreState fbrs)
            {
                // Only the frame width is compared; if it differs from the model after the base
                // restore, MakeDirty(true) is called.
                if (fbrs.FrameWidth.Equal(Model.FrameWidth) == false)
                {
                    MakeDirty(true);
                }
            }
        }

        #endregion

        #region LegacySerialization
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Handles one entry per call once the base declines it; the model is written only when
            // the entry matches the frame width key.
            if (base.LegacySetObjectData(entry, c, context)) return true;

            // Get float, but if it's not there, return default.
            float framewidth = 0; // Default to zero in case serialization isn't found.
            if (Serialization.GetSingle(entry, c, SerializationConstants.FrameWidth, ref framewidth))
            {
                Model.FrameWidth = framewidth;
                return true;
            }

            return false;
        }
        #endregion

    }
}
