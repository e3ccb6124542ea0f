/*
 * Renders callout shapes whose tail tip, the vertex, is stored as a fraction of the shape's bounds
 * and turned into an absolute point when needed. The generic base owns the vertex. It reads the
 * vertex from its own model, or from a placeholder renderer's model until a vertex is explicitly
 * set. It also exposes the vertex as a draggable handle, widens the bounds to reach it, records
 * undoable edits and reads it back from legacy serialized entries. Painting is left to subclasses:
 * the cloud callout builds a cloud outline from eight arcs, plus two bubbles trailing toward the
 * vertex, once into a GraphicsPath and once into vector data.
 */
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.DataModel;
using Zaldaren.DataModel.Design.Renderers.Shapes;
using Zaldaren.DataModel.Design.Renderers.Shapes.Simple.Callouts;
using Zaldaren.DataModel.SimpleModels;
using Zaldaren.DataModel.SimpleTypes;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Simple.Callouts;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Undo;
using Zaldaren.Utility;
using System;
using System.Drawing;
using System.Runtime.Serialization;

namespace Zaldaren.Design.DataModel.Renderers.Shapes.Simple.Callouts
{

    /// <summary>
    /// Vertex fractions are relative to the bounds passed in, so (0, 0) is the top-left corner and
    /// (1, 1) the bottom-right; values above 1, as in the default, place the tip outside the shape.
    /// </summary>
    [Serializable()]
    public abstract class CalloutBaseShapeRenderer<TModel> : DrawingShapeRenderer<TModel>, ICalloutBaseShapeRenderer
        where TModel : CalloutBaseShapeRendererModel, new()
    {

        public override void Commit()
        {
            base.Commit();
            vertexHistory = null;//signal new history record
        }

        /// <summary>
        /// Undo group shared by consecutive vertex edits; BeginUndoGrouping receives it by ref, and
        /// it stays in use until Commit sets it back to null.
        /// </summary>
        private IUndoGroup vertexHistory;

        /// <summary>
        /// Vertex fraction that RestorePoints compares against to decide whether the tip was moved
        /// away from its starting place; the cloud callout overrides it.
        /// </summary>
        protected virtual PointF DefaultVertex => new PointF(0.8f, 1.1230769f);

        /// <summary>
        /// Reads resolve through GetVertex, so they may return the placeholder's vertex; writes
        /// take fractions of the bounds, not absolute points.
        /// </summary>
        public PointF Vertex
        {
            get
            {
                return GetVertex(Bounds);
            }
            set
            {
                // Assigning the current value does nothing: no undo entry is recorded and the
                // shape is not marked dirty.
                if (Model.Vertex != value)
                {
                    // A using statement on a null resource is legal in C#, so with no UndoManager
                    // the body still runs, just without opening a group.
                    using (UndoManager?.BeginUndoGrouping(ref vertexHistory, Resources.ResizeObject, null))
                    {
                        // The undo entry pairs the vertex with VertexSet: the new pair carries
                        // true, so an explicit assignment stops the placeholder fallback, while
                        // the captured current pair holds the old vertex and flag, including a
                        // false flag that means the vertex was inherited.
                        this.RegisterUndo(
                            oldValue =>
                            {
                                Model.Vertex = oldValue.Item1;
                                VertexSet = oldValue.Item2;
                            },
                            () => (((PointFModel)Model.Vertex).Value, VertexSet),
                            (value, true)
                        );
                    }

                    MakeDirty();
                }
            }
        }

        /// <summary>
        /// Returns the model's own vertex once VertexSet is true; before that it prefers the vertex
        /// of a placeholder renderer whose model is a callout model, and falls back to this model
        /// when there is no such placeholder.
        /// </summary>
        public PointF GetVertex(RectangleF bounds)
        {
            VertexModel model = Model.Vertex;
            
            if (!VertexSet)
            {
                if (PlaceholderRenderer is IModelElementProvider modelElementProvider &&
                    modelElementProvider.Model is CalloutBaseShapeRendererModel baseModel)
                {
                    model = baseModel.Vertex;
                }
            }
            
            return model;
        }

        /// <summary>
        /// Takes an absolute point in the space of Bounds and stores it as fractions of Bounds
        /// through the undoable Vertex setter.
        /// </summary>
        public void SetVertex(PointF point)
        {
            SetHandlePosCore(Bounds, point);
        }

        public bool ShowVertex
        {
            get
            {
                return Model.ShowVertex;
            }
            set
            {
                Model.ShowVertex = value;
            }
        }

        /// <summary>
        /// Absolute vertex within the layer's draw location; VertexRectangle builds its hit square
        /// from it.
        /// </summary>
        protected PointF VertexCore =>
                GetVertexCore(Layer.DrawLocation);

        /// <summary>
        /// Maps the vertex fraction onto bounds: with bounds (10, 20, 100, 50) and the default
        /// (0.8, 1.1230769) the result is (10 + 100 × 0.8, 20 + 50 × 1.1230769) = (90, 76.15).
        /// </summary>
        protected PointF GetVertexCore(RectangleF bounds)
        {
            RectangleF Rect = bounds;
            PointF Pct = GetVertex(Rect);
            return new PointF(Rect.Left + Rect.Width * Pct.X, Rect.Top + Rect.Height * Pct.Y);
        }

        public Rectangle VertexRectangle
        {
            get
            {
                Point p = Point.Round(VertexCore);
                // A 12 by 12 square centred on the rounded vertex: a vertex at (90.4, 76.6) rounds
                // to (90, 77) and gives the square (84, 71, 12, 12).
                return new Rectangle(p.X - 6, p.Y - 6, 12, 12);
            }
        }

        /// <summary>
        /// Absolute handle points captured by SavePoints and used once by RestorePoints.
        /// </summary>
        private PointF[] savepts;

        /// <summary>
        /// Stores the vertex in absolute coordinates for r; with ShowVertex off the array is empty,
        /// so a later restore moves nothing.
        /// </summary>
        public void SavePoints(RectangleF r)
        {
            savepts = GetHandlePoints(r);
        }

        /// <summary>
        /// Re-applies the saved absolute points to the new rectangle r so the tip stays put while
        /// the bounds move or resize; a vertex still at its default is left to follow the bounds.
        /// The saved points are dropped either way, so only the first call after SavePoints has any
        /// effect.
        /// </summary>
        public void RestorePoints(RectangleF r)
        {
            if (savepts != null)
            {
                if (Model.Vertex != DefaultVertex)
                    // Restore Only when some other tool is changing Position anyway
                    foreach (PointF p in savepts)
                        SetHandlePosCore(r, p);
                savepts = null;
            }
        }
        /// <summary>
        /// Only the vertex is offered as a handle, and only while ShowVertex is on.
        /// </summary>
        public override PointF[] GetHandlePoints(RectangleF r)
        {
            if (ShowVertex)
            {
                return new PointF[] {
                    GetVertexCore(r)
                };
            }
            return new PointF[0];
        }

        /// <summary>
        /// State flag set when a hit lands on the vertex square while IsDraggingVertex holds;
        /// SetHandlePos moves the vertex only while it is set.
        /// </summary>
        private const int STATE_DRAGGINGVERTEX = 1;

        protected override bool HandleContains(int x, int y)
        {
            if (ShowVertex && VertexRectangle.Contains(x, y))
            {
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
            if (ShowVertex && GetState(STATE_DRAGGINGVERTEX))
            {
                SetHandlePosCore(r, p);
            }
        }
        /// <summary>
        /// Inverse of GetVertexCore: with r = (10, 20, 100, 50) the point (90, 76.15) becomes (0.8,
        /// 1.123). It goes through the Vertex setter, so every move is undoable and marks the shape
        /// dirty.
        /// </summary>
        private void SetHandlePosCore(RectangleF r, PointF p)
        {
            Vertex = new PointF((p.X - r.Left) / r.Width, (p.Y - r.Top) / r.Height);
        }

        /// <summary>
        /// Grows the bounds by a 1 by 1 rectangle at the vertex so the tip is included: bounds (0,
        /// 0, 100, 50) with vertex (0.8, 1.1230769) put the tip at (80, 56.15), and the union is
        /// (0, 0, 100, 57.15).
        /// </summary>
        protected override RectangleF GetBounds(RectangleF bounds)
        {
            if (ShowVertex)
            {
                PointF p = GetVertexCore(bounds);
                RectangleF r = new RectangleF(p.X, p.Y, 1, 1);
                return RectangleF.Union(bounds, r);
            }
            return bounds;
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            // The Painting is done in the Derived Classes.
        }

        internal CalloutBaseShapeRenderer(IShape shape, TModel model) : base(shape, model)
        {
        }

        protected CalloutBaseShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }

        /// <summary>
        /// Snapshot of the vertex taken by SaveRestorePoint so OnRestored can tell whether it
        /// changed.
        /// </summary>
        protected class CalloutBaseShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public PointF Vertex { get; set; }
        }

        /// <summary>
        /// Supplies the callout subclass of the restore state so SaveRestorePoint has a Vertex slot
        /// to fill.
        /// </summary>
        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new CalloutBaseShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is CalloutBaseShapeRendererRestoreState s)
            {
                s.Vertex = Model.Vertex;
            }
        }

        /// <summary>
        /// Marks the shape dirty only when the restored vertex differs from the snapshot;
        /// everything else is handled by the base call.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is CalloutBaseShapeRendererRestoreState s)
            {
                if(s.Vertex!=Model.Vertex)
                {
                    MakeDirty();
                }
            }
        }

        private static class SerializationConstants
        {
            public const string Vertex = "vertex";
            public const string ShowVertex = "showvertex";
        }

        /// <summary>
        /// Handles one serialized entry: if the base claims it, that is the end; otherwise the
        /// vertex key sets the vertex and the showvertex key sets the flag. False is returned only
        /// when none of the three match.
        /// </summary>
        protected override bool LegacySetObjectData(SerializationEntry entry, IFormatterConverter c,StreamingContext context)
        {
            if (base.LegacySetObjectData(entry, c, context)) return true;
            PointF PT = PointF.Empty;
            if (entry.GetPointF(c, SerializationConstants.Vertex, ref PT))
                Model.Vertex = (VertexModel)PT;
            else
            {
                bool val = false;
                if (entry.GetBoolean(c, SerializationConstants.ShowVertex, ref val))
                    Model.ShowVertex = val;
                else return false;
            }
            return true;
        }
    }

    /// <summary>
    /// Cloud callout: the body is eight chained arcs, and when the vertex is shown and lies outside
    /// the cloud, two filled circles step from the cloud toward the tip.
    /// </summary>
    [Serializable()]
    public sealed class CloudCalloutShapeRenderer : CalloutBaseShapeRenderer<CloudCalloutShapeRendererModel>
    {
        protected override PointF DefaultVertex
        {
            get
            {
                return new PointF(0.9f, 1.15f);
            }
        }

        /// <summary>
        /// Produces no vector data for bounds that normalize to zero width or height.
        /// </summary>
        protected override void GetVectorData(VectorDataArgs e)
        {
            RectangleF r = e.Bounds.NormalizeRectangle();
            if (!FloatingPointHelper.Equal(r.Width, 0) && !FloatingPointHelper.Equal(r.Height, 0))
                AddToVectorData(e.VectorData, e.Bounds);
        }

        /// <summary>
        /// Emits the cloud outline as one path, then two separately filled shapes: the larger
        /// bubble halfway between the cloud's edge and the tip, and the smaller ring centred on the
        /// tip.
        /// </summary>
        private void AddToVectorData(bwVectorData vData, RectangleF bounds)
        {
            using (var path = new System.Drawing.Drawing2D.GraphicsPath())
            {
                AddCloud(path, bounds);
                vData.DrawPath(path.GetBounds(), path.PathData.Points, path.PathData.Types);
                vData.EndPath();

                // The vertex is tested against the cloud path alone, since no bubbles have been
                // added yet; a tip inside the cloud gets no bubbles.
                var vertexPoint = GetVertexCore(bounds);
                var normalizeRect = bounds.NormalizeRectangle();
                if (FloatingPointHelper.Equal(normalizeRect.Width, 0) == false && FloatingPointHelper.Equal(normalizeRect.Height, 0) == false)
                {
                    float ptTip;
                    float ptBump;
                    // Both bubble sizes scale with width only and are capped: a 157-wide cloud
                    // gives a ring of min(157 × 20 / 314, 20) = 10 and a bubble of min(157 × 32 /
                    // 314, 32) = 16; from width 314 on they stay at 20 and 32.
                    float Size = normalizeRect.Width;

                    // scale the Radius of the Ellipses so that they are an apparent constant size
                    float ptRadius;
                    const float iTipAdjPct = 314f;
                    // 314 Points is the Modded Size of the Callout.

                    if (ShowVertex && !path.IsVisible(vertexPoint))
                    {
                        // The inner ellipse is 20x20
                        ptTip = Math.Min(Size * (20f / iTipAdjPct), 20f);
                        RectangleF tipRect = new RectangleF(vertexPoint.X - (ptTip / 2),
                                                            vertexPoint.Y - (ptTip / 2), ptTip, ptTip);

                        // The outer smaller ellipse is 32x32
                        // Find a point on the edge of the Oval at the same angle as the vertex.
                        float RX = normalizeRect.Width / (2f + 16f / normalizeRect.Width);
                        float RY = normalizeRect.Height / (2f + 16f / normalizeRect.Height);
                        // RX and RY are the half-axes of an ellipse slightly smaller than the
                        // bounds, centred at Left + RX, Top + RY; with width 160, RX = 160 / (2 +
                        // 16 / 160) ≈ 76.19. DX and DY are the vertex's offset from that centre.
                        float DX = vertexPoint.X - (normalizeRect.Left + RX);
                        float DY = vertexPoint.Y - (normalizeRect.Top + RY);
                        // Scales the offset so it lands on the ellipse x²/RX² + y²/RY² = 1 along
                        // the same direction, giving the edge point facing the tip; the bubble is
                        // then centred midway between that point and the vertex.
                        float PX = (float)(RX * RY * DX / Math.Sqrt((RY * DX) * (RY * DX) + (RX * DY) * (RX * DY)));
                        float PY = (float)(RX * RY * DY / Math.Sqrt((RY * DX) * (RY * DX) + (RX * DY) * (RX * DY)));
                        PX += normalizeRect.Left + RX;
                        PY += normalizeRect.Top + RY;
                        // Get a point in the middle between that point perimeter of the Clout
                        // and the point defined by the vertex.
                        PX = (PX + vertexPoint.X) / 2;
                        PY = (PY + vertexPoint.Y) / 2;
                        // for visual appeal have the top outer ellipse slightly bigger than the one below it.
                        ptBump = Math.Min(Size * (32f / iTipAdjPct), 32f);
                        ptRadius = ptBump;

                        // Each bubble is created as its own filled shape using the current line
                        // style; the single EndPath after the ring finishes both.
                        vData.CreateShape(true);
                        vData.SetLineStyle();
                        vData.StartFill();
                        // Draw the ellipse above the tip to pop.
                        vData.DrawEllipse(PX - (ptRadius / 2), PY - (ptRadius / 2), ptRadius, ptRadius);
                        vData.CreateShape(true);
                        vData.SetLineStyle();
                        vData.StartFill();

                        // Draw the bubbly ring around the tip
                        vData.DrawEllipse(tipRect);
                        vData.EndPath();
                    }
                }
            }
        }

        /// <summary>
        /// Path counterpart of AddToVectorData with the same bubble geometry; CloseAllFigures
        /// closes the cloud outline before the vertex test and before the ellipses are added.
        /// </summary>
        public override void AddToPath(System.Drawing.Drawing2D.GraphicsPath path, RectangleF bounds)
        {
            AddCloud(path, bounds);
            PointF vertexPoint = GetVertexCore(bounds);
            RectangleF normalizeRect = bounds.NormalizeRectangle();
            if (FloatingPointHelper.Equal(normalizeRect.Width, 0) == false && FloatingPointHelper.Equal(normalizeRect.Height, 0) == false)
            {
                path.CloseAllFigures();
                float ptTip;
                float ptBump;
                float Size = normalizeRect.Width;

                // scale the Radius of the Ellipses so that they are an apparent constant size
                float ptRadius;
                const float iTipAdjPct = 314f; // 314 Points is the Modded Size of the Callout.

                if (ShowVertex && !path.IsVisible(vertexPoint))
                {
                    // The inner ellipse is 20x20
                    ptTip = Math.Min(Size * (20f / iTipAdjPct), 20f);
                    RectangleF tipRect = new RectangleF(vertexPoint.X - (ptTip / 2), vertexPoint.Y - (ptTip / 2),
                        ptTip, ptTip);

                    // The outer smaller ellipse is 32x32
                    // Find a point on the edge of the Oval at the same angle as the vertex.
                    float RX = normalizeRect.Width / (2f + (16f / normalizeRect.Width));
                    float RY = normalizeRect.Height / (2f + (16f / normalizeRect.Height));
                    float DX = vertexPoint.X - (normalizeRect.Left + RX);
                    float DY = vertexPoint.Y - (normalizeRect.Top + RY);
                    float PX = (float)((RX * RY * DX) / Math.Sqrt((RY * DX) * (RY * DX) + (RX * DY) * (RX * DY)));
                    float PY = (float)((RX * RY * DY) / Math.Sqrt((RY * DX) * (RY * DX) + (RX * DY) * (RX * DY)));
                    PX += normalizeRect.Left + RX;
                    PY += normalizeRect.Top + RY;
                    // Get a point in the middle between that point perimeter of the Clout
                    // and the point defined by the vertex.
                    PX = (PX + vertexPoint.X) / 2;
                    PY = (PY + vertexPoint.Y) / 2;
                    // for visual appeal have the top outer ellipse slightly bigger than the one below it.
                    ptBump = Math.Min(Size * (32f / iTipAdjPct), 32f);
                    ptRadius = ptBump;

                    // Draw the ellipse above the tip to pop.
                    path.AddEllipse(PX - (ptRadius / 2), PY - (ptRadius / 2), ptRadius, ptRadius);

                    // Draw the bubbly ring around the tip
                    path.AddEllipse(tipRect);
                }
            }
        }

        /// <summary>
        /// Chains eight elliptical arcs, each placed by fractions of the normalized width and
        /// height; GraphicsPath joins consecutive arcs with straight lines, so together they form
        /// one outline. Zero-size bounds add nothing.
        /// </summary>
        private void AddCloud(System.Drawing.Drawing2D.GraphicsPath path, RectangleF bounds)
        {
            RectangleF normalizeRect = bounds.NormalizeRectangle();
            if (FloatingPointHelper.Equal(normalizeRect.Width, 0) == false && FloatingPointHelper.Equal(normalizeRect.Height, 0) == false)
            {
                float W = normalizeRect.Width;
                float H = normalizeRect.Height;

                RectangleF r;
                r = new RectangleF(normalizeRect.Left + W * 0.3312102f, normalizeRect.Top + H * 0.015957447f, W * 0.54140127f, H * 0.63829786f);
                path.AddArc(r, 270, 88);

                r = new RectangleF(normalizeRect.Left + W * 0.6942675f, normalizeRect.Top + H * 0.32978722f, W * 0.30254778f, H * 0.43617022f);
                path.AddArc(r, 282, 156);

                r = new RectangleF(normalizeRect.Left + W * 0.50955415f, normalizeRect.Top + H * 0.61170214f, W * 0.36305732f, H * 0.2819149f);
                path.AddArc(r, 3, 100);

                r = new RectangleF(normalizeRect.Left + W * 0.4936306f, normalizeRect.Top + H * 0.69148934f, W * 0.18152866f, H * 0.30319148f);
                path.AddArc(r, 25, 152);

                r = new RectangleF(normalizeRect.Left + W * 0.3057325f, normalizeRect.Top + H * 0.67021275f, W * 0.27707008f, H * 0.18085106f);
                path.AddArc(r, 80, 95);

                r = new RectangleF(normalizeRect.Left + W * 0f, normalizeRect.Top + H * 0.30319148f, W * 0.41401273f, H * 0.4787234f);
                path.AddArc(r, 90, 148);

                // The last two arcs use a 314 / W term: at W = 314 this arc sweeps 160°, and the
                // closing arc runs from 198° for 72°. The closing arc always ends at 197 + 90 − 17
                // = 270°, where the first arc starts on the same ellipse, so the outline meets
                // itself at any width.
                r = new RectangleF(normalizeRect.Left + W * 0.12420382f, normalizeRect.Top + H * 0.15957446f, W * 0.25159237f, H * 0.27659574f);
                path.AddArc(r, 175, 159 + (314f / W));  // + Epsilon

                // Reuses the first arc's rectangle so the outline ends on the ellipse it began
                // from.
                r = new RectangleF(normalizeRect.Left + W * 0.3312102f, normalizeRect.Top + H * 0.015957447f, W * 0.54140127f, H * 0.63829786f);
                path.AddArc(r, 197 + (314f / W), 90 - (17 + (314f / W)));  // + Epsilon
            }
        }

        /// <summary>
        /// Winding fill keeps overlapping figures, such as the cloud and its bubbles, filled
        /// instead of cutting holes where they cross. For zero-size bounds the empty path is still
        /// handed to SetPath.
        /// </summary>
        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {
            var gp = new System.Drawing.Drawing2D.GraphicsPath();
            gp.FillMode = System.Drawing.Drawing2D.FillMode.Winding;
            RectangleF normRect = e.Bounds.NormalizeRectangle();
            if (FloatingPointHelper.Equal(normRect.Width, 0) == false && FloatingPointHelper.Equal(normRect.Height, 0) == false)
            {
                AddToPath(gp, e.Bounds);
                FillAndOutlinePath(e, gp, normRect);
                TransformPath(gp, e.Bounds);
            }
            SetPath(gp);
        }

        internal CloudCalloutShapeRenderer(IShape shape, CloudCalloutShapeRendererModel model) : base(shape, model)
        {
        }

        private CloudCalloutShapeRenderer(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
