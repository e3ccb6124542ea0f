/*
 * Renders older callouts whose vertex always comes from the renderer's own model, as fractions of
 * the bounds, with no placeholder fallback and no switch to hide it. The vertex is always a handle
 * and always enlarges the bounds. It is dragged through the state flag set in HandleContains and
 * written through an undoable setter. The serialized form carries only the vertex key, and
 * painting is left to subclasses.
 */
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Undo;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts
{

    [Serializable()]
    public abstract class LegacyCalloutBaseShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, ILegacyCalloutBaseShapeRenderer
        where TModel : LegacyCalloutBaseShapeRendererModel, new()
    {

        public override void Commit()
        {
            base.Commit();
            vertexHistory = null;//signal new history record
        }

        private IUndoGroup vertexHistory;

        /// <summary>
        /// Writes record only the vertex; there is no VertexSet flag to capture or restore here.
        /// </summary>
        public PointF Vertex
        {
            get
            {
                return GetVertex(Bounds);
            }
            set
            {
                if (Model.Vertex != value)
                {
                    // Passing the field by ref lets consecutive edits share one undo group until
                    // Commit clears it.
                    using (UndoManager?.BeginUndoGrouping(ref vertexHistory, Resources.ResizeObject, null))
                    {
                        this.RegisterUndo(
                            oldValue =>
                            {
                                Model.Vertex = oldValue;
                            },
                            () => ((PointFModel)Model.Vertex).Value,
                            value
                        );
                    }

                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Always the model's vertex; the bounds argument does not change the result.
        /// </summary>
        public PointF GetVertex(RectangleF bounds) => Model.Vertex;

        protected PointF VertexCore =>
                GetVertexCore(Layer.DrawLocation);

        /// <summary>
        /// A 12 by 12 hit square centred on the rounded absolute vertex within the layer's draw
        /// location.
        /// </summary>
        public Rectangle VertexRectangle
        {
            get
            {
                Point p = Point.Round(VertexCore);
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        protected PointF GetVertexCore(RectangleF bounds)
        {
            RectangleF Rect = bounds;
            PointF Pct = GetVertex(Rect);
            return new PointF(Rect.Left + Rect.Width * Pct.X, Rect.Top + Rect.Height * Pct.Y);
        }

        internal LegacyCalloutBaseShapeRenderer(IShape shape, TModel model) : base(shape, model)
        {
        }

        protected LegacyCalloutBaseShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // The Painting is done in the Derived Classes.
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] {
                GetVertexCore(r)
            };
        }

        /// <summary>
        /// The 1 by 1 rectangle at the tip pulls the bounds out to include a vertex that lies
        /// outside the shape.
        /// </summary>
        protected override RectangleF GetBounds(RectangleF bounds)
        {
            PointF p = GetVertexCore(bounds);
            RectangleF r = new RectangleF(p.X, p.Y, 1, 1);
            RectangleF rc = RectangleF.Union(bounds, r);
            return rc;
        }

        private const int STATE_DRAGGINGVERTEX = 1;

        protected override bool HandleContains(int x, int y)
        {
            if (VertexRectangle.Contains(x, y))
            {
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGVERTEX, true);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts the dragged absolute point back to fractions of r, so (90, 76.15) in (10, 20,
        /// 100, 50) gives (0.8, 1.123).
        /// </summary>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGVERTEX))
            {
                Vertex = new PointF((p.X - r.Left) / r.Width, (p.Y - r.Top) / r.Height);
            }
        }

        private static class SerializationConstants
        {
            public const string Vertex = "vertex";
        }

        /// <summary>
        /// Returns false for any entry that the base does not claim and that is not the vertex key.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;
            PointF PT = PointF.Empty;
            if (entry.GetPointF(c, SerializationConstants.Vertex, ref PT))
                Model.Vertex = (VertexModel)PT;
            else return false;
            return true;
        }
    }
}
