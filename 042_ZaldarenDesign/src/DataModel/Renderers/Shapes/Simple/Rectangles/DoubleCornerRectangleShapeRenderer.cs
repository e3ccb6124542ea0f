/*
 * Renders a rectangle with two adjustable top corners, each stored as a fraction of the shorter
 * side and capped at 0.5 by default. The sealed class only binds the generic base to its own
 * model. The left value is measured inward from the left edge and the right value inward from the
 * right edge. Both values set the positions of the two drag handles on the top edge, the pixel
 * widths handed to AddPolygon, and the values written back when a handle is dragged. AddToPath
 * builds the outline on normalized bounds and then warps it. Changes go through per-corner undo
 * groups that Commit clears, and legacy "leftcorner" and "rightcorner" entries are read on load.
 */
using System;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Rectangles;
using Zaldaren.Design.DataModel.Renderers.Shapes;
using Zaldaren.Design.DataModel.Renderers.Shapes.Simple;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Rectangles;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Rectangles
{

    [Serializable]
    public sealed class DoubleCornerRectangleShapeRenderer : DoubleCornerRectangleShapeRenderer<DoubleCornerRectangleShapeRendererModel>
    {

        #region Construction
        internal DoubleCornerRectangleShapeRenderer(IShape shape, DoubleCornerRectangleShapeRendererModel model) : base(shape, model)
        {

        }

        DoubleCornerRectangleShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

    }

    [Serializable]
    public abstract class DoubleCornerRectangleShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, IDoubleCornerRectangleShapeRenderer
        where TModel : DoubleCornerRectangleShapeRendererModel, new()
    {
        #region Constants

        /// <summary>
        /// Drag flags for the two handles; HandleContains sets them and SetHandlePos reads them,
        /// and both can be set at once.
        /// </summary>
        const int STATE_DRAGGINGLEFTCORNER = 1;
        const int STATE_DRAGGINGRIGHTCORNER = 2;

        #endregion

        #region Variables
        /// <summary>
        /// Separate undo groups per corner, passed by reference to BeginUndoGrouping and reset to
        /// null by Commit.
        /// </summary>
        private Undo.IUndoGroup leftCornerHistory;
        private Undo.IUndoGroup rightCornerHistory;
        #endregion


        #region Methods

        public override void Commit()
        {
            base.Commit();
            leftCornerHistory = null;
            rightCornerHistory = null;
        }

        public float LeftCorner
        {
            get { return this.GetLeftCorner(Bounds); }
            // Clamps to 0 and the current maximum and skips values within 0.00001 of the stored
            // one. The tuple carries true for VertexSet, so the getter stops using the
            // placeholder's value after a set.
            set
            {
                float maxLeftCorner = GetMaximumRelativeLeftCorner(Bounds);
                MathEx.Constrain(ref value, 0, maxLeftCorner);

                if (!FloatingPointHelper.Equal(Model.LeftCorner.Value, value, 0.00001))
                {
                    using (UndoManager?.BeginUndoGrouping(ref leftCornerHistory, Resources.ResizeObject))
                    {
                        this.RegisterUndo(LeftCornerSet_Do, LeftCornerSet_Undo, (value, true));
                    }
                }
            }
        }

        protected virtual float GetMaximumRelativeLeftCorner(RectangleF bounds)
        {
            return 0.5f;
        }

        /// <summary>
        /// Uses the model's left value unless VertexSet is false and the placeholder's model is a
        /// double-corner model, then caps at the maximum; a stored 0.7 with the default maximum
        /// returns 0.5.
        /// </summary>
        public float GetLeftCorner(RectangleF bounds)
        {
            var maxLeftCorner = GetMaximumRelativeLeftCorner(bounds);
            var dblCorner = Model.LeftCorner;

            if (!VertexSet)
            {
                if (this.PlaceholderRenderer is IModelElementProvider p && p.Model is DoubleCornerRectangleShapeRendererModel renderer)
                {
                    dblCorner = renderer.LeftCorner;
                }
            }


            return Math.Min(dblCorner, maxLeftCorner);
        }

        public float RightCorner
        {
            get { return this.GetRightCorner(Bounds); }
            set
            {
                float maxRightCorner = GetMaximumRelativeRightCorner(Bounds);
                MathEx.Constrain(ref value, 0, maxRightCorner);

                if (!FloatingPointHelper.Equal(Model.RightCorner.Value, value, 0.00001))
                {
                    using (UndoManager?.BeginUndoGrouping(ref rightCornerHistory, Resources.ResizeObject))
                    {
                        this.RegisterUndo(RightCornerSet_Do, RightCornerSet_Undo, (value, true));
                    }
                }
            }
        }

        protected virtual float GetMaximumRelativeRightCorner(RectangleF bounds)
        {
            return 0.5f;
        }

        /// <summary>
        /// Same rule as GetLeftCorner, applied to the right value.
        /// </summary>
        public float GetRightCorner(RectangleF bounds)
        {
            var maxRightCorner = GetMaximumRelativeRightCorner(bounds);
            var dblCorner = Model.RightCorner;

            if (!VertexSet)
            {
                if (this.PlaceholderRenderer is IModelElementProvider p && p.Model is DoubleCornerRectangleShapeRendererModel renderer)
                {
                    dblCorner = renderer.RightCorner;
                }
            }


            return Math.Min(dblCorner, maxRightCorner);
        }

        /// <summary>
        /// Shorter side of the normalized bounds with the mirror sign from
        /// GetFlippedRelativeDimension; handle placement and drag math both divide or multiply by
        /// it.
        /// </summary>
        protected virtual float GetRelativeDimension(RectangleF bounds)
        {
            RectangleF normal = ImagingHelper.NormalizeRectangle(bounds);
            float dimension = Math.Min(normal.Width, normal.Height);
            dimension = GetFlippedRelativeDimension(dimension, bounds);
            return dimension;
        }

        /// <summary>
        /// Negates the length when the bounds have a negative width. For bounds of width -80 and
        /// height 30 the result is -30, so dragging left of Left by 15 gives -15 / -30 = 0.5 in
        /// SetHandlePos.
        /// </summary>
        protected virtual float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            float ret = relativeDimension;
            if (bounds.Width < 0)
            {
                ret *= -1;
            }
            return ret;
        }


        PointF LeftCornerCore => GetLeftCornerCore(Layer.DrawLocation);

        protected virtual float GetLeftCornerInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetLeftCorner(bounds);
        }

        /// <summary>
        /// Places the left handle on the top edge, the pixel width in from Left; with mirrored
        /// bounds the negative width moves it the other way.
        /// </summary>
        protected virtual PointF GetLeftCornerCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float dim = GetLeftCornerInPixels(bounds);
            return new PointF(r.Left + dim, r.Top);
        }

        /// <summary>
        /// A 12 by 12 hit box centered on the rounded left handle point in draw-location
        /// coordinates.
        /// </summary>
        Rectangle LeftCornerRectangle
        {
            get
            {
                Point p = Point.Round(LeftCornerCore);
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        PointF RightCornerCore => GetRightCornerCore(Layer.DrawLocation);

        protected virtual float GetRightCornerInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetRightCorner(bounds);

        }

        /// <summary>
        /// Places the right handle on the top edge, the pixel width in from Right.
        /// </summary>
        protected virtual PointF GetRightCornerCore(RectangleF bounds)
        {
            RectangleF r = bounds;
            float dim = GetRightCornerInPixels(bounds);
            return new PointF(r.Right - dim, r.Top);
        }

        Rectangle RightCornerRectangle
        {
            get
            {
                Point p = Point.Round(RightCornerCore);
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        #endregion

        #region IDrawingShapeRenderer Members


        /// <summary>
        /// Returns the handles in left, right order.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            PointF[] ar = new PointF[] { GetLeftCornerCore(r), GetRightCornerCore(r) };
            return ar;
        }

        /// <summary>
        /// Both drag flags take the hit results, so when the two boxes overlap a single press sets
        /// both and one drag moves both corners.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            bool left = LeftCornerRectangle.Contains(x, y);
            bool right = RightCornerRectangle.Contains(x, y);
            if (left || right)
            {
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGLEFTCORNER, left);
                    SetState(STATE_DRAGGINGRIGHTCORNER, right);
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// The right value is measured from the right edge: Right 110, dimension 40 and p.X 100
        /// give 0.25. Each assignment goes through the property, so clamping and undo apply.
        /// </summary>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGLEFTCORNER))
            {
                this.LeftCorner = (p.X - r.Left) / GetRelativeDimension(r);
            }

            if (GetState(STATE_DRAGGINGRIGHTCORNER))
            {
                this.RightCorner = (r.Right - p.X) / GetRelativeDimension(r);
            }
        }

        /// <summary>
        /// Default outline when either corner is nonzero, which ignores the widths; subclasses
        /// replace it with the real corner shape.
        /// </summary>
        protected virtual void AddPolygon(GraphicsPath path, RectangleF r, float lw, float rw)
        {
            path.AddRectangle(r);
        }

        /// <summary>
        /// Adds the shape to the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="bounds">The bounding rectangle.</param>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            // The pixel widths are computed on the normalized rectangle, so the negative-width
            // sign rule never applies here.
            var r = ImagingHelper.NormalizeRectangle(bounds);
            var lw = GetLeftCornerInPixels(r);
            var rw = GetRightCornerInPixels(r);


            // With both corners at zero the rectangle is drawn one unit wider and taller.
            if (lw <= 0 && rw <= 0)
            {
                var nr = r;
                nr.Width++;
                nr.Height++;
                path.AddRectangle(nr);

            }
            else
            {
                AddPolygon(path, r, lw, rw);
            }

            // The original bounds are passed with the normalized rectangle so Warp can relate
            // them.
            Warp(path, bounds, r);


        }

        /// <summary>
        /// Builds the outline, fills and outlines it in normalized bounds, and only then transforms
        /// the path and stores it with SetPath.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            var r = ImagingHelper.NormalizeRectangle(e.Bounds);
            FillAndOutlinePath(e, path, r);
            TransformPath(path, e.Bounds);

            SetPath(path);
        }

        #endregion

        #region Construction

        protected DoubleCornerRectangleShapeRenderer(IShape shape, TModel model) : base(shape, model)
        {

        }

        protected DoubleCornerRectangleShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        #endregion

        #region IDrawingShapeRenderer Members

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new DoubleCornerShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);

            if (rstate is DoubleCornerShapeRendererRestoreState b)
            {
                b.LeftCorner = Model.LeftCorner;
                b.RightCorner = Model.RightCorner;
            }
        }

        /// <summary>
        /// Marks the renderer dirty if either corner differs from its saved value by more than
        /// 0.00001.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);

            if (rstate is DoubleCornerShapeRendererRestoreState b)
            {
                if (!FloatingPointHelper.Equal(b.LeftCorner, Model.LeftCorner.Value, 0.00001) || !FloatingPointHelper.Equal(b.RightCorner, Model.RightCorner.Value, 0.00001))
                {
                    MakeDirty(true);
                }
            }

        }

        sealed class DoubleCornerShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float LeftCorner
            {
                get;
                set;
            }
            public float RightCorner
            {
                get;
                set;
            }
        }


        #endregion

        #region Serialization

        static class SerializationConstants
        {
            public const string LeftCorner = "leftcorner";
            public const string RightCorner = "rightcorner";
        }

        /// <summary>
        /// After the base class, checks "leftcorner" and then "rightcorner"; each call handles at
        /// most one entry and returns false for any other.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            float s = 0;
            if (Serialization.GetSingle(entry, c, SerializationConstants.LeftCorner, ref s))
            {
                Model.LeftCorner = s;
                return true;
            }
            else if (Serialization.GetSingle(entry, c, SerializationConstants.RightCorner, ref s))
            {
                Model.RightCorner = s;
                return true;
            }

            return false;
        }

        #endregion

        #region Undo Methods


        /// <summary>
        /// Applies the left value and VertexSet from the undo system and marks the renderer dirty.
        /// </summary>
        private void LeftCornerSet_Do((float leftCorner, bool vertexset) oldValue)
        {
            Model.LeftCorner = oldValue.leftCorner;
            Model.VertexSet = oldValue.vertexset;

            MakeDirty(true);
        }

        /// <summary>
        /// Reports the current left value and VertexSet for the undo system to restore.
        /// </summary>
        private (float leftCorner, bool vertexSet) LeftCornerSet_Undo()
        {
            return (Model.LeftCorner.Value, Model.VertexSet.Value);
        }

        /// <summary>
        /// Applies the right value and VertexSet and marks the renderer dirty.
        /// </summary>
        private void RightCornerSet_Do((float rightCorner, bool vertexset) oldValue)
        {
            Model.RightCorner = oldValue.rightCorner;
            Model.VertexSet = oldValue.vertexset;

            MakeDirty(true);
        }

        private (float rightCorner, bool vertexSet) RightCornerSet_Undo()
        {
            return (Model.RightCorner.Value, Model.VertexSet.Value);
        }

        #endregion
    }
}
