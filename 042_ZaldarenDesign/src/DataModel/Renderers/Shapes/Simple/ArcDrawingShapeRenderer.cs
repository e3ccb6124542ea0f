/*
 * Keeps two angles on the model and turns them into two drag handles on the ellipse inscribed in
 * the shape's bounds. Hit testing marks which handle is being dragged. SetHandlePos turns the
 * pointer position back into an angle and assigns it through the AngleOne/AngleTwo setters, which
 * record each change with undo inside a group held in a field until Commit clears it. While
 * VertexSet is false, angles come from the placeholder's renderer when that renderer is an arc
 * renderer. Restore points snapshot both angles and mark the renderer dirty when a restore changes
 * them.
 */
namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Runtime.Serialization;
    using Zaldaren.DataModel.Design.Renderers.Shapes.Simple;
    using Zaldaren.Design.Shapes;
    using Zaldaren.Design.Shapes.Simple;
    using Zaldaren.Drawing.Imaging;
    using Zaldaren.Drawing.Imaging.Text;
    using Zaldaren.Runtime.Serialization;
    using Zaldaren.Undo;
    using Zaldaren.Utility;

    /// <summary>
    /// Provides an <b>abstract</b> base class for arc drawing shape renderers.
    /// </summary>
    [Serializable]
    public abstract class ArcDrawingShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IArcDrawingShapeRenderer
        where TModel : ArcDrawingShapeRendererModel, new()
    {
        #region Fields

        /// <summary>
        /// Undo group for AngleOne edits; the setter passes it by reference to BeginUndoGrouping,
        /// and Commit sets it back to null.
        /// </summary>
        private IUndoGroup angleOneHistory;
        protected IUndoGroup angleTwoHistory;

        /// <summary>
        /// Drag-state ids given to SetState and GetState. HandleContains clears both before setting
        /// one, so at most one is on, and SetHandlePos uses them to pick which angle to change.
        /// </summary>
        protected const Int32 STATE_DRAGGINGANGLEONE = 1;
        protected const Int32 STATE_DRAGGINGANGLETWO = 2;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ArcDrawingShapeRenderer&lt;TModel&gt;" />
        /// class with the specified shape instance.
        /// </summary>
        /// <param name="shape">The <see cref="IShape" /> object for this renderer.</param>
        protected ArcDrawingShapeRenderer(IShape shape, TModel model)
            : base(shape, model)
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// <see cref="ArcDrawingShapeRenderer&lt;TModel&gt;" /> class with serialized data.
        /// </summary>
        /// <param name="info">
        /// The <see cref="SerializationInfo" /> object that holds the serialized object data.
        /// </param>
        /// <param name="context">
        /// The <see cref="StreamingContext" /> that contains contextual information about the
        /// source or destination.
        /// </param>
        protected ArcDrawingShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// After the base commit, both group fields return to null, so the next angle edit hands
        /// BeginUndoGrouping a null group instead of the one used before the commit.
        /// </summary>
        public override void Commit()
        {
            base.Commit();
            angleOneHistory = null;
            angleTwoHistory = null;
        }

        /// <summary>
        /// Gets or sets the angle one for this shape.
        /// </summary>
        public Single AngleOne
        {
            get
            {
                return this.GetAngle(AngleType.AngleOne);
            }
            set
            {
                if (!FloatingPointHelper.Equal(Model.AngleOne, value))
                {
                    // With no UndoManager the using statement receives null, which C# allows, and
                    // the change is still registered, just without a group.
                    using (this.UndoManager?.BeginUndoGrouping(ref this.angleOneHistory,
                        Properties.Resources.ResizeObject))
                    {
                        // The new state pairs the value with VertexSet true, the same tuple
                        // UndoAngleOne applies, so after a change GetAngle reads the model instead
                        // of the placeholder; undo restores the earlier angle and flag together.
                        this.RegisterUndo(UndoAngleOne, NewUndoState, (value, true), nameof(AngleOne));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the angle two for this shape.
        /// </summary>
        public Single AngleTwo
        {
            get
            {
                return this.GetAngle(AngleType.AngleTwo);
            }
            set
            {
                if (!FloatingPointHelper.Equal(Model.AngleTwo, value))
                {
                    using (this.UndoManager?.BeginUndoGrouping(ref this.angleTwoHistory,
                        Properties.Resources.ResizeObject))
                    {
                        this.RegisterUndo(UndoAngleTwo, NewAngleTwoUndoState, (value, true), nameof(AngleTwo));
                    }
                }
            }
        }

        /// <summary>
        /// Gets the angle.
        /// </summary>
        /// <param name="angleType">Type of the angle.</param>
        /// <returns></returns>
        public Single GetAngle(AngleType angleType)
        {
            // if the vertex is not set, then we assume the values are not either
            // and therefore we will return the default placeholder values
            if (!this.VertexSet)
            {
                // Only an arc renderer can supply angles; with no placeholder, or one of another
                // kind, the model's own values are returned even though the vertex is unset.
                var pr = PlaceholderRenderer as IArcDrawingShapeRenderer;
                if (pr != null)
                {
                    return pr.GetAngle(angleType);
                }
            }
            switch (angleType)
            {
                case AngleType.AngleOne:
                    return Model.AngleOne;
                case AngleType.AngleTwo:
                    return Model.AngleTwo;
            }
            return Model.AngleOne;
        }

        #endregion

        #region Protected Methods

        private PointF GetAnglePointCore(AngleType angleType)
        {
            return this.GetAnglePointCore(Layer.DrawLocation, angleType);
        }

        protected virtual PointF GetAnglePointCore(RectangleF bounds, AngleType angleType)
        {
            // The ellipse comes from the normalized rectangle, while the sign of the raw height
            // and width decides whether the angle is mirrored first; when both are negative, both
            // adjustments apply, height first.
            var rect = ImagingHelper.NormalizeRectangle(bounds);
            var angle = this.GetAngle(angleType);
            if (bounds.Height < 0)
            {
                angle = ImagingHelper.RotateFlipAngle(angle, RotateFlipType.Rotate180FlipX);
            }
            if (bounds.Width < 0)
            {
                angle = ImagingHelper.RotateFlipAngle(angle, RotateFlipType.RotateNoneFlipX);
            }
            return ImagingHelper.PointFromEllipse(rect, angle);
        }

        private Rectangle GetAngleRectangle(AngleType angleType)
        {
            // Example: a handle at (100.4, 50.6) rounds to (100, 51) and gives the box (94, 45,
            // 12, 12), a 12-pixel square centred on it.
            var point = Point.Round(GetAnglePointCore(angleType));
            return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            // Index 0 is the AngleOne handle and index 1 the AngleTwo handle, both computed for r
            // rather than the layer's draw location.
            var points = new PointF[2];
            points[0] = GetAnglePointCore(r, AngleType.AngleOne);
            points[1] = GetAnglePointCore(r, AngleType.AngleTwo);
            return points;
        }

        protected override Boolean HandleContains(Int32 x, Int32 y)
        {
            // AngleOne is tested first, so where the two 12-pixel boxes overlap, the AngleOne
            // handle wins.
            if (this.HandleContains(x, y, AngleType.AngleOne))
            {
                return true;
            }
            if (this.HandleContains(x, y, AngleType.AngleTwo))
            {
                return true;
            }
            return false;
        }

        private Boolean HandleContains(Int32 x, Int32 y, AngleType angleType)
        {
            // check for resize one
            var havg = this.GetAngleRectangle(angleType).Contains(x, y);

            // check if we are currently dragging a vertex
            if (havg)
            {
                // A hit always returns true, but the drag flags change only during a vertex drag;
                // clearing both first keeps the other angle's flag from staying on.
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGANGLEONE, false);
                    SetState(STATE_DRAGGINGANGLETWO, false);
                    switch (angleType)
                    {
                        case AngleType.AngleOne:
                            SetState(STATE_DRAGGINGANGLEONE, havg);
                            break;
                        case AngleType.AngleTwo:
                            SetState(STATE_DRAGGINGANGLETWO, havg);
                            break;
                    }
                }
                return true;
            }
            return false;
        }

        protected virtual Single GetAngleFromHandlePos(RectangleF r, PointF p, AngleType angleType)
        {
            // The pointer is measured from the centre of the normalized bounds, and each component
            // is negated when that side of the raw bounds is negative.
            var centerPt = ImagingHelper.CenterPt(ImagingHelper.NormalizeRectangle(r));
            var Y = p.Y - centerPt.Y;
            var X = p.X - centerPt.X;
            if (r.Width < 0)
            {
                X *= -1;
            }
            if (r.Height < 0)
            {
                Y *= -1;
            }
            // Screen Y grows downward, so angles run clockwise. Example with centre (50, 50):
            // pointer (50, 100) gives 90, (0, 50) gives 180, and (50, 0) gives -90 from Atan2,
            // which becomes 270; results are never negative.
            var a = ImagingHelper.Radian2Degree((Single)Math.Atan2(Y, X));
            if (a < 0)
            {
                a = 360 + a;
            }
            return a;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            // Assigning through the property runs the equality check and undo registration and
            // sets VertexSet; with neither flag on, nothing changes.
            if (GetState(STATE_DRAGGINGANGLEONE))
            {
                AngleOne = GetAngleFromHandlePos(r, p, AngleType.AngleOne);
            }
            else if (GetState(STATE_DRAGGINGANGLETWO))
            {
                AngleTwo = GetAngleFromHandlePos(r, p, AngleType.AngleTwo);
            }
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new ArcDrawingShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            var arcRestore = rstate as ArcDrawingShapeRendererRestoreState;
            if (arcRestore != null)
            {
                arcRestore.AngleOne = Model.AngleOne;
                arcRestore.AngleTwo = Model.AngleTwo;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            var arcRestore = rstate as ArcDrawingShapeRendererRestoreState;
            if (arcRestore != null)
            {
                // Checked after base.OnRestored; the renderer is marked dirty only when either
                // angle differs from the snapshot, not on every restore.
                if (!FloatingPointHelper.Equal(arcRestore.AngleOne, Model.AngleOne) ||
                    !FloatingPointHelper.Equal(arcRestore.AngleTwo, Model.AngleTwo))
                {
                    MakeDirty();
                }
            }
        }

        protected override Boolean LegacySetObjectData(SerializationEntry entry,
                                                       IFormatterConverter c,
                                                       StreamingContext context)
        {
            // Entries are offered to the base first; each call consumes at most one entry,
            // returning true for the first key that matches and false when none does.
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }
            // GetSingle reports whether this entry carried the named value; the model is written
            // only on a match.
            var value = 0f;
            if (entry.GetSingle(c, SerializationConstants.AngleOne, ref value))
            {
                Model.AngleOne = value;
                return true;
            }
            var angleTwo = 0f;
            if (entry.GetSingle(c, SerializationConstants.AngleTwo, ref angleTwo))
            {
                Model.AngleTwo = angleTwo;
                return true;
            }
            return false;
        }

        private void UndoAngleOne((Single AngleOne, Boolean VertexSet) oldValue)
        {
            // Restores both the angle and the VertexSet flag, so undoing a shape's first edit can
            // return it to placeholder-driven angles.
            Model.AngleOne = oldValue.AngleOne;
            Model.VertexSet = oldValue.VertexSet;

            MakeDirty();
        }

        private (Single AngleOne, Boolean VertexSet) NewUndoState()
        {
            // Snapshot of the current angle and flag in the same tuple shape that UndoAngleOne
            // accepts.
            return (Model.AngleOne.Value, Model.VertexSet.Value);
        }

        private void UndoAngleTwo((Single AngleTwo, Boolean VertexSet) oldValue)
        {
            Model.AngleTwo = oldValue.AngleTwo;
            Model.VertexSet = oldValue.VertexSet;
            MakeDirty();
        }

        private (Single AngleTwo, Boolean VertexSet) NewAngleTwoUndoState()
        {
            return (Model.AngleTwo.Value, Model.VertexSet.Value);
        }

        #endregion

        #region Serialization Constants

        /// <summary>
        /// Entry names that LegacySetObjectData matches; renaming them stops those entries from
        /// being read.
        /// </summary>
        private static class SerializationConstants
        {
            #region Fields

            public const String AngleOne = "angleOne";
            public const String AngleTwo = "angleTwo";

            #endregion
        }

        #endregion

        #region Protected Structures

        protected class ArcDrawingShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public Single AngleOne { get; set; }
            public Single AngleTwo { get; set; }
        }

        #endregion
    }
}
