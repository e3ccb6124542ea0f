/*
 * Stores one relative offset on the model and exposes it as an undoable Offset property, kept
 * between MinimumRelativeOffset and a subclass-defined maximum for the current bounds. Pixel
 * distances are that offset times the relative dimension, which is the smaller side of the bounds
 * passed through a subclass hook. One drag handle, placed by the subclass, is hit-tested in a
 * 12-pixel box. Dragging converts the pointer's distance below the top of the bounds into an
 * offset and assigns it through the setter, grouped for undo until Commit. While VertexSet is
 * false, the placeholder's offset is used when its renderer is an offset renderer.
 */
namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
{
    using System;
    using System.Drawing;
    using System.Runtime.Serialization;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Undo;
    using Zaldaren.Utility;

    /// <summary>
    /// Provides an <b>abstract</b> base class for offset drawing shape renderers.
    /// </summary>
    [Serializable]
    public abstract class OffsetDrawingShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IOffsetDrawingShapeRenderer
        where TModel : OffsetDrawingShapeRendererModel, new()
    {
        #region Fields

        /// <summary>
        /// Drag-state id set by HandleContains when the offset handle is hit during a vertex drag,
        /// and read by SetHandlePos.
        /// </summary>
        private const Int32 STATE_DRAGGINGOFFSET = 1;
        /// <summary>
        /// Undo group that the Offset setter passes by reference to BeginUndoGrouping; Commit sets
        /// it back to null.
        /// </summary>
        private IUndoGroup offsetHistory;

        #endregion

        #region Constructors

        internal OffsetDrawingShapeRenderer(IShape shape, TModel model)
            : base(shape, model)
        {
        }

        #endregion

        #region Protected Properties

        protected virtual Single MinimumRelativeOffset
        {
            get
            {
                return 0.0f;
            }
        }

        #endregion

        #region Public Methods

        public override void Commit()
        {
            base.Commit();
            this.offsetHistory = null;
        }

        /// <summary>
        /// Gets or sets an offset that defines the location of a special point on
        /// the shape.
        /// </summary>
        public Single Offset
        {
            get
            {
                // Read against the current Bounds, so a stored value above the present maximum is
                // reported as the maximum without changing the model; enlarging the shape again
                // brings the stored value back.
                return this.GetOffset(Bounds);
            }
            set
            {
                // The maximum depends on Bounds, so the same input can be stored differently after
                // a resize; a result equal to the stored value registers no undo step.
                var max = GetMaximumRelativeOffset(Bounds);
                MathEx.Constrain(ref value, MinimumRelativeOffset, max);
                if (!FloatingPointHelper.Equal(Model.Offset, value))
                {
                    using (this.UndoManager?.BeginUndoGrouping(ref this.offsetHistory,
                                                               Properties.Resources.ResizeObject))
                    {
                        this.RegisterUndo(UndoOffset, NewUndoState, (value, true), nameof(Offset));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the offset for the specified bounds of this shape.
        /// </summary>
        /// <param name="bounds">The bounds of the shape.</param>
        public Single GetOffset(RectangleF bounds)
        {
            var max = GetMaximumRelativeOffset(bounds);
            var mod = Model.Offset;
            // With the vertex unset, the placeholder's own Offset property supplies the value when
            // the placeholder is an offset renderer; otherwise the model's value is used.
            if (!VertexSet)
            {
                var pr = PlaceholderRenderer as IOffsetDrawingShapeRenderer;
                if (pr != null)
                {
                    mod = pr.Offset;
                }
            }
            // Only the upper limit is applied here. Example: a stored 0.8 with a maximum of 0.5
            // for these bounds returns 0.5.
            return Math.Min(mod, max);
        }

        /// <summary>
        /// Gets the relative dimension in pixels for the specified bounds.
        /// </summary>
        /// <param name="bounds">The bounds of the shape.</param>
        protected virtual Single GetRelativeDimension(RectangleF bounds)
        {
            // The smaller side of the normalized bounds is taken, then the subclass hook receives
            // it along with the raw, possibly negative, bounds. Example: bounds 100 wide and -200
            // high give 100.
            var rect = ImagingHelper.NormalizeRectangle(bounds);
            var relativeDimension = Math.Min(rect.Width, rect.Height);
            relativeDimension = GetFlippedRelativeDimension(relativeDimension, bounds);
            return relativeDimension;
        }

        #endregion

        #region Private Properties

        private PointF OffsetCore
        {
            get
            {
                return GetOffsetCore(Layer.DrawLocation);
            }
        }

        /// <summary>
        /// Gets the offset in pixels for the specified bounds of this shape.
        /// </summary>
        /// <param name="bounds">The bounds of the shape.</param>
        protected virtual Single GetOffsetInPixels(RectangleF bounds)
        {
            // Example: a relative dimension of 100 and an offset of 0.3 give 30 pixels.
            return GetRelativeDimension(bounds) * GetOffset(bounds);
        }

        private Rectangle OffsetRectangle
        {
            get
            {
                var point = Point.Round(OffsetCore);
                // A 12-pixel square centred on the rounded handle point at the layer's draw
                // location; a handle at (40.6, 10.2) gives (35, 4, 12, 12).
                return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Gets the relative offset for the maximum offset value.
        /// </summary>
        /// <param name="bounds">The bounds of the shape.</param>
        protected abstract Single GetMaximumRelativeOffset(RectangleF bounds);

        protected abstract Single GetFlippedRelativeDimension(Single relativeDimension, RectangleF bounds);

        protected abstract PointF GetOffsetCore(RectangleF bounds);

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            var handle = new PointF[] {
                GetOffsetCore(r) };
            return handle;
        }

        protected override Boolean HandleContains(Int32 x, Int32 y)
        {
            // check for resize one
            var havg = OffsetRectangle.Contains(x, y);

            // check if we are currently dragging a vertex
            if (havg)
            {
                // A hit returns true even when no drag is under way; the drag flag is set only
                // during a vertex drag.
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGOFFSET, havg);
                }
                return true;
            }
            return false;
        }

        protected virtual Single GetOffsetFromHandlePos(RectangleF r, PointF p)
        {
            // Example: a top of 10 and a relative dimension of 100 with the pointer at y 60 give
            // 0.5; the setter then constrains the value, so a pointer above the top or past the
            // maximum is held at the limits.
            var offset = (p.Y - r.Top) / GetRelativeDimension(r);
            return offset;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGOFFSET))
            {
                // Going through the property applies the limits, the equality check and undo
                // registration to every drag step.
                Offset = GetOffsetFromHandlePos(r, p);
            }
        }

        #endregion

        #region Constructors

        protected OffsetDrawingShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Protected Methods

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new OffsetDrawingShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            var lineRestore = rstate as OffsetDrawingShapeRendererRestoreState;
            if (lineRestore != null)
            {
                lineRestore.Offset = Model.Offset;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            var lineRestore = rstate as OffsetDrawingShapeRendererRestoreState;
            if (lineRestore != null)
            {
                // The renderer is marked dirty only when the restored offset differs from the
                // model after the base restore.
                if (!FloatingPointHelper.Equal(lineRestore.Offset, Model.Offset))
                {
                    MakeDirty();
                }
            }
        }

        protected override Boolean LegacySetObjectData(SerializationEntry entry,
                                                       IFormatterConverter c,
                                                       StreamingContext context)
        {
            // Base entries are tried first; only the offset entry is consumed here, and false is
            // returned when the entry does not match.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            var value = 0f;
            if (entry.GetSingle(c, SerializationConstants.Offset, ref value))
            {
                Model.Offset = value;
                return true;
            }
            return false;
        }

        private void UndoOffset((Single Offset, Boolean VertexSet) oldValue)
        {
            // Restores the offset and VertexSet together, so undoing a shape's first edit can
            // return it to the placeholder's offset.
            Model.Offset = oldValue.Offset;
            Model.VertexSet = oldValue.VertexSet;

            MakeDirty();
        }

        private (Single Offset, Boolean VertexSet) NewUndoState()
        {
            return (Model.Offset.Value, Model.VertexSet.Value);
        }

        #endregion

        #region Serialization Constants

        private static class SerializationConstants
        {
            #region Fields

            /// <summary>
            /// Entry name that LegacySetObjectData matches; renaming it stops that entry from being
            /// read.
            /// </summary>
            public const String Offset = "offset";

            #endregion
        }

        #endregion

        #region Private Structures

        private sealed class OffsetDrawingShapeRendererRestoreState : ShapeRendererRestoreState
        {
            #region Constructors

            public OffsetDrawingShapeRendererRestoreState()
            {
            }

            #endregion

            #region Properties

            public Single Offset { get; set; }

            #endregion
        }
        #endregion
    }
}
