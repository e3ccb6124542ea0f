/*
 * Stores a callout's tail tip as a vertex relative to the shape bounds, where (0,0) is the
 * top-left corner and (1,1) the bottom-right, so values past 1 put the tip outside the body.
 * GetVertexCore turns it into an absolute point for a given rectangle, and the handle, hit-test
 * and bounds methods all build on that. A drag moves the vertex through SetHandlePos only after
 * HandleContains has armed the dragging state. Every change goes through the Vertex setter, which
 * groups undo entries until Commit. Both XML and binary serialization write the vertex and its
 * visibility.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Drawing;
using System;

namespace Zaldaren.Design.Shapes.Simple.Callouts
{
    [Serializable]
    public abstract class CalloutBaseShapeRenderer : DrawingShapeRenderer, ICalloutBaseShapeRenderer
    {
        protected class CalloutBaseShapeRendererRestoreState : ShapeRenderer.ShapeRendererRestoreState
        {
            public PointF Vertex
            {
                get;
                set;
            }

            public CalloutBaseShapeRendererRestoreState()
            { }
        }

        #region Data

        /// <summary>
        /// Undo group reused by successive Vertex changes, so a whole drag becomes one undo step;
        /// Commit clears it so the next change starts a new group.
        /// </summary>
        private Zaldaren.Undo.IUndoGroup? vertexhistory;
        private const int StateDraggingVertex = 1;

        #endregion

        #region Data

        protected PointF vertex = PointF.Empty;
        private bool _showvertex = true;
        private PointF[]? savepts;

        #endregion

        public override void Commit()
        {
            base.Commit();
            this.vertexhistory = null;
        }

        #region ICalloutBaseShapeRenderer members

        /// <summary>
        /// With the default shape size of 97x65 this puts the tip at about (77.6, 73), below the
        /// body's bottom edge.
        /// </summary>
        protected virtual PointF DefaultVertex => new PointF(0.8F, 1.1230769F);

        public PointF Vertex
        {
            get
            {
                return GetVertex(this.Bounds);
            }
            set
            {
                if (this.vertex != value)
                {
                    this.vertexhistory = this.BeginOrAppendToUndoGrouping(this.vertexhistory, Properties.Resources.ResizeObject);
                    this.vertex = value;
                    this.VertexSet = true;
                    this.MakeDirty(true);
                }
            }
        }

        public PointF GetVertex(RectangleF bounds)
        {

            var ret = vertex;
            // Until a vertex has been set on this renderer, the placeholder renderer's vertex is
            // used, provided it is a callout renderer.
            if (!VertexSet)
            {
                if (this.PlaceholderRenderer is CalloutBaseShapeRenderer renderer)
                {
                    ret = renderer.vertex;
                }
            }
            return ret;
        }

        public void SetVertex(PointF point)
        {
            this.SetHandlePosCore(this.Bounds, point);
        }


        public bool ShowVertex
        {
            get
            {
                return _showvertex;
            }
            set
            {
                _showvertex = value;
            }
        }

        protected PointF VertexCore
        {
            get
            {
                return GetVertexCore(Layer.DrawLocation);
            }
        }

        protected PointF GetVertexCore(RectangleF bounds)
        {
            var r = bounds;
            var v = this.GetVertex(r);
            // Example: bounds (10, 20, 100, 50) with vertex (0.8, 1.2) give 10 + 80 = 90 and 20 +
            // 60 = 80, so the point is (90, 80).
            return new PointF(r.Left + (r.Width * v.X), r.Top + (r.Height * v.Y));
        }

        public Rectangle VertexRectangle
        {
            get
            {
                var vp = Point.Round(this.VertexCore);
                // A 12x12 box centred on the rounded vertex; (77.6, 73) rounds to (78, 73) and
                // gives (72, 67, 12, 12). It serves as the hit target and as the area the layer
                // adds to its render rectangle.
                return new Rectangle(vp.X - 6, vp.Y - 6, 12, 12);
            }
        }

        public void SavePoints(RectangleF r)
        {
            this.savepts = GetHandlePoints(r);
        }

        public void RestorePoints(RectangleF r)
        {
            if (this.savepts == null)
            {
                return;
            }

            // A vertex still at its default is left alone, so only a moved tip is re-anchored.
            // savepts is cleared either way, so each save is restored at most once.
            if (this.vertex != DefaultVertex)
            {
                foreach (var p in this.savepts)
                {
                    SetHandlePosCore(r, p);
                }
            }
            savepts = null;
        }

        #endregion

        #region ShapeRenderer members


        public override PointF[] GetHandlePoints(RectangleF r)
        {
            if (!this.ShowVertex)
            {
                return [];
            }
            return [GetVertexCore(r)];
        }

        protected override bool HandleContains(int x, int y)
        {
            if (this.ShowVertex && this.VertexRectangle.Contains(x, y))
            {
                // Arms the dragging state so that SetHandlePos will move the vertex. A hit without
                // a drag still returns true but leaves the state unarmed.
                if (this.IsDraggingVertex)
                {
                    this.SetState(StateDraggingVertex, true);
                }
                return true;
            }
            return false;
        }

        protected override void SetHandlePos(RectangleF r, PointF p)
        {
            if (this.ShowVertex)
            {
                // Moves of any other handle are ignored, so the vertex stays unchanged.
                if (this.GetState(StateDraggingVertex))
                {
                    SetHandlePosCore(r, p);
                }
                return;
            }
        }

        void SetHandlePosCore(RectangleF r, PointF p)
        {
            // Turns an absolute point back into relative terms; point (50, 100) in bounds (0, 0,
            // 100, 50) gives vertex (0.5, 2.0). The Vertex setter also records undo and marks the
            // vertex as set.
            this.Vertex = new PointF((p.X - r.Left) / r.Width, (p.Y - r.Top) / r.Height);
        }

        protected override RectangleF GetBounds(RectangleF bounds)
        {
            if (!this.ShowVertex)
            {
                return bounds;
            }
            var p = GetVertexCore(bounds);
            // The vertex counts as a 1x1 box, so the bounds grow just enough to include the tip.
            var vr = new RectangleF(p.X, p.Y, 1, 1);
            return RectangleF.Union(bounds, vr);
        }

        public override void OnPaintAppearance(PaintLayerEventArgs e)
        {

        }

        #endregion


        protected CalloutBaseShapeRenderer(IShape shape)
        : base(shape)
        {
            // DefaultVertex is virtual, so an override in a derived renderer, such as the cloud's,
            // supplies the starting tip.
            this.vertex = this.DefaultVertex;
        }

        protected CalloutBaseShapeRenderer(CalloutBaseShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            this.vertex = other.vertex;
            this._showvertex = other._showvertex;
        }

        protected CalloutBaseShapeRenderer(XElement xelement, IXContext context)
            : base(xelement, context)
        { }

        public override XElement CreateXElement(IXWriter writer)
        {
            var element = base.CreateXElement(writer);
            element.Add
            (
                this.vertex.CreateXElement("v"),
                new XAttribute("showV", _showvertex)
            );
            return element;
        }

        public override void ReadXElement(XElement xelement, IXContext context)
        {
            base.ReadXElement(xelement, context);

            // Reads back the element and the attribute that CreateXElement writes, under the same
            // names.
            this.vertex = xelement.Element("v").ToPointF();
            this._showvertex = (bool)xelement.Attribute("showV");
        }

        #region Serialization

        protected CalloutBaseShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("vertex", this.vertex);
            info.AddValue("showvertex", _showvertex);
        }
        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new CalloutBaseShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            if (rstate is CalloutBaseShapeRendererRestoreState state)
            {
                // Records the vertex so that OnRestored can tell whether an undo or redo moved it.
                state.Vertex = this.vertex;
            }
        }

        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            if (rstate is CalloutBaseShapeRendererRestoreState state)
            {
                if (state.Vertex != this.vertex)
                {
                    // Forces a redraw only when the restored vertex differs from the current one.
                    this.MakeDirty(true);
                }
            }
        }

        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            // Short-circuits: each entry is taken by the first handler that recognises its name,
            // with the base class tried first.
            return base.SetObjectData(entry, c, context)
                   || entry.GetPointF(c, "vertex", ref vertex)
                   || entry.GetBoolean(c, "showvertex", ref _showvertex);
        }
        #endregion
    }
}
