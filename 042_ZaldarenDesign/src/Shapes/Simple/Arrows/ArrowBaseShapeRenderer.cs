/*
 * Draws a block arrow whose head width and shaft thickness are adjustable ratios, with two
 * draggable handles that change them. headwidth is a multiple of the rectangle's shorter side and
 * tailheight is a fraction of its height. Both are clamped when set and when read, and both fall
 * back to the placeholder renderer's values until VertexSet is true. Painting runs AddToPath, then
 * AddPolygon, then Warp, followed by fill, transform and SetPath. Both ratios are kept in XML
 * attributes, binary serialization and undo restore points, and each ratio's edits share one undo
 * group until Commit.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Runtime.Serialization;
using System.Xml.Linq;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Undo;
using Properties = Zaldaren.Design.Properties;

namespace Zaldaren.Design.Shapes.Simple.Arrows
{
    [Serializable]
    public abstract class ArrowBaseShapeRenderer : DrawingShapeRenderer, IArrowBaseShapeRenderer
    {
        /// <summary>
        /// The main constructor replaces these starting values with DefaultHeadWidth and
        /// DefaultTailHeight, and the copy constructor replaces them with the source renderer's
        /// values.
        /// </summary>
        private float headwidth = 0.25f;
        private float tailheight = 0.5f;

        /// <summary>
        /// Subclasses override this to change the starting head width. The value is a multiple of
        /// the shorter side, so 0.5 on a 200×100 box means a 50-pixel head.
        /// </summary>
        protected virtual float DefaultHeadWidth
        {
            get
            {
                return 0.5f;
            }
        }

        protected ArrowBaseShapeRenderer(IShape shape)
            : base(shape)
        {
            // These virtual defaults are read inside the base constructor, so an override runs
            // before its own class's constructor body and must not depend on fields set there.
            headwidth = DefaultHeadWidth;
            tailheight = DefaultTailHeight;
        }

        protected ArrowBaseShapeRenderer(ArrowBaseShapeRenderer other, CopyOptions copyOptions)
            : base(other, copyOptions)
        {
            headwidth = other.headwidth;
            tailheight = other.tailheight;
        }

        /// <summary>
        /// Setting both history references to null ends the current undo groups, so the next
        /// HeadWidth or TailHeight change passes null to BeginOrAppendToUndoGrouping again.
        /// </summary>
        public override void Commit()
        {
            base.Commit();
            headwidthhistory = null;
            tailheighthistory = null;
        }

        protected ArrowBaseShapeRenderer(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context) : base(xelement, context)
        {
        }

        #region HeadWidth support
        /// <summary>
        /// Holds the undo group for consecutive head-width edits. Each setter call passes it in and
        /// stores what BeginOrAppendToUndoGrouping returns, so many small changes during a drag can
        /// share one group until Commit.
        /// </summary>
        Undo.IUndoGroup headwidthhistory = null;

        public float HeadWidth
        {
            get
            {
                return GetHeadWidth(Bounds);
            }
            set
            {
                // The value is clamped to the range 0 to maximum before it is compared, so a value
                // equal to the clamped current one records no undo and does not dirty the shape.
                // For example, on a 200×100 box the maximum is 2, so 3 becomes 2.
                var maximumWidth = GetMaximumRelativeHeadWidth(Bounds);
                Zaldaren.MathEx.Constrain(ref value, 0, maximumWidth);
                if (headwidth != value)
                {
                    headwidthhistory = BeginOrAppendToUndoGrouping(headwidthhistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                    headwidth = value;
                    // Marks the renderer as holding its own value, which makes GetHeadWidth and
                    // GetTailHeight stop reading the placeholder renderer.
                    VertexSet = true;
                    MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Returns width divided by height for a wide box and 1 otherwise, so the head can span at
        /// most the full width. A 200×100 box gives 2, and 2 × 100 is 200 pixels; a 100×200 box
        /// gives 1, which is 100 pixels.
        /// </summary>
        protected virtual float GetMaximumRelativeHeadWidth(RectangleF bounds)
        {
            var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
            if (r.Width > r.Height)
                return r.Width / r.Height;
            return 1;
        }

        /// <summary>
        /// Reads the stored ratio, or the placeholder's ratio when VertexSet is false and the
        /// placeholder is an arrow renderer. It then caps the result at the maximum for these
        /// bounds, so a box shrunk after editing never draws a head wider than itself.
        /// </summary>
        public float GetHeadWidth(System.Drawing.RectangleF bounds)
        {
            var headwidth = this.headwidth;
            if (!VertexSet)
            {
                var abs = PlaceholderRenderer as ArrowBaseShapeRenderer;
                if (abs != null)
                    headwidth = abs.headwidth;
            }

            return Math.Min(headwidth, GetMaximumRelativeHeadWidth(bounds));
        }
        #endregion

        #region TailHeight support
        Undo.IUndoGroup tailheighthistory = null;

        protected virtual float DefaultTailHeight
        {
            get
            {
                return 0.5f;
            }
        }

        public float TailHeight
        {
            get
            {
                return GetTailHeight(Bounds);
            }
            set
            {
                var maximumTailHeight = GetMaxRelativeTailHeight(Bounds);
                Zaldaren.MathEx.Constrain(ref value, 0, maximumTailHeight);
                if (tailheight != value)
                {
                    tailheighthistory = BeginOrAppendToUndoGrouping(tailheighthistory, Zaldaren.Design.Properties.Resources.ResizeObject);
                    tailheight = value;
                    VertexSet = true;
                    MakeDirty(true);
                }
            }
        }

        /// <summary>
        /// Tail height is a fraction of the box height, so 1 means the shaft fills the full height.
        /// </summary>
        protected virtual float GetMaxRelativeTailHeight(RectangleF bounds)
        {
            return 1;
        }

        public float GetTailHeight(System.Drawing.RectangleF bounds)
        {
            var tailheight = this.tailheight;
            if (!VertexSet)
            {
                var abs = PlaceholderRenderer as ArrowBaseShapeRenderer;
                if (abs != null)
                    tailheight = abs.tailheight;
            }

            return Math.Min(tailheight, GetMaxRelativeTailHeight(bounds));
        }
        #endregion

        #region Drawing StateRectangles
        private PointF HeadWidthCore
        {
            get
            {
                return GetHeadWidthCore(Layer.DrawLocation);
            }
        }

        /// <summary>
        /// Converts the ratio to pixels by multiplying it by the signed shorter side. A ratio of
        /// 0.5 on a 200×100 box gives 50, and the same box with negative width gives -50.
        /// </summary>
        protected virtual float GetHeadWidthInPixels(RectangleF bounds)
        {
            return GetRelativeDimension(bounds) * GetHeadWidth(bounds);
        }

        /// <summary>
        /// Places the head-width handle on the top edge where the head begins. For bounds from x=0
        /// to 200 and a 50-pixel head, it sits at (150, Top). With negative width the pixel value
        /// is negative, so the point lands on the other side of Right.
        /// </summary>
        protected virtual PointF GetHeadWidthCore(RectangleF bounds)
        {
            var r = bounds;
            return new PointF(r.Right - GetHeadWidthInPixels(bounds), r.Top);
        }

        /// <summary>
        /// Normalizing first makes the minimum use positive sizes. GetFlippedRelativeDimension then
        /// restores the sign, so pixel offsets follow a horizontal flip.
        /// </summary>
        protected virtual float GetRelativeDimension(RectangleF bounds)
        {
            var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
            var dim = Math.Min(r.Width, r.Height);
            return GetFlippedRelativeDimension(dim, bounds);
        }

        protected virtual float GetFlippedRelativeDimension(float relativeDimension, RectangleF bounds)
        {
            var dim = relativeDimension;
            if (bounds.Width < 0) dim *= -1;
            return dim;
        }

        /// <summary>
        /// A square of STATEPOINTSIZE pixels centred on the rounded handle point in
        /// Layer.DrawLocation; HandleContains hit-tests against it.
        /// </summary>
        protected Rectangle HeadWidthRectangle
        {
            get
            {
                var center = Point.Round(HeadWidthCore);
                return new Rectangle(center.X - STATEPOINTSIZE / 2, center.Y - STATEPOINTSIZE / 2, STATEPOINTSIZE, STATEPOINTSIZE);
            }
        }

        private PointF TailHeightCore
        {
            get
            {
                return GetTailHeightCore(Layer.DrawLocation);
            }
        }

        /// <summary>
        /// Places the tail handle on the left edge at the shaft's upper edge. With height 100 and
        /// ratio 0.5 it is Top + 50 − 25, which is 25 pixels below Top.
        /// </summary>
        protected virtual System.Drawing.PointF GetTailHeightCore(System.Drawing.RectangleF bounds)
        {
            var r = bounds;
            return new System.Drawing.PointF(r.Left, r.Top + r.Height / 2 - r.Height * GetTailHeight(r) / 2);
        }

        protected System.Drawing.Rectangle TailHeightRectangle
        {
            get
            {
                var center = System.Drawing.Point.Round(TailHeightCore);
                return new System.Drawing.Rectangle(center.X - STATEPOINTSIZE / 2, center.Y - STATEPOINTSIZE / 2, STATEPOINTSIZE, STATEPOINTSIZE);
            }
        }
        #endregion

        #region ISerializable Members
        public override XElement CreateXElement(Zaldaren.Runtime.Serialization.IXWriter writer)
        {
            XElement xelement = base.CreateXElement(writer);
            // Writes the raw fields, not the clamped or placeholder values that GetHeadWidth and
            // GetTailHeight return.
            xelement.Add(new XAttribute("cx", headwidth), new XAttribute("cy", tailheight));
            return xelement;
        }
        public override void ReadXElement(XElement xelement, Zaldaren.Runtime.Serialization.IXContext context)
        {
            base.ReadXElement(xelement, context);
            // The explicit float conversion of XAttribute throws when the attribute is absent, so
            // XML without cx or cy fails to load here.
            headwidth = (float)xelement.Attribute("cx");
            tailheight = (float)xelement.Attribute("cy");
        }

        #endregion


        public override PointF[] GetHandlePoints(RectangleF r)
        {
            return new PointF[] { GetHeadWidthCore(r), GetTailHeightCore(r) };
        }

        /// <summary>
        /// Tests both handles and writes each state flag with its own hit result, so the flag of
        /// the handle not under the pointer is given false. The flags change only while
        /// IsDraggingVertex is true.
        /// </summary>
        protected override bool HandleContains(int x, int y)
        {
            var handle1 = HeadWidthRectangle.Contains(x, y);
            var handle2 = TailHeightRectangle.Contains(x, y);
            var contains = handle1 || handle2;
            if (contains)
            {
                if (IsDraggingVertex)
                {
                    SetState(STATE_DRAGGINGHEADWIDTH, handle1);
                    SetState(STATE_DRAGGINGTAILHEIGHT, handle2);
                }
            }
            return contains;
        }

        protected const int STATE_DRAGGINGHEADWIDTH = 0x001;
        protected const int STATE_DRAGGINGTAILHEIGHT = 0x002;

        /// <summary>
        /// Inverts the handle-point formulas. For the head, (200 − 150) / 100 = 0.5 on a 200×100
        /// box; for the tail, 1 − (p.Y − Top) / 50 with p.Y = Top + 25 gives 0.5. The results go
        /// through the property setters, so they are clamped and recorded for undo.
        /// </summary>
        protected override void SetHandlePos(System.Drawing.RectangleF r, System.Drawing.PointF p)
        {
            if (GetState(STATE_DRAGGINGHEADWIDTH))
                HeadWidth = (r.Right - p.X) / GetRelativeDimension(r);
            if (GetState(STATE_DRAGGINGTAILHEIGHT))
                TailHeight = 1 - (p.Y - r.Top) / (r.Height / 2);
        }

        #region DrawingShapeRenderer Members

        /// <summary>
        /// Here th is the shaft thickness in pixels, not the ratio, and h2 is the gap above and
        /// below the shaft. Height 100 and th 50 give h2 = 25. The seven points run: tip, upper
        /// head corner, upper shaft join, tail top-left, tail bottom-left, lower shaft join, lower
        /// head corner.
        /// </summary>
        protected virtual void AddPolygon(GraphicsPath path, RectangleF r, float hw, float th)
        {
            var h2 = (r.Height - th) / 2;
            var pts = new PointF[]
            {
                new PointF(r.Right, r.Top + r.Height / 2),
                new PointF(r.Right - hw, r.Top),
                new PointF(r.Right - hw, r.Top + h2),
                new PointF(r.Left, r.Top + h2),
                new PointF(r.Left, r.Bottom - h2),
                new PointF(r.Right - hw, r.Bottom - h2),
                new PointF(r.Right - hw, r.Bottom),
            };
            path.AddPolygon(pts);
        }

        public override void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            // The polygon is built in the normalized rectangle, and Warp receives both the
            // original bounds and that rectangle.
            var r = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(bounds);
            var th = GetTailHeight(r);
            var hw = GetHeadWidthInPixels(r);
            // Converts the tail ratio to pixels for AddPolygon, which expects a pixel thickness:
            // 0.5 × 100 = 50.
            var h2 = r.Height * th;
            AddPolygon(path, r, hw, h2);
            Warp(path, bounds, r);
        }

        public override void OnPaintAppearance(Zaldaren.Drawing.Imaging.PaintLayerEventArgs e)
        {
            GraphicsPath path = new GraphicsPath();
            AddToPath(path, e.Bounds);

            // Fill and outline use the normalized rectangle, and TransformPath runs after them, so
            // the path passed to SetPath is the transformed one.
            var correctBounds = Zaldaren.Drawing.Imaging.ImagingHelper.NormalizeRectangle(e.Bounds);

            FillAndOutlinePath(e, path, correctBounds);
            TransformPath(path, e.Bounds);
            SetPath(path);
        }

        #endregion

        #region Serialization Support
        // implement deserialization constructor
        protected ArrowBaseShapeRenderer(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }

        // implement ISerializable members
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            info.AddValue("headwidth", headwidth);
            info.AddValue("tailheight", tailheight);
        }

        /// <summary>
        /// Holds the two ratios alongside the base restore data.
        /// </summary>
        private sealed class ArrowBaseShapeRendererRestoreState : ShapeRendererRestoreState
        {
            public float HeadWidth { get; set; }
            public float TailHeight { get; set; }
        }

        protected override ShapeRendererRestoreState GetRestoreState()
        {
            return new ArrowBaseShapeRendererRestoreState();
        }

        protected override void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            base.SaveRestorePoint(rstate);
            var state = rstate as ArrowBaseShapeRendererRestoreState;
            if (state != null)
            {
                state.HeadWidth = headwidth;
                state.TailHeight = tailheight;
            }
        }

        /// <summary>
        /// Compares the saved ratios with the current fields and calls MakeDirty only when either
        /// one differs.
        /// </summary>
        protected override void OnRestored(ShapeRendererRestoreState rstate)
        {
            base.OnRestored(rstate);
            var state = rstate as ArrowBaseShapeRendererRestoreState;
            if (state != null)
            {
                if (state.HeadWidth != headwidth || state.TailHeight != tailheight)
                    MakeDirty(true);
            }
        }

        /// <summary>
        /// Each handler returns true once it has consumed the entry. Base entries are tried first,
        /// then headwidth, then tailheight; false tells the caller that no handler recognized the
        /// name.
        /// </summary>
        protected override bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            if (base.SetObjectData(entry, c, context))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "headwidth", ref headwidth))
                return true;
            if (Zaldaren.Runtime.Serialization.Serialization.GetSingle(entry, c, "tailheight", ref tailheight))
                return true;
            return false;
        }
        #endregion
    }
}
