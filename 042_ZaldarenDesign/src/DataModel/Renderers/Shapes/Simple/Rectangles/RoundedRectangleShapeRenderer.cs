/*
 * Draws a rectangle with all four corners rounded by one radius and lets the user drag a single
 * handle along the top edge to change it. The model stores the radius as a fraction of the shorter
 * side, capped at 0.5. That fraction is turned into pixels only when the path is built or the
 * handle is placed. While VertexSet is false, the radius comes from the placeholder renderer's
 * model. Radius changes go through the undo manager in groups that Commit closes. Restore points
 * and LegacySetObjectData carry the radius through restores and older serialized data.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{
    [XmlRootAttribute("roundedrectangleshaperenderer")]
    [Serializable]
    public sealed class RoundedRectangleShapeRenderer
        : DrawingShapeRenderer<global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundedRectangleShapeRendererModel>, IRoundedRectangleShapeRenderer
    {
        /// <summary>
        /// State flag that is on while the radius handle is being dragged; SetHandlePos acts only
        /// while it is set.
        /// </summary>
        const int STATE_DRAGGINGRADIUS = 1;

        /// <summary>
        /// Ignores the bounds and always returns 0.5, so the pixel radius never exceeds half the
        /// shorter side.
        /// </summary>
        private float GetMaximumRelativeRadius(RectangleF bounds)
        {
            return 0.5f;
        }

        /// <summary>
        /// Undo group that collects successive Radius changes. It is passed by reference to
        /// BeginUndoGrouping and cleared by Commit, so the next change opens a new group.
        /// </summary>
        IUndoGroup radiusHistory;

        public override void Commit()
        {
            base.Commit();
            radiusHistory = null;
        }

        [XmlAttribute("radius")]
        public float Radius
        {
            get
            {
                return GetRadius(Bounds);
            }
            set
            {
                // Clamps the fraction to the range 0 through 0.5 only when Bounds is not empty;
                // with empty bounds the value is stored as given.
                if (!Bounds.IsEmpty)
                {
                    float maxRelativeRadius = GetMaximumRelativeRadius(Bounds);
                    MathEx.Constrain(ref value, 0.0f, maxRelativeRadius);
                }
                // Setting the value the model already holds registers nothing.
                if (!FloatingPointHelper.Equal(Model.Radius, value))
                {
                    // UndoManager may be null; a using statement on null is legal, so registration
                    // still runs, only without a group.
                    using (UndoManager?.BeginUndoGrouping(ref radiusHistory, Resources.ResizeObject))
                    {
                        // Registers a change to the pair (radius, true). Applying a pair writes
                        // Radius and VertexSet and marks the renderer dirty, and the getter
                        // captures the current pair so undo can restore it. Because VertexSet
                        // becomes true, GetRadius stops reading the placeholder afterwards.
                        this.RegisterUndo((value, true), (oldValue) => {
                            Model.Radius = oldValue.Item1;
                            Model.VertexSet = oldValue.Item2;
                            MakeDirty();
                        }, ()=> (Model.Radius.Value, Model.VertexSet.Value), (value,true), nameof(Radius));
                    }
                }
            }
        }

        /// <summary>
        /// Returns the relative radius for the bounds, capped at the maximum but not raised to
        /// zero.
        /// </summary>
        public float GetRadius(RectangleF bounds)
        {
            float maxRelativeRadius = GetMaximumRelativeRadius(bounds);
            var radius = Model.Radius;
            // Until the radius is set on this renderer, a placeholder whose model is also a
            // rounded-rectangle model supplies the radius.
            if (!VertexSet)
            {
                if (PlaceholderRenderer is IModelElementProvider provider)
                {
                    if (provider.Model is global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundedRectangleShapeRendererModel rendered)
                    {
                        radius = rendered.Radius;
                    }
                }
            }
            float result = Math.Min((float)radius, maxRelativeRadius);
            return result;
        }

        /// <summary>
        /// Returns the shorter side of the normalized bounds, negated when the original width is
        /// negative, so offsets from Left point into a flipped shape.
        /// </summary>
        private float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF normalBounds = bounds.NormalizeRectangle();
            float min = Math.Min(normalBounds.Width, normalBounds.Height);
            min = GetFlippedRelativeDimension(min, bounds);
            return min;
        }

        private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float result = relativeDimension;
            if (bounds.Width < 0)
            {
                result *= -1f;
            }
            return result;
        }

        private PointF GetRadiusCore()
        {
            return GetRadiusCore(Layer.DrawLocation);
        }

        /// <summary>
        /// The pixel radius is the relative dimension times the relative radius; e.g. 200 by 80
        /// bounds with radius 0.25 give 80 × 0.25 = 20 pixels.
        /// </summary>
        private float GetRadiusInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetRadius(bounds);
        }

        /// <summary>
        /// The handle sits on the top edge at Left plus the pixel radius. With Left 100, width -200
        /// (normalized sides 200 and 80) and radius 0.25, the relative dimension is -80 and the
        /// handle lands at x 80.
        /// </summary>
        private PointF GetRadiusCore(RectangleF bounds)
        {
            RectangleF b = bounds;
            float radiusInPixels = GetRadiusInPixels(b);
            return new PointF(b.Left + radiusInPixels, b.Top);
        }

        /// <summary>
        /// A 12 by 12 hit area centered on the rounded handle point at the layer's draw location.
        /// </summary>
        [XmlIgnore]
        private Rectangle RadiusRectangle
        {
            get
            {
                Point point = Point.Round(GetRadiusCore());
                return new Rectangle(point.X - 6, point.Y - 6, 12, 12);
            }
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[]
                {
                    GetRadiusCore(r)
                };
        }

        /// <summary>
        /// Returns true on any hit in the handle area, but turns the drag state on only during a
        /// vertex drag.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            if (RadiusRectangle.Contains(x, y))
            {
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGRADIUS, true);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Inverts GetRadiusCore: the handle's offset from Left divided by the signed relative
        /// dimension. In the flipped example, x 80 gives (80 - 100) / -80 = 0.25, and the Radius
        /// setter then clamps the value and records undo.
        /// </summary>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGRADIUS))
            {
                this.Radius = (p.X - r.Left) / GetRelativeDimension(r);
            }
        }

        /// <summary>
        /// Builds the path from normalized bounds, fills and outlines it, then transforms it
        /// against the original bounds before storing it.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var path = new GraphicsPath();
            RectangleF normalizeRectangle = e.Bounds.NormalizeRectangle();
            this.AddToPath(path, normalizeRectangle);

            this.FillAndOutlinePath(e, path, normalizeRectangle);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var normalBounds = bounds.NormalizeRectangle();
            float num = GetRadiusInPixels(normalBounds);
            // The temporary rounded path is disposed after use. It is appended, connected to the
            // current figure, only when it has points.
            using (GraphicsPath roundedPath = normalBounds.CreateRoundedRectanglePath(num))
            {
                if (roundedPath.PointCount > 0)
                {
                    path.AddPath(roundedPath, true);
                }
            }
        }

        /// <summary>
        /// Gives XmlSerializer, which this XmlRoot-attributed type is used with, the public
        /// parameterless constructor it needs, here with no shape and a fresh model.
        /// </summary>
        public RoundedRectangleShapeRenderer()
            : base(null, new global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundedRectangleShapeRendererModel())
        {
        }

        internal RoundedRectangleShapeRenderer(IShape shape,global::Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles.RoundedRectangleShapeRendererModel model)
			: base(shape, model)
		{
		}

		#region Serialization

		private RoundedRectangleShapeRenderer(SerializationInfo info,StreamingContext context) : base(info,context)
		{
        }

        sealed class RoundedRectangleShapeRendererRestoreState
            : ShapeRendererRestoreState
        {
            public float Radius { get; set; }
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new RoundedRectangleShapeRendererRestoreState();
        }

        /// <summary>
        /// Records the current model radius on top of the base state.
        /// </summary>
        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is RoundedRectangleShapeRendererRestoreState restoreState)
            {
                restoreState.Radius = Model.Radius;
            }
        }

        /// <summary>
        /// Marks the renderer dirty when the restored radius differs from the radius the model now
        /// holds.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is RoundedRectangleShapeRendererRestoreState restoreState)
            {
                if (!FloatingPointHelper.Equal(restoreState.Radius, Model.Radius))
                {
                    MakeDirty();
                }
            }
        }

        #region IO Serialization

        static class SerializationConstants
        {
            public const string Radius = "radius";
        }

        /// <summary>
        /// The base class gets the first chance to claim the entry, then the radius entry is tried;
        /// false means neither recognized it.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry,IFormatterConverter c,StreamingContext context)
        {
            if(base.LegacySetObjectData(entry,c,context))
            {
                return true;
            }
            if(Serialization.GetSingle(entry,c,SerializationConstants.Radius,Model.Radius))
            {
                return true;
            }
            return false;
        }

        #endregion

        #endregion
    }
}
