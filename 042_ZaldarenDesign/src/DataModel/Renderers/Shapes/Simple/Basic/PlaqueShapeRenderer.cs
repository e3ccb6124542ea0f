/*
 * Draws a plaque: a rectangle with each corner cut inward by a quarter circle centred on that
 * corner, sized by a plaque width that one drag handle on the top edge controls. The width is a
 * fraction of the smaller side, capped at 0.5; while VertexSet is false, it is read from the
 * placeholder renderer's model when that model is a plaque model. Setting the width records undo
 * steps inside a group that Commit clears. Restore points and legacy deserialization carry the
 * same value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Undo;
using Zaldaren.Utility;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Runtime.Serialization;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.DataModel;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{

    [Serializable]
    public sealed class PlaqueShapeRenderer : DrawingShapeRenderer<PlaqueShapeRendererModel>, IPlaqueShapeRenderer
    {
        /// <summary>
        /// This state flag marks that the plaque-width handle is the one being dragged.
        /// </summary>
        private const int STATE_DRAGGINGPLAQUEWIDTH = 1;

        /// <summary>
        /// Passed by ref to BeginUndoGrouping so repeated width changes can share one group until
        /// Commit sets it back to null.
        /// </summary>
        private IUndoGroup plaqueWidthHistory;

        private float GetMaximumRelativeWidth(RectangleF bounds)
        {
            return 0.5f;
        }

        public override void Commit()
        {
            base.Commit();
            plaqueWidthHistory = null;
        }

        public float PlaqueWidth
        {
            get => GetPlaqueWidth(Bounds);
            set
            {
                // The value is clamped to 0..0.5 before use, so 0.8 becomes 0.5 and -0.1 becomes
                // 0.
                float maxValue = GetMaximumRelativeWidth(Bounds);
                MathEx.Constrain(ref value, 0, maxValue);
                // Changes smaller than 0.00001 register no undo step and change nothing.
                if (!FloatingPointHelper.Equal(this.Model.PlaqueWidth, value, 0.00001))
                {
                    using (base.UndoManager?.BeginUndoGrouping(ref plaqueWidthHistory, Resources.ResizeObject))
                    {
                        // The undo action restores both the width and VertexSet and marks the
                        // renderer dirty; the new pair sets VertexSet to true, so an edited shape
                        // stops taking its width from the placeholder.
                        this.RegisterUndo(
                            oldValue =>
                            {
                                this.Model.PlaqueWidth = oldValue.Item1;
                                this.Model.VertexSet = oldValue.Item2;
                                this.MakeDirty();
                            },
                            () => (this.Model.PlaqueWidth.Value, this.Model.VertexSet.Value),
                            (value, true),
                            nameof(PlaqueWidth));
                    }
                }
            }
        }

        public float GetPlaqueWidth(RectangleF bounds)
        {
            float maxValue = this.GetMaximumRelativeWidth(bounds);

            var plaqueWidth = Model.PlaqueWidth;
            // The placeholder's width is used only while this shape's own vertex has not been set.
            if (!VertexSet && PlaceholderRenderer is IModelElementProvider provider)
            {
                if (provider.Model is PlaqueShapeRendererModel model)
                {
                    plaqueWidth = model.PlaqueWidth;
                }
            }

            // The result is capped again, because a stored or inherited value may exceed the
            // limit.
            return Math.Min(plaqueWidth, maxValue);
        }

        private float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            // The smaller side is used, with its sign reversed when the raw width is negative.
            float result = Math.Min(nr.Width, nr.Height);
            result = GetFlippedRelativeDimension(result, bounds);
            return result;
        }

        private float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float result = relativeDimension;
            if (bounds.Width < 0)
                result *= -1;
            return result;
        }

        private PointF PlaqueWidthCore => this.GetPlaqueWidthCore(Layer.DrawLocation);

        private float GetPlaqueWidthInPixels(RectangleF bounds)
        {
            // For 200×80 bounds and a width of 0.25, this gives 80·0.25 = 20 pixels.
            return GetRelativeDimension(bounds) * GetPlaqueWidth(bounds);
        }

        private PointF GetPlaqueWidthCore(RectangleF bounds)
        {
            var r = bounds;
            // The handle sits on the top edge, the plaque width in pixels in from the left.
            return new PointF(r.Left + GetPlaqueWidthInPixels(r), r.Top);
        }

        private Rectangle PlaqueWidthRectangle
        {
            get
            {
                Point vhp = Point.Round(PlaqueWidthCore);
                // The hit box is 12×12 pixels, centred on the rounded handle point.
                return new Rectangle(vhp.X - 6, vhp.Y - 6, 12, 12);
            }
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new [] { this.GetPlaqueWidthCore(r) };
        }

        protected override bool HandleContains(int x, int y)
        {
            if (PlaqueWidthRectangle.Contains(x, y))
            {
                // The dragging flag is set only during a vertex drag, but a hit inside the box
                // returns true either way.
                if (this.IsDraggingVertex)
                    this.SetState(STATE_DRAGGINGPLAQUEWIDTH, true);
                return true;
            }
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (this.GetState(STATE_DRAGGINGPLAQUEWIDTH))
                this.PlaqueWidth = (p.X - r.Left) / GetRelativeDimension(r);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            RectangleF nr = ImagingHelper.NormalizeRectangle(bounds);
            float radiusInPixels = this.GetPlaqueWidthInPixels(nr);
            float diameterInPixels = radiusInPixels * 2.0f;
            // A width of zero or less gives a plain rectangle, because the arcs would have no
            // size.
            if (diameterInPixels <= 0)
            {
                path.AddRectangle(nr);
                return;
            }
            // Each arc's box is centred on a corner, and each sweep covers the quarter inside the
            // rectangle; nr=(0,0,100,60) with radius 10 puts the first box at (-10,-10,20,20),
            // curving from (10,0) to (0,10).
            path.AddArc(nr.Left - radiusInPixels, nr.Top - radiusInPixels, diameterInPixels, diameterInPixels, 360, 90);
            path.AddArc(nr.Left - radiusInPixels, nr.Bottom - radiusInPixels, diameterInPixels, diameterInPixels, 270, 90);
            path.AddArc(nr.Right - radiusInPixels, nr.Bottom - radiusInPixels, diameterInPixels, diameterInPixels, 180, 90);
            path.AddArc(nr.Right - radiusInPixels, nr.Top - radiusInPixels, diameterInPixels, diameterInPixels, 90, 90);
            path.CloseAllFigures();
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            RectangleF nr = ImagingHelper.NormalizeRectangle(e.Bounds);
            FillAndOutlinePath(e, path, nr);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        internal PlaqueShapeRenderer(IShape shape, PlaqueShapeRendererModel model) : base(shape, model)
        {
        }

        #region Serialzation

        private PlaqueShapeRenderer(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context) : base(info, context)
        {
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new PlaqueShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            var state = rstate as PlaqueShapeRendererRestoreState;
            if (state != null)
            {
                // The snapshot keeps the model's own width, not the value inherited from the
                // placeholder.
                state.PlaqueWidth = this.Model.PlaqueWidth;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            var state = rstate as PlaqueShapeRendererRestoreState;
            if (state != null)
            {
                // The renderer is marked dirty only when restoring actually changed the width.
                if (!FloatingPointHelper.Equal(state.PlaqueWidth, Model.PlaqueWidth, 0.00001))
                {
                    this.MakeDirty();
                }
            }
        }

        private sealed class PlaqueShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float PlaqueWidth { get; set; }
        }

        private static class SerializationConstants
        {
            public const string PlaqueWidth = "plaquewidth";
        }

        protected override bool LegacySetObjectData(
            System.Runtime.Serialization.SerializationEntry entry, 
            System.Runtime.Serialization.IFormatterConverter c,
            System.Runtime.Serialization.StreamingContext context)
        {
            // The base class gets the first chance at each entry; true means the entry was
            // recognised, and otherwise only the plaque-width key is handled here.
            if (base.LegacySetObjectData(entry, c, context))
                return true;

            float plaqueWidth = 0;
            if (Serialization.GetSingle(entry, c, SerializationConstants.PlaqueWidth, ref plaqueWidth))
            {
                this.Model.PlaqueWidth = plaqueWidth;
                return true;
            }
            
            return false;
        }

        #endregion
    }
}
