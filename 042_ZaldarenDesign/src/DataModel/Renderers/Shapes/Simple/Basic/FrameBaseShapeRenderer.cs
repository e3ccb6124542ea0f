/*
 * Provides the shared logic for shapes whose outline is a polygon controlled by two frame
 * thicknesses, one horizontal and one vertical. Both are stored in the model relative to the
 * shorter side of the bounds. Each is turned into pixels by multiplying by that side, signed so it
 * follows a flipped rectangle. Derived classes supply the polygon through GetPoints and may narrow
 * the upper limits, and AddToPath passes them the normalized bounds and the pixel thicknesses. Two
 * handles sit on the top and left edges: HandleContains records which one is grabbed, and
 * SetHandlePos turns the dragged point back into a relative value through the undo-aware setters.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public abstract class FrameBaseShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IFrameBaseShapeRenderer
        where TModel : FrameBaseShapeRendererModel, new()
    {
        /// <summary>
        /// Snapshot type returned by GetRestoreState. SaveRestorePoint records the model's two
        /// frame values in it alongside the base state, and OnRestored compares against them.
        /// </summary>
        private sealed class FrameBaseShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float FrameWidth { get; set; }
            public float FrameHeight { get; set; }

        }

        #region SerializableMembers

        /// <summary>
        /// Serialization constants.
        /// </summary>
        private static class SerializationConstants
        {
            public const string FrameWidth = "framewidth";
            public const string FrameHeight = "frameheight";
        }


        #endregion

        #region Constants

        /// <summary>
        /// Drag-state ids for SetState/GetState. HandleContains raises them for the grabbed handle,
        /// and SetHandlePos reads them to decide which setter the drag point feeds.
        /// </summary>
        protected const int STATE_DRAGGINGFRAMEWIDTH = 1;
        protected const int STATE_DRAGGINGFRAMEHEIGHT = 2;

        #endregion

        #region Members

        /// <summary>
        /// Held between changes and passed by ref to BeginUndoGrouping for the matching property,
        /// so repeated changes before a commit use the same field. Commit resets both to null.
        /// </summary>
        private IUndoGroup frameWidthHistory;
        private IUndoGroup frameHeightHistory;
        /// <summary>
        /// Returns the polygon vertices for the normalized rectangle r. AddToPath passes
        /// thicknesses already converted to pixels, so implementations work in drawing units rather
        /// than relative values.
        /// </summary>
        public abstract PointF[] GetPoints(RectangleF r, float frameWidth, float frameHeight);

        public override void Commit()
        {
            base.Commit();
            // Clearing both groups after the base commit means the next frame change starts from a
            // null group instead of the one used before the commit.
            frameWidthHistory = null;
            frameHeightHistory = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the width of the frame. This is a relative value
        /// (from 0 to the maximum relative frame width), relative to the minimum dimension.
        /// </summary>
        public float FrameWidth
        {
            get
            {
                return GetFrameWidth(Bounds);
            }
            set
            {
                // The value is clamped before the comparison, so a negative drag result becomes 0
                // and a value past the limit becomes the limit. An unchanged clamped value records
                // no undo step.
                float maxval = GetMaximumRelativeFrameWidth(Bounds);
                MathEx.Constrain(ref value, 0, maxval);

                if (Model.FrameWidth.Value.Equal(value) == false)
                {
                    // With no UndoManager the conditional access yields null, and the using block
                    // then disposes nothing; RegisterUndo is still called.
                    using (UndoManager?.BeginUndoGrouping(ref frameWidthHistory, Resources.ResizeObject))
                    {
                        // The first lambda writes a (frame width, vertex set) pair into the model
                        // and calls MakeDirty(true), and the second reads the current pair.
                        // Because (value, true) is the pair for this change, an explicit edit also
                        // sets VertexSet, which stops GetFrameWidth from reading the placeholder's
                        // value.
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
        /// The limit is in units of the shorter side, so a wide rectangle lets the frame span its
        /// whole width. For example, 200x100 gives 2 (200 pixels), while a square or tall rectangle
        /// gives 1.
        /// </summary>
        protected virtual float GetMaximumRelativeFrameWidth(RectangleF bounds)
        {
            var bnds = ImagingHelper.NormalizeRectangle(bounds);
            if (bnds.Width > bnds.Height)
            {
                return bnds.Width / bnds.Height;
            }

            return 1;
        }

        /// <summary>
        /// Gets the frame width from bounds.
        /// </summary>
        /// <returns>The frame width from bounds.</returns>
        /// <param name="bounds">Bounds.</param>
        public float GetFrameWidth(RectangleF bounds)
        {
            float maxval = GetMaximumRelativeFrameWidth(bounds);

            float frameWidth = Model.FrameWidth;
            // Until VertexSet is true, the value comes from the placeholder renderer's model when
            // that model is a FrameBaseShapeRendererModel; otherwise it comes from this model.
            if (VertexSet == false)
            {
                if (PlaceholderRenderer is IModelElementProvider mp)
                {
                    if (mp.Model is FrameBaseShapeRendererModel frm)
                    {
                        frameWidth = frm.FrameWidth;
                    }
                }

            }

            // Only an upper clamp is applied on read; the setter is what also clamps at 0.
            return Math.Min(frameWidth, maxval);
        }

        /// <summary>
        /// Gets or sets the height of the frame. This is a relative value
        /// (from 0 to the maximum relative frame height), relative to the minimum dimension.
        /// </summary>
        public float FrameHeight
        {
            get
            {
                return GetFrameHeight(Bounds);
            }
            set
            {                
                float maxval = GetMaximumRelativeFrameHeight(Bounds);
                MathEx.Constrain(ref value, 0, maxval);


                if (Model.FrameHeight.Value.Equal(value) == false)
                {
                    using (UndoManager?.BeginUndoGrouping(ref frameHeightHistory, Resources.ResizeObject))
                    {
                        this.RegisterUndo(oldValue =>
                        {
                            Model.FrameHeight = oldValue.Item1;
                            Model.VertexSet = oldValue.Item2;
                            MakeDirty(true);
                        },
                        () =>
                        {
                            return (Model.FrameHeight.Value, Model.VertexSet.Value);
                        }
                        , (value, true));
                    }
                }
            }
        }

        /// <summary>
        /// Mirror of GetMaximumRelativeFrameWidth: 100x300 gives 3, while a square or wide
        /// rectangle gives 1.
        /// </summary>
        protected virtual float GetMaximumRelativeFrameHeight(RectangleF bounds)
        {
            var bnds = ImagingHelper.NormalizeRectangle(bounds);
            if (bnds.Height > bnds.Width)
            {
                return bnds.Height / bnds.Width;
            }

            return 1;
        }

        /// <summary>
        /// Gets the frame height from bounds.
        /// </summary>
        /// <returns>The frame height from bounds.</returns>
        /// <param name="bounds">Bounds.</param>
        public float GetFrameHeight(RectangleF bounds)
        {
            // Uses the same source selection and upper clamp as GetFrameWidth, with the height
            // fields.
            float maxval = GetMaximumRelativeFrameHeight(bounds);

            float frameHeight = Model.FrameHeight;
            if (VertexSet == false)
            {
                if (PlaceholderRenderer is IModelElementProvider mp)
                {
                    if (mp.Model is FrameBaseShapeRendererModel frm)
                    {
                        frameHeight = frm.FrameHeight;
                    }
                }

            }

            return Math.Min(frameHeight, maxval);
        }

        /// <summary>
        /// Gets the minimum dimension of the specified bounds.
        /// </summary>
        /// <returns>The minimum dimension.</returns>
        /// <param name="bounds">Bounds.</param>
        protected virtual float GetRelativeDimension(RectangleF bounds)
        {
            // The shorter side of the normalized rectangle is the unit that every relative frame
            // value is measured in.
            var norm = ImagingHelper.NormalizeRectangle(bounds);
            return Math.Min(norm.Width, norm.Height);
        }

        /// <summary>
        /// Carries the sign of bounds.Width, so in a horizontally flipped rectangle the handle and
        /// drag conversion run leftward from Left. For example, width -200 and height 100 give
        /// -100.
        /// </summary>
        protected virtual float GetRelativeFrameWidthDimension(RectangleF bounds)
        {
            float width = GetRelativeDimension(bounds);
            if (bounds.Width < 0)
            {
                width *= -1;
            }

            return width;
        }

        /// <summary>
        /// Carries the sign of bounds.Height, so a vertically flipped rectangle measures the height
        /// handle upward from Top.
        /// </summary>
        protected virtual float GetRelativeFrameHeightDimension(RectangleF bounds)
        {
            float height = GetRelativeDimension(bounds);
            if (bounds.Height < 0)
            {
                height *= -1;
            }

            return height;
        }

        /// <summary>
        /// The handle position in the layer's current draw rectangle, used for hit-testing instead
        /// of the bounds passed to GetHandlePoints.
        /// </summary>
        private PointF FrameWidthCore
        {
            get
            {
                return GetFrameWidthCore(this.Layer.DrawLocation);
            }
        }

        /// <summary>
        /// Example: 200x100 bounds with FrameWidth 0.3 give 100 * 0.3 = 30 pixels; with a width of
        /// -200 the result is -30.
        /// </summary>
        protected virtual float GetFrameWidthInPixels(RectangleF bounds)
        {
            return GetRelativeFrameWidthDimension(bounds) * GetFrameWidth(bounds);
        }

        /// <summary>
        /// The width handle sits on the top edge, offset from Left by the signed pixel thickness.
        /// </summary>
        protected virtual PointF GetFrameWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float width = GetFrameWidthInPixels(bounds);

            return new PointF(r.Left + width, r.Top);
        }

        /// <summary>
        /// Gets the bounding rectangle around the FrameWidthCore point.
        /// </summary>
        /// <value>The frame width rectangle.</value>
        protected Rectangle FrameWidthRectangle
        {
            get
            {
                // Builds a 12x12 hit box centred on the rounded handle point.
                Point p = Point.Round(FrameWidthCore);

                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        private PointF FrameHeightCore
        {
            get
            {
                return GetFrameHeightCore(this.Layer.DrawLocation);
            }
        }

        protected virtual float GetFrameHeightInPixels(RectangleF bounds)
        {
            return GetRelativeFrameHeightDimension(bounds) * GetFrameHeight(bounds);
        }

        /// <summary>
        /// The height handle sits on the left edge, offset from Top by the signed pixel thickness.
        /// </summary>
        protected virtual PointF GetFrameHeightCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float height = GetFrameHeightInPixels(r);

            return new PointF(r.Left, r.Top + height);
        }

        /// <summary>
        /// Gets the bounding rectangle around the FrameHeightCore point.
        /// </summary>
        /// <value>The frame height rectangle.</value>
        protected Rectangle FrameHeightRectangle
        {
            get
            {
                Point p = Point.Round(FrameHeightCore);
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }
        #endregion

        #region DrawingShapeRenderer Overrides
        /// <summary>
        /// Handle order is the width handle first, then the height handle.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[]{
                GetFrameWidthCore(r),
                GetFrameHeightCore(r)
            };
        }

        protected override bool HandleContains(int x, int y)
        {
            // Both boxes can contain the point when the handles overlap; with both thicknesses at
            // 0, for example, both sit at the top-left corner and both drag states get set.
            bool b0 = FrameWidthRectangle.Contains(x, y);
            bool b1 = FrameHeightRectangle.Contains(x, y);

            if (b0 || b1)
            {
                // A hit is reported even when no vertex drag is in progress, but drag states
                // change only during one.
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGFRAMEWIDTH, b0);
                    SetState(STATE_DRAGGINGFRAMEHEIGHT, b1);
                }

                return true;
            }

            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGFRAMEWIDTH))
            {
                // Inverse of GetFrameWidthInPixels. With Left 10, bounds 200x100 and p.X 40, this
                // gives (40 - 10) / 100 = 0.3, which the setter then clamps.
                FrameWidth = (p.X - r.Left) / GetRelativeFrameWidthDimension(r);
            }

            // This is a separate check rather than an else, so when both states are set a single
            // drag updates both thicknesses.
            if (GetState(STATE_DRAGGINGFRAMEHEIGHT))
            {
                FrameHeight = (p.Y - r.Top) / GetRelativeFrameHeightDimension(r);
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            // Thicknesses are computed from the normalized rectangle, so GetPoints receives
            // non-negative pixel sizes for non-negative stored values.
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
            float frameWidth = GetFrameWidthInPixels(r);
            float frameHeight = GetFrameHeightInPixels(r);

            var points = GetPoints(r, frameWidth, frameHeight);
            path.AddPolygon(points);
            path.CloseAllFigures();


            // Warp receives both the raw and the normalized bounds once the polygon is in the
            // path.
            Warp(path, bounds, r);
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

        #endregion

        protected FrameBaseShapeRenderer(IShape shape, TModel model)
            : base(shape, model)
        {

        }

        #region Serialization       
        /// <summary>
        /// Initializes a new instance of the <see cref="FrameBaseShapeRenderer&lt;TModel&gt;"/> class.
        /// </summary>
        /// <param name="info">The <see cref="SerializationInfo" /> to populate with data. </param>
        /// <param name="context">The destination (see <see cref="StreamingContext" />) for this serialization.</param>
        protected FrameBaseShapeRenderer(System.Runtime.Serialization.SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
        #endregion

        #region RestoreState

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            // Returning the derived snapshot type is what lets the type tests in SaveRestorePoint
            // and OnRestored find the frame fields.
            return new FrameBaseShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is FrameBaseShapeRendererRestoreState fbrs)
            {
                fbrs.FrameWidth = Model.FrameWidth;
                fbrs.FrameHeight = Model.FrameHeight;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is FrameBaseShapeRendererRestoreState fbrs)
            {
                // The snapshot is only compared, never written back: if either value differs from
                // the model after the base restore, the renderer is marked dirty.
                if (fbrs.FrameWidth.Equal(Model.FrameWidth) == false ||
                    fbrs.FrameHeight.Equal(Model.FrameHeight) == false)
                {
                    MakeDirty(true);
                }
            }
        }

        #endregion

        #region LegacySerialization
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Called once per serialized entry. The base gets first claim, then the entry is
            // matched against the frame width key and then the frame height key; true means the
            // entry was consumed.
            if (base.LegacySetObjectData(entry, c, context)) return true;

            float framewidth = 0; // Default to zero in case serialization isn't found.
            // The zero default reaches the model only when GetSingle reports a match.
            if (Serialization.GetSingle(entry, c, SerializationConstants.FrameWidth, ref framewidth))
            {
                Model.FrameWidth = framewidth;
                return true;
            }

            float frameheight = 0; // Default to zero in case serialization isn't found.
            if (Serialization.GetSingle(entry, c, SerializationConstants.FrameHeight, ref frameheight))
            {
                Model.FrameHeight = frameheight;
                return true;
            }

            return false;
        }
        #endregion


    }
}
