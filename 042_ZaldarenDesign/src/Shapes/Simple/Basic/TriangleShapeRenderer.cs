/*
 * Draws a triangle whose apex position along the top edge is an adjustable ratio, vertex, from 0
 * at the left to 1 at the right. The ratio falls back to the placeholder renderer's value until
 * VertexSet is true, and one handle drags it. Its edits share one undo group until Commit. It is
 * stored in the "v" XML attribute, in binary serialization and in restore points. GetMargins
 * derives text insets from where the two slanted sides cross half the height.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design.Shapes.Simple.Basic
{
    [Serializable()]
    public sealed class TriangleShapeRenderer : DrawingShapeRenderer, ITriangleShapeRenderer
    {
        #region Constructors

        public TriangleShapeRenderer(IShape shape) : base(shape)
        {
        }

        public TriangleShapeRenderer(TriangleShapeRenderer other, CopyOptions copyOptions) : base(other,copyOptions)
        {
            vertex = other.vertex;
        }

        public TriangleShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        #endregion

        #region Interface Methods

        protected override System.Xml.Linq.XName XName
        {
            get { return LocalName; }
        }
        public const string LocalName = "triangle";

        
        public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer)
        {
            XElement xelement = base.CreateXElement(writer);
            // Writes the raw field, not the placeholder-resolved value from GetVertex.
            xelement.Add(new XAttribute("v", vertex));
            return xelement;
        }

        public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            base.ReadXElement(xelement, context);
            // Throws when the v attribute is missing, because the explicit float conversion of a
            // null XAttribute throws.
            vertex = (float)xelement.Attribute("v");
        }
        
        #endregion

        #region Vertex support
        private const int STATE_DRAGGINGVERTEX = 0x001;
        /// <summary>
        /// Kept between setter calls so repeated vertex edits append to one undo group; Commit sets
        /// it back to null, so the next edit starts a new group.
        /// </summary>
        Undo.IUndoGroup vertexhistory = null;

        public override void Commit()
        {
            base.Commit();
            vertexhistory = null;
        }
        /// <summary>
        /// The fraction of the width at which the apex sits; 0.5 centres it.
        /// </summary>
        private float vertex = 0.5f;
        public float Vertex
        {
            get
            {
                return GetVertex(Bounds);
            }
            set
            {
                const float MAXVERTOFFSET = 1;
                // Clamps values outside 0 to 1 first, so -0.2 becomes 0 and 1.3 becomes 1. A
                // clamped value equal to the current one records no undo and does not dirty the
                // shape.
                Zaldaren.MathEx.Constrain(ref value, 0, MAXVERTOFFSET);
                if (vertex != value)
                {
                    vertexhistory = BeginOrAppendToUndoGrouping(vertexhistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                    vertex = value;
                    VertexSet = true;
                    MakeDirty(true);
                }
            }
        }

        

        /// <summary>
        /// Uses the placeholder renderer's vertex while this renderer has no value of its own, then
        /// caps the result at 1. The bounds argument does not affect the result.
        /// </summary>
        public float GetVertex(System.Drawing.RectangleF bounds)
        {
            const float MAXVERTOFFSET = 1;
            var vert = vertex;
            if (!VertexSet)
            {
                var tr = PlaceholderRenderer as TriangleShapeRenderer;
                if (tr != null)
                    vert = tr.vertex;
            }

            return Math.Min(vert, MAXVERTOFFSET);
        }

        private PointF VertexCore
        {
            get
            {
                return GetVertexCore(Layer.DrawLocation);
            }
        }

        /// <summary>
        /// Places the handle on the top edge at the apex: Left 0, width 111 and vertex 0.5 give
        /// (55.5, Top).
        /// </summary>
        private PointF GetVertexCore(System.Drawing.RectangleF bounds)
        {
            var r = bounds;
            return new PointF(r.Left + r.Width * GetVertex(r), r.Top);
        }

        private Rectangle VertexRectangle
        {
            get
            {
                var center = Point.Round(VertexCore);
                return new Rectangle(center.X - STATEPOINTSIZE / 2, center.Y - STATEPOINTSIZE / 2, STATEPOINTSIZE, STATEPOINTSIZE);
            }
        }

        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] { GetVertexCore(r) };
        }

        /// <summary>
        /// On a hit, sets the drag flag only while IsDraggingVertex is true; a miss leaves the
        /// state unchanged.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            if (!VertexRectangle.Contains(x, y))
                return false;
            if (IsDraggingVertex)
                SetState(STATE_DRAGGINGVERTEX, true);
            return true;
        }

        /// <summary>
        /// Inverts GetVertexCore: p.X = Left + 55.5 on width 111 gives 0.5, which then passes
        /// through the clamping setter.
        /// </summary>
        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (GetState(STATE_DRAGGINGVERTEX))
                Vertex = (p.X - r.Left) / r.Width;
        }
        #endregion

        #region IDrawingShapeRenderer Members

        /// <summary>
        /// Uses the bounds as given, without normalizing, so a negative width or height mirrors the
        /// points. The base runs along Bottom from Left to Right, and the apex lies on Top at
        /// vertex × Width from Left.
        /// </summary>
        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            var pts = new PointF[]
            {
                new PointF(bounds.Left,bounds.Bottom),
                new PointF(bounds.Left + bounds.Width * GetVertex(bounds),bounds.Top),
                new PointF(bounds.Right,bounds.Bottom),
            };
            path.AddPolygon(pts);
        }

        public override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);
            // Unlike the arrow renderer, this call passes no normalized rectangle to
            // FillAndOutlinePath.
            FillAndOutlinePath(e, path);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        /// <summary>
        /// Works in a normalized box with its origin at (0,0), and mirrors the apex x when the
        /// renderer's Width is negative. Each slanted side is intersected with the horizontal line
        /// at half height. For a 100×80 box with vertex 0.5 the apex is (50,0), and the sides meet
        /// y=40 at x=25 and x=75, giving Left 25, Right 25, Top 40 and Bottom 0. The int casts
        /// truncate any fractions.
        /// </summary>
        public override IMargins GetMargins(RectangleF bounds, IMargins margins)
        {
            bounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
            PointF midv = new PointF(bounds.Width * GetVertex(bounds), 0);
            if (Width < 0)
                midv.X = Math.Abs(Width) - midv.X;
            PointF p1 = PointF.Empty, p2 = PointF.Empty;
            ImagingHelper.LineIntersect(new PointF[] { midv, new PointF(0, bounds.Height), new PointF(0, bounds.Height / 2), new PointF(bounds.Width, bounds.Height / 2) }, ref p1);
            ImagingHelper.LineIntersect(new PointF[] { midv, new PointF(bounds.Width, bounds.Height), new PointF(0, bounds.Height / 2), new PointF(bounds.Width, bounds.Height / 2) }, ref p2);
            // With zero width or height, the margins are returned as they were passed in.
            if (bounds.Width != 0 && bounds.Height != 0)
            {
                margins.Left = (int)(p1.X);
                margins.Right = (int)(bounds.Width - p2.X);
                margins.Top = (int)(bounds.Height / 2);
                margins.Bottom = 0;
            }
            // A negative Height flips the triangle vertically, so the half-height inset moves from
            // top to bottom: Top 40 and Bottom 0 become Top 0 and Bottom 40. This swap also runs
            // when the size check above was skipped.
            if (Height<0)
            {
                margins.Bottom = margins.Top;
                margins.Top = 0;
            }
            return margins;
        }

        #endregion

        #region Serialization Support
        // implement deserialization constructor
        private TriangleShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        // implement ISerializable members
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("vertex", vertex);
        }

        private sealed class TriangleShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float Vertex { get; set; }
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new TriangleShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            var state = rstate as TriangleShapeRendererRestoreState;
            if (state != null)
            {
                state.Vertex = vertex;
            }
        }

        /// <summary>
        /// Calls MakeDirty only when the saved vertex differs from the current field.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            var state = rstate as TriangleShapeRendererRestoreState;
            if (state != null)
            {
                if (state.Vertex != vertex)
                    MakeDirty(true);
            }
        }

        /// <summary>
        /// Base entries are tried first; a "vertex" entry is read into the field, and false means
        /// the name was not recognized.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "vertex", ref vertex))
                return true;
            return false;
        }
        #endregion
    }
}
