/*
 * Draws a triangle with its base along the bottom of the bounds and its apex on the top edge at a
 * fraction of the width. That fraction comes from the model, or from a placeholder renderer's
 * model when none is set locally. Changes go through an undoable Vertex setter, which the dragged
 * handle drives. GetMargins derives text insets from where the sides cross mid-height, and the
 * restore-point and legacy serialization overrides carry the vertex value.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Basic;
using Zaldaren.Design.Shapes.Simple;
using Zaldaren.Design.Shapes.Simple.Basic;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Basic
{
    [Serializable]
    public sealed class TriangleShapeRenderer : DrawingShapeRenderer<TriangleShapeRendererModel>, ITriangleShapeRenderer
    {
        /// <summary>
        /// Set by HandleContains when a vertex drag starts; SetHandlePos moves the apex only while
        /// it is set.
        /// </summary>
        private const int STATE_DRAGGINGVERTEX = 1;

        /// <summary>
        /// Passed by ref to BeginUndoGrouping so successive vertex changes can share one undo
        /// group; Commit clears it so the next change starts fresh.
        /// </summary>
        private IUndoGroup vertexHistory;
        public override void Commit()
        {
            base.Commit();
            vertexHistory = null;
        }

        /// <summary>
        /// The getter returns the effective vertex for the current Bounds. The setter clamps to
        /// 0..1 (1.4 becomes 1), does nothing when the value equals the stored one, and otherwise
        /// registers an undo step that records the old Vertex and VertexSet, writes the new value
        /// with VertexSet true, and marks the renderer dirty when undone.
        /// </summary>
        public float Vertex
        {
            get { return GetVertex(Bounds); }
            set
            {
                var min = 0f;
                var max = 1f;
                MathEx.Constrain(ref value, min, max);
                if (!Model.Vertex.Value.Equal(value))
                {
                    using (UndoManager?.BeginUndoGrouping(ref vertexHistory, Design.Properties.Resources.ResizeObject))
                    {
                        this.RegisterUndo(
                            oldValue =>
                            {
                                Model.Vertex = oldValue.Vertex;
                                Model.VertexSet = oldValue.VertexSet;
                                this.MakeDirty(true);
                            },
                            () => (Vertex: Model.Vertex.Value, VertexSet: Model.VertexSet.Value),
                            (Vertex: value, VertexSet: true), "Vertex"
                            );
                    }
                }
            }
        }

        /// <summary>
        /// The bounds argument is not used. Without a locally set vertex, a placeholder's
        /// TriangleShapeRendererModel supplies the value, and the result is capped at 1 from above
        /// only.
        /// </summary>
        public float GetVertex(RectangleF bounds)
        {
            var size = 1f;
            var vertex = Model.Vertex;
            if (!VertexSet)
            {
                if (this.PlaceholderRenderer is IModelElementProvider modelProvider && 
                    modelProvider.Model is TriangleShapeRendererModel placeholderModel)
                {
                    vertex = placeholderModel.Vertex;
                }
            }
            return Math.Min(vertex, size);
        }

        /// <summary>
        /// Hit testing uses the layer's draw location rather than a passed rectangle.
        /// </summary>
        private PointF VertexCore => GetVertexCore(Layer.DrawLocation);

        private PointF GetVertexCore(RectangleF bounds)
        {
            var r = bounds;
            return new PointF(r.Left + r.Width * GetVertex(r), r.Top);
        }

        private Rectangle VertexRectangle
        {
            get
            {
                var p = Point.Round(VertexCore);
                // A 12x12 hit box centred on the rounded apex.
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new[] { GetVertexCore(r) };
        }

        protected override bool HandleContains(int x, int y)
        {
            if (VertexRectangle.Contains(x, y))
            {
                // A hit returns true either way; the drag flag is only raised when
                // IsDraggingVertex holds.
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGVERTEX, true);
                }
                return true;
            }
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGVERTEX))
            {
                // x 150 on bounds from 100 with width 200 gives 0.25; positions beyond the edges
                // are clamped by the setter.
                Vertex = (p.X - r.Left) / r.Width;
            }
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            // Bounds are not normalized, so a negative width places the apex measured from Left in
            // the mirrored direction, and a negative height puts it below the base.
            path.AddPolygon(new[]
            {
                new PointF(bounds.Left, bounds.Bottom),
                new PointF(bounds.Left + (bounds.Width * GetVertex(bounds)), bounds.Top),
                new PointF(bounds.Right, bounds.Bottom)
            });
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// Intersects each side, from the apex to a bottom corner, with the horizontal line at
        /// mid-height. The left margin is the left crossing and the right margin is the width minus
        /// the right crossing; the top margin is half the height. For 100x80 with vertex 0.5 the
        /// apex is (50,0), the sides cross y 40 at x 25 and 75, and the margins are left 25, right
        /// 25, top 40, bottom 0.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            bounds = bounds.NormalizeRectangle();
            var vertex = new PointF(bounds.Width * GetVertex(bounds), 0);
            if (Width < 0)
            {
                // With a negative width the apex position is mirrored across the shape's width.
                vertex.X = Math.Abs(Width) - vertex.X;
            }

            PointF p1, p2;
            p1 = PointF.Empty;
            ImagingHelper.LineIntersect(
                new[] { vertex, new PointF(0, bounds.Height), new PointF(0, bounds.Height / 2), new PointF(bounds.Width, bounds.Height / 2) },
                ref p1);

            p2 = PointF.Empty;
            ImagingHelper.LineIntersect(
                new[] { vertex, new PointF(bounds.Width, bounds.Height), new PointF(0, bounds.Height / 2), new PointF(bounds.Width, bounds.Height / 2) },
                ref p2);

            // Zero-sized bounds leave the incoming margins untouched, though the negative-height
            // swap below still applies.
            if (!bounds.Width.Equal(0) && !bounds.Height.Equal(0))
            {
                margins.Left = (int)p1.X;
                margins.Right = (int)(bounds.Width - p2.X);
                margins.Top = (int)(bounds.Height / 2);
                margins.Bottom = 0;
            }
            // A negative height moves the half-height inset from the top to the bottom.
            if (Height < 0)
            {
                margins.Bottom = margins.Top;
                margins.Top = 0;
            }
            return margins;
        }

        #region Legacy serialization

        internal TriangleShapeRenderer(IShape shape, TriangleShapeRendererModel model) : base(shape, model)
        {
        }

        private TriangleShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        //Required so that RestorePoint works
        private sealed class TriangleShapeRendererRestoreState : ShapeRendererRestoreState
        {
            /// <summary>
            /// Holds the vertex captured when a restore point is saved.
            /// </summary>
            public float Vertex { get; set; }
        }

        private static class SerializationConstants
        {
            public const string Vertex = "vertex";
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new TriangleShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            var t = rstate as TriangleShapeRendererRestoreState;
            if (t != null)
            {
                t.Vertex = Model.Vertex;
            }
        }

        /// <summary>
        /// Marks the renderer dirty when the saved vertex differs from the model's current one.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            var t = rstate as TriangleShapeRendererRestoreState;
            if (t != null)
            {
                if (!t.Vertex.Equal(Model.Vertex))
                {
                    MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Entries the base class rejects are checked for the "vertex" float, which is written
        /// straight to the model.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context))
            {
                return true;
            }

            var vertex = 0f;
            if (Serialization.GetSingle(entry, c, SerializationConstants.Vertex, ref vertex))
            {
                Model.Vertex = vertex;
                return true;
            }

            return false;
        }

        #endregion
    }
}
