/*
 * Draws a rectangle with its top-right corner cut off diagonally and lets the user drag one handle
 * along the top edge to resize the cut. Corner is a fraction of the shorter side, capped by
 * GetMaximumRelativeCorner. GetCornerInPixels turns it into pixels for both the path and the
 * handle, and SetHandlePos inverts that mapping during a drag. Changes go through the undo manager
 * in groups that Commit closes. Restore points and older serialized data carry the corner. Virtual
 * members let derived renderers reshape the path while keeping this handling.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Undo;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{
    [Serializable]
    public class SnipSingleCornerShapeRenderer<TModel>
        : DrawingShapeRenderer<TModel>, ISnipSingleCornerShapeRenderer where TModel : SnipSingleCornerShapeRendererModel, new()
    {
        /// <summary>
        /// State flag set while the corner handle is dragged; SetHandlePos reads it.
        /// </summary>
        const int STATE_DRAGGINGCORNER = 1;

        /// <summary>
        /// The default cap of 0.5 keeps the cut within half the shorter side; derived types may
        /// override it.
        /// </summary>
        protected virtual float GetMaximumRelativeCorner(RectangleF bounds)
        {
            return 0.5f;
        }

        /// <summary>
        /// Undo group for successive Corner changes. It is passed by reference to BeginUndoGrouping
        /// and cleared by Commit, so the next change opens a new group.
        /// </summary>
        IUndoGroup cornerHistory;

        public override void Commit()
        {
            base.Commit();
            cornerHistory = null;
        }

        public float Corner
        {
            get
            {
                return GetCorner(Bounds);
            }
            set
            {
                // The value is clamped to the range 0 through the maximum even when Bounds is
                // empty.
                float maxRelativeCorner = GetMaximumRelativeCorner(Bounds);
                MathEx.Constrain(ref value, 0, maxRelativeCorner);
                // An unchanged value registers nothing.
                if (!FloatingPointHelper.Equal(Model.Corner, value))
                {
                    using (UndoManager?.BeginUndoGrouping(ref cornerHistory, Resources.ResizeObject))
                    {
                        // Registers the pair (corner, true). Applying a pair writes Corner and
                        // VertexSet and marks the renderer dirty, and the getter captures the
                        // current pair for undo. Because VertexSet becomes true, GetCorner stops
                        // using the placeholder afterwards.
                        this.RegisterUndo((value,true), (oldValue) =>
                        {
                            Model.Corner = oldValue.Item1;
                            Model.VertexSet = oldValue.Item2;
                            MakeDirty();
                        }, ()=>(Model.Corner.Value,Model.VertexSet.Value), (value,true), nameof(Corner));
                    }
                }
            }
        }

        /// <summary>
        /// Caps the relative corner at the maximum for the bounds without raising negative values.
        /// </summary>
        public float GetCorner(RectangleF bounds)
        {
            float maxRelativeCorner = GetMaximumRelativeCorner(bounds);
            var corner = Model.Corner;
            // Until VertexSet is true, a placeholder renderer exposing a snip single-corner model
            // supplies the corner.
            if (!VertexSet)
            {
                if (PlaceholderRenderer is IModelElementProvider provider)
                {
                    if (provider.Model is SnipSingleCornerShapeRendererModel modeled)
                    {
                        corner = modeled.Corner;
                    }
                }
            }
            float result = Math.Min((float)corner, maxRelativeCorner);
            return result;
        }

        /// <summary>
        /// Returns the shorter side of the normalized bounds, negated when the original width is
        /// negative, so offsets measured from Right still point inward on a flipped shape.
        /// </summary>
        protected virtual float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF normalBounds = bounds.NormalizeRectangle();
            float min = Math.Min(normalBounds.Width, normalBounds.Height);
            min = GetFlippedRelativeDimension(min, bounds);
            return min;
        }

        protected virtual float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float result = relativeDimension;
            if (bounds.Width < 0)
            {
                result *= -1f;
            }
            return result;
        }

        private PointF CornerCore
        {
            get
            {
                return GetCornerCore(Layer.DrawLocation);
            }
        }

        /// <summary>
        /// The pixel size is the relative dimension times the relative corner; 100 by 40 bounds
        /// with Corner 0.25 give 40 × 0.25 = 10 pixels.
        /// </summary>
        protected virtual float GetCornerInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetCorner(bounds);
        }

        private PointF GetCornerCore(RectangleF bounds)
        {
            RectangleF b = bounds;
            float cornerInPixels = GetCornerInPixels(b);
            // The handle sits on the top edge, the pixel size to the left of Right; in the example
            // above it is at x 90.
            return new PointF(b.Right - cornerInPixels, b.Top);
        }

        /// <summary>
        /// A 12 by 12 hit area centered on the rounded handle point at the layer's draw location.
        /// </summary>
        private Rectangle CornerRectangle
        {
            get
            {
                Point point = Point.Round(CornerCore);
                return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
            }
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[]
                {
                    GetCornerCore(r)
                };
        }

        /// <summary>
        /// Returns true on any hit in the handle area, but sets the drag state only during a vertex
        /// drag.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            if (CornerRectangle.Contains(x, y))
            {
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGCORNER, true);
                }
                return true;
            }
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGCORNER))
            {
                // Inverts GetCornerCore: dragging to x 80 on 100 by 40 bounds at the origin gives
                // (100 - 80) / 40 = 0.5. Dragging further left gives a larger value, which the
                // setter clamps.
                this.Corner = (r.Right - p.X) / GetRelativeDimension(r);
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF normalBounds = bounds;

            // The pixel size comes from the normalized bounds, while the polygon below uses the
            // raw, possibly flipped, bounds.
            float cornerInPixels = GetCornerInPixels(normalBounds.NormalizeRectangle());

            float horizontalCorner = cornerInPixels;
            float verticalCorner = horizontalCorner;

            // For a negative width or height, the offset changes sign and the rectangle grows by
            // one pixel away from Left or Top, so the cut still moves inward. E.g. Left 100, width
            // -100 and a 10-pixel cut: the width becomes -101, Right is -1 and the cut starts at
            // -1 + 10 = 9.
            if (normalBounds.Width < 0)
            {
                horizontalCorner *= -1;
                normalBounds.Width--;
            }
            else
            {
                normalBounds.Width++;
            }

            if (normalBounds.Height < 0)
            {
                verticalCorner *= -1;
                normalBounds.Height--;
            }
            else
            {
                normalBounds.Height++;
            }

            // A zero pixel size gives a plain rectangle.
            if (cornerInPixels <= 0)
            {
                path.AddRectangle(normalBounds);
            }
            else
            {
                // The five points run along the top from the cut to the top-left, down the left
                // side, across the bottom and up the right side to the lower end of the cut.
                // Closing the polygon draws the diagonal.
                path.AddPolygon(new PointF[] { 
                                                    new PointF( normalBounds.Right - horizontalCorner,normalBounds.Top), 
                                                    new PointF(normalBounds.Left,normalBounds.Top), 
                                                    new PointF(normalBounds.Left,normalBounds.Bottom),
                                                    new PointF(normalBounds.Right,normalBounds.Bottom),
                                                    new PointF(normalBounds.Right,normalBounds.Top + verticalCorner)
                                                });
            }
            path.CloseAllFigures();
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            // Fills and outlines the path built from the raw bounds, then transforms it against
            // those same bounds and stores it.
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        internal SnipSingleCornerShapeRenderer(IShape shape,TModel model)
			: base(shape, model)
		{
		}

		#region Serialization

		protected SnipSingleCornerShapeRenderer(SerializationInfo info,StreamingContext context) : base(info,context)
		{
        }

        sealed class SnipSingleCornerShapeRendererRestoreState
			: ShapeRendererRestoreState
		{
			public float Corner { get; set; }
		}

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new SnipSingleCornerShapeRendererRestoreState();
        }

        /// <summary>
        /// Records the model's corner on top of the base state.
        /// </summary>
        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is SnipSingleCornerShapeRendererRestoreState restoreState)
            {
                restoreState.Corner = Model.Corner;
            }
        }

        /// <summary>
        /// Marks the renderer dirty when the restored corner differs from the model's current one.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is SnipSingleCornerShapeRendererRestoreState restoreState)
            {
                if (!FloatingPointHelper.Equal(restoreState.Corner, Model.Corner))
                {
                    MakeDirty();
                }
            }
        }

        #region IO Serialization

        static class SerializationConstants
        {
            public const string Corner = "corner";
        }

        /// <summary>
        /// The base class gets the first chance to claim the entry. Otherwise a corner entry is
        /// read into a local float and copied into the model; false means the entry was not
        /// recognized.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry,IFormatterConverter c,StreamingContext context)
        {
            if(base.LegacySetObjectData(entry,c,context))
            {
                return true;
            }
            float corner = 0f;
            if (Serialization.GetSingle(entry, c, SerializationConstants.Corner, ref corner))
            {
                Model.Corner = corner;
                return true;
            }
            return false;
        }

        #endregion

        #endregion
    }
}
