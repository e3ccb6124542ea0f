/*
 * Renders a plus-shaped cross whose arm inset, the cross width, is a fraction of the shorter side
 * capped at 0.5; one handle lets the user drag it. The width is read from the model, or from the
 * placeholder renderer while this renderer's vertex is not set. It is written through an
 * undo-grouped setter that also marks the vertex as set. Handle hit-testing sets a dragging state,
 * which SetHandlePos reads to turn the pointer position back into a fraction. Restore points, a
 * legacy deserialization entry and Commit handle the rest of the renderer's state.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design.Shapes;
using Zaldaren.Utility;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    /// <summary>
    /// Represents a <see cref="DrawingShapeRenderer{T}"/> that wraps a
    /// <see cref="CrossShapeRendererModel"/> and implements the
    /// <see cref="ICrossShapeRenderer"/> interface.
    /// </summary>
    [Serializable]
    public sealed class CrossShapeRenderer : DrawingShapeRenderer<CrossShapeRendererModel>, ICrossShapeRenderer
    {
        #region Constants

        /// <summary>
        /// This state flag is set by HandleContains during a vertex drag and checked by
        /// SetHandlePos.
        /// </summary>
        private const int STATE_DRAGGINGCROSSWIDTH = 1;

        #endregion

        #region Variables

        /// <summary>
        /// Passed by reference to BeginUndoGrouping on each CrossWidth change and reset to null in
        /// Commit, so changes made between two commits can share one undo group.
        /// </summary>
        private IUndoGroup crossWidthHistory;

        /// <summary>
        /// The cap does not depend on the bounds, so the effective cross width is at most half of
        /// the shorter side.
        /// </summary>
        private float GetMaximumRelativeCrossWidth(RectangleF bounds)
        {
            return 0.5f;
        }

        public override void Commit()
        {
            base.Commit();
            this.crossWidthHistory = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The getter returns the capped effective width for the renderer's current bounds.
        /// </summary>
        public float CrossWidth
        {
            get
            {
                return GetCrossWidth(this.Bounds);
            }
            set
            {
                // Clamps the new value to the range 0 to 0.5, so 0.7 becomes 0.5. Returns early
                // when the model already holds that value, so no undo entry is recorded.
                float mrcw = GetMaximumRelativeCrossWidth(this.Bounds);

                MathEx.Constrain(ref value, 0, mrcw);

                // if nothing changed, return
                if (FloatingPointHelper.Equal((float)this.Model.CrossWidth, value))
                    return;


                using (this.UndoManager?.BeginUndoGrouping(ref this.crossWidthHistory, Properties.Resources.ResizeObject))
                {
                    // The undo action writes a (width, vertex-set) pair and marks the renderer
                    // dirty. The current pair is captured for undo. The new pair sets VertexSet to
                    // true, so GetCrossWidth stops falling back to the placeholder.
                    this.RegisterUndo(((float, bool) oldValue) =>
                    {
                        this.Model.CrossWidth = oldValue.Item1;
                        this.Model.VertexSet = oldValue.Item2;
                        MakeDirty(true);
                    }, () => (this.Model.CrossWidth.Value, this.Model.VertexSet.Value), (value, true), nameof(CrossWidth));
                }
            }
        }


        /// <summary>
        /// Returns the model value, replaced by the placeholder's CrossWidth when VertexSet is
        /// false and the placeholder is a cross renderer, then capped at the maximum.
        /// </summary>
        public float GetCrossWidth(RectangleF bounds)
        {
            float mrcw = GetMaximumRelativeCrossWidth(bounds);
            SingleValue cw = this.Model.CrossWidth;
            if (!VertexSet)
            {
                ICrossShapeRenderer r = this.PlaceholderRenderer as ICrossShapeRenderer;
                if (r != null)
                    cw = r.CrossWidth;
            }
            return Math.Min((float)cw, mrcw);
        }


        #region Movement Handles

        /// <summary>
        /// Returns the shorter side of the normalized bounds, negated when the width is negative so
        /// that pixel distances from Left still point inward.
        /// </summary>
        private float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
            float d = Math.Min(r.Width, r.Height);
            d = GetFlippedRelativeDimension(d, bounds);
            return d;
        }

        private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float rd = relativeDimension;

            if (bounds.Width < 0)
                rd *= -1.0f;

            return rd;
        }

        private PointF CrossWidthCore
        {
            get
            {
                return GetCrossWidthCore(this.Shape.Layer.DrawLocation);
            }
        }

        /// <summary>
        /// For example, 200 by 100 bounds with a width of 0.25 give 100 * 0.25 = 25 pixels.
        /// </summary>
        private float GetCrossWidthInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetCrossWidth(bounds);
        }

        /// <summary>
        /// Places the handle on the top edge, the cross width in pixels from Left.
        /// </summary>
        private PointF GetCrossWidthCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            return new PointF(r.Left + GetCrossWidthInPixels(bounds), r.Top);
        }

        /// <summary>
        /// Defines a 12 by 12 hit box centred on the rounded handle point, measured in the layer's
        /// draw location.
        /// </summary>
        private Rectangle CrossWidthRectangle
        {
            get
            {
                Point cwp = Point.Round(this.CrossWidthCore);
                return new Rectangle(cwp.X - 6, cwp.Y - 6, 12, 12);
            }
        }

        #endregion

        #region DrawingShapeRenderer

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] { 
                    GetCrossWidthCore(r)
                    };
        }

        /// <summary>
        /// A hit always returns true, but it enters the dragging state only while a vertex drag is
        /// in progress.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            if (CrossWidthRectangle.Contains(x, y))
            {
                if (this.IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGCROSSWIDTH, true);
                }

                return true;
            }
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGCROSSWIDTH))
            {
                // Does the reverse of GetCrossWidthCore. A pointer 40 pixels right of Left with a
                // relative dimension of 100 sets 0.4; the setter clamps anything beyond 0.5.
                this.CrossWidth = (p.X - r.Left) / GetRelativeDimension(r);
            }
        }

        #endregion

        #endregion

        #region Overrides

        #region DrawingShapeRenderer

        /// <summary>
        /// Outlines the cross as one 12-point polygon: the rectangle with a square of side
        /// crossWidth cut from each corner. The bounds are normalized first, so the insets are
        /// computed on a positive-size rectangle whatever the flip.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF r = ImagingHelper.NormalizeRectangle(bounds);
            float crossWidth = GetCrossWidthInPixels(r);

            PointF[] points = new PointF[] {
                    new PointF(r.Left + crossWidth, r.Top),
                    new PointF(r.Left + crossWidth, r.Top + crossWidth),
                    new PointF(r.Left, r.Top + crossWidth),
                    new PointF(r.Left, r.Bottom - crossWidth),
                    new PointF(r.Left + crossWidth, r.Bottom - crossWidth),
                    new PointF(r.Left + crossWidth, r.Bottom),
                    new PointF(r.Right - crossWidth, r.Bottom),
                    new PointF(r.Right - crossWidth, r.Bottom - crossWidth),
                    new PointF(r.Right, r.Bottom - crossWidth),
                    new PointF(r.Right, r.Top + crossWidth),
                    new PointF(r.Right - crossWidth, r.Top + crossWidth),
                    new PointF(r.Right - crossWidth, r.Top)
                };

            path.AddPolygon(points);
        }

        /// <summary>
        /// Fills and outlines the polygon against normalized bounds, then transforms and stores it.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();

            AddToPath(path, e.Bounds);
            RectangleF r = ImagingHelper.NormalizeRectangle(e.Bounds);

            FillAndOutlinePath(e, path, r);

            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        #endregion

        #endregion

        #region Constructors

        internal CrossShapeRenderer(IShape shape, CrossShapeRendererModel model)
            : base(shape, model)
        {
        }

        #endregion

        #region Serializable Constructor

        /// <summary>
        /// Deserializes a <see cref="CrossShapeRenderer"/> from the specified <see cref="SerializationInfo"/>
        /// and <see cref="StreamingContext"/> instances.
        /// </summary>
        /// <param name="info">Container for the data required for serialization.</param>
        /// <param name="context">Contains the source and destination of the serialized stream.</param>
        private CrossShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Backup / Restore support

        /// <summary>
        /// Holds the model's cross width as part of a restore point.
        /// </summary>
        private sealed class CrossShapeRendererRestoreState : ShapeRendererRestoreState
        {
            #region Properties

            public float CrossWidth { get; set; }

            #endregion
        }

        /// <summary>
        /// Supplies this subclass so that SaveRestorePoint has a place to keep the cross width.
        /// </summary>
        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new CrossShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            CrossShapeRendererRestoreState shapeRenderState = rstate as CrossShapeRendererRestoreState;
            if (shapeRenderState != null)
            {
                shapeRenderState.CrossWidth = (float)this.Model.CrossWidth;
            }
        }

        /// <summary>
        /// Marks the renderer dirty when the model's cross width differs from the saved one.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);

            CrossShapeRendererRestoreState shapeRenderState = rstate as CrossShapeRendererRestoreState;
            if (shapeRenderState != null)
            {
                if (!FloatingPointHelper.Equal(shapeRenderState.CrossWidth, (float)this.Model.CrossWidth))
                {
                    MakeDirty(true);
                }
            }
        }

        #endregion

        #region Legacy Methods

        #region Serialization

        /// <summary>
        /// Serialization constants.
        /// </summary>
        private static class SerializationConstants
        {
            /// <summary>
            /// The <see cref="Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic.CrossShapeRendererModel.CrossWidth"/> 
            /// property.
            /// </summary>
            public const string CrossWidth = "crosswidth";

        }

        /// <summary>
        /// Base entries are tried first. Otherwise a crosswidth entry is written straight to the
        /// model, bypassing the CrossWidth setter and its undo. Returning false leaves the entry
        /// unhandled.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            float value = 0;

            if (Serialization.GetSingle(entry, c, SerializationConstants.CrossWidth, ref value))
            {
                this.Model.CrossWidth = value;
                return true;
            }

            return false;
        }


        #endregion

        #endregion
    }
}
