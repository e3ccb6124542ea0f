using Zaldaren.Enums;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Xml.Linq;
using System.Xml.Serialization;
using Zaldaren.Bridgewater.Player.Objects.Data;
using Zaldaren.Bridgewater.Player.Objects.StageObjects;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.History;
using Zaldaren.Model;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Timeline.Model;
using Zaldaren.Undo;
using Zaldaren.Utility;

namespace Zaldaren.Design.Shapes
{
    /// <summary>
    /// The drawing of a shape and its vertex handles (the XML and binary serialized form; the model
    /// layer's ShapeRenderer&lt;TModel&gt; keeps the same members over a renderer model).
    /// </summary>
    [XmlRoot("renderer")]
    [Serializable]
    public abstract class ShapeRenderer : UndoableObject, IShapeRenderer, IHistoryData, ISerializable
    {
        #region ##  Declarations ##

        /// <summary>
        /// Used to determine dragging state.
        /// </summary>
        protected const int STATE_DRAGGING = 0xFFFF;

        /// <summary>
        /// Paint states that use the backing shape instead of the visible context shape.
        /// </summary>
        const PaintState BackingShapePaintStates = (PaintState)0x100000010L;

        /// <summary>
        /// The state
        /// </summary>
        protected int state = 0;

        /// <summary>
        /// The backing shape field
        /// </summary>
        IShape _shape;

        /// <summary>
        /// The scale
        /// </summary>
        float _scale = 1;

        #endregion

        #region ##  Abstract Method Declarations  ##

        /// <summary>
        /// The name of the renderer's element in the document.
        /// </summary>
        protected abstract XName XName { get; }


        /// <summary>
        /// Sets the handle position.
        /// </summary>
        /// <param name="r">The region.</param>
        /// <param name="p">The point.</param>
        protected abstract void SetHandlePos(RectangleF r, PointF p);

        /// <summary>
        /// Determine whether the handle is hit.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns><c>true</c> handle is hit; otherwise
        /// <c>false</c> .</returns>
        protected abstract bool HandleContains(int x, int y);

        /// <summary>
        /// Gets the handle points.
        /// </summary>
        /// <param name="r">The bounds.</param>
        /// <returns>Handle Points</returns>
        public abstract PointF[] GetHandlePoints(RectangleF r);

        /// <summary>
        /// Paints the appearance.
        /// </summary>
        /// <param name="e">The e.</param>
        public abstract void OnPaintAppearance(PaintLayerEventArgs e);

        #endregion

        #region IEditableShape Members

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <param name="flag">The flag.</param>
        /// <returns></returns>
        protected bool GetState(int flag) => ((state & flag) != 0);

        /// <summary>
        /// Sets the state.
        /// </summary>
        /// <param name="flag">The flag.</param>
        /// <param name="value">The value.</param>
        protected void SetState(int flag, bool value) => state = value ? (state | flag) : (state & ~flag);

        /// <summary>
        /// Gets the shape from paint state.
        /// </summary>
        /// <param name="paintState">State of the paint.</param>
        /// <returns></returns>
        public IShape GetShapeFromPaintState(PaintState paintState)
        {
            // The bits in BackingShapePaintStates select the stored shape itself. Any other paint
            // state uses the visible context shape.
            if ((BackingShapePaintStates & paintState) != 0)
            {
                return _shape;
            }

            return Shape;
        }

        /// <summary>
        /// Gets the shape.
        /// </summary>
        /// <value>The shape.</value>
        protected T TopLevelShape<T>()
            where T: class, IShape
        {
            return _shape.TopLevelShape<T>();
        }

        /// <summary>
        /// Gets the shape.
        /// </summary>
        /// <value>The shape.</value>
        [XmlIgnore]
        public IShape Shape
        {
            get {
                if (_shape != null)
                {
                    // Falls back to the stored shape when it has no visible context shape. The
                    // getter returns null only when no shape is stored.
                    IShape res = _shape.VisibleContextShape();
                    if (res != null) return res;
                }

                return _shape; 
            }
            // The setter stores the backing shape directly. The getter may then return a different
            // visible context shape.
            set => _shape = value;
        }

        /// <summary>
        /// Gets the parent stage.
        /// </summary>
        /// <value>The parent stage.</value>
        [XmlIgnore]
        public ShapeLayer Layer => Shape?.Layer;

        /// <summary>
        /// Gets a value indicating whether this <see cref="IShapeRenderer" /> is selected.
        /// </summary>
        /// <value><c>true</c> if selected; otherwise,
        /// <c>false</c> .</value>
        [XmlIgnore]
        public bool Selected => Shape != null && Shape.Selected;

        /// <summary>
        /// Gets the sync root.
        /// </summary>
        /// <value>The sync root.</value>
        [XmlIgnore]
        public object SyncRoot => Layer != null ? Layer.SyncRoot : this;

        /// <summary>
        /// Gets or sets the scale.
        /// </summary>
        /// <value>The scale.</value>
        [XmlIgnore]
        public float Scale
        {
            get => _scale;
            set => _scale = value;
        }

        /// <summary>
        /// Gets the path.
        /// </summary>
        /// <returns></returns>
        public GraphicsPath GetPath() => Shape?.GetPath();

        /// <summary>
        /// Sets the path.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetPath(GraphicsPath value) => Shape?.SetPath(value);

        /// <summary>
        /// Transforms the path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="bounds">The bounds.</param>
        public void TransformPath(GraphicsPath path, RectangleF bounds) => Shape?.Layer.TransformPath(path, bounds);

        /// <summary>
        /// Warps the path from the source rectangle to the dest rectangle parallel
        /// to the source corners.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="destRect">The dest.</param>
        /// <param name="srcRect">The source.</param>
        protected void Warp(GraphicsPath path, RectangleF destRect, RectangleF srcRect)
        {
            if (path == null) throw new ArgumentNullException("path");

            if (!destRect.Equals(srcRect))
            {
                path.WarpPath(new[]
                                  {
                                      new PointF(destRect.Left, destRect.Top),
                                      new PointF(destRect.Right, destRect.Top),
                                      new PointF(destRect.Left, destRect.Bottom)
                                  }, srcRect);
            }
        }

        /// <summary>
        /// Gets the bounding rectangle.
        /// </summary>
        /// <value>The bounds.</value>
        [XmlIgnore]
        public RectangleF Bounds => Shape?.Location ?? RectangleF.Empty;

        /// <summary>
        /// Gets the left.
        /// </summary>
        /// <value>The left.</value>
        [XmlIgnore]
        public float Left
        {
            get { return Bounds.Left; }
        }

        /// <summary>
        /// Gets the top.
        /// </summary>
        /// <value>The top.</value>
        [XmlIgnore]
        public float Top
        {
            get { return Bounds.Top; }
        }

        /// <summary>
        /// Gets the width.
        /// </summary>
        /// <value>The width.</value>
        [XmlIgnore]
        public float Width
        {
            get { return Bounds.Width; }
        }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        [XmlIgnore]
        public float Height
        {
            get { return Bounds.Height; }
        }

        /// <summary>
        /// Gets the right.
        /// </summary>
        /// <value>The right.</value>
        [XmlIgnore]
        public float Right
        {
            get { return Bounds.Right; }
        }

        /// <summary>
        /// Gets the bottom.
        /// </summary>
        /// <value>The bottom.</value>
        [XmlIgnore]
        public float Bottom
        {
            get { return Bounds.Bottom; }
        }

        /// <summary>
        /// Makes re-draw.
        /// </summary>
        protected void MakeDirty() => Shape?.MakeDirty();

        /// <summary>
        /// Makes dirty.
        /// </summary>
        /// <param name="visualChange">if set to <c>true</c> [visual change].</param>
        protected void MakeDirty(bool visualChange)
        {
            IShape shape = Shape;
            shape?.MakeDirty(visualChange);
            // When the visible shape differs from the backing shape, both are marked dirty. If
            // _shape is null, Shape is also null, so the two are equal and this branch is skipped.
            if (shape != _shape)
            {
                _shape.MakeDirty(visualChange);
            }
        }

        #region ##  Additional IEditableShape Methods  ##

        /// <summary>
        /// Gets a value indicating whether this instance is dragging vertex.
        /// </summary>
        /// <value><c>true</c> if this instance is dragging vertex; otherwise,
        /// <c>false</c> .</value>
        [XmlIgnore]
        protected bool IsDraggingVertex
        {
            // Any set bit counts as dragging. Assigning any value, including true, clears all
            // state bits.
            get => state != 0;
            set => state = 0;
        }

        #endregion

        #region IShape Members

        /// <summary>
        /// Rotates the passed point based the rotation of the hosted shape.
        /// </summary>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The point.</returns>
        PointF RotatedPoint(int x, int y)
        {
            PointF ptf = new PointF(x, y);
            return RotatedPoint(ptf);
        }

        /// <summary>
        /// Rotateds the point.
        /// </summary>
        /// <param name="ptf">The PTF.</param>
        /// <returns></returns>
        PointF RotatedPoint(PointF ptf)
        {
            // Maps a screen-space point back into the unrotated space of the shape. First each
            // parent's rotation is undone about the centre of that parent's draw location, from
            // the nearest parent outwards, and then the layer's own rotation is undone. Nothing
            // changes when neither the layer nor any parent is rotated.
            if(Layer.Rotated ||Shape.HasRotatedParent)
            {

                for (ShapeLayer layer = Layer.GetParent(); layer != null;
                     layer = layer.GetParent())
                {
                    ptf = ImagingHelper.RotatePoint(ptf, ImagingHelper.CenterPt(layer.DrawLocation),
                                                    -layer.Rotation);
                }

                ptf = Layer.RotatePoint(ptf);
            }

            return ptf;
        }

        /// <summary>
        /// Gets the drag edge.
        /// </summary>
        /// <param name="de">The de.</param>
        /// <param name="x">The x.</param>
        /// <param name="y">The y.</param>
        /// <returns>The <see cref="DragEdge" />.</returns>
        public DragEdge GetDragEdge(DragEdge de, int x, int y)
        {
            // Hit-testing of handles happens only on a Control context and only for layers that
            // are not new. Otherwise the incoming drag edge is returned unchanged.
            IImageContext context = Layer.StageContext;

            if (context is Control control && !Layer.New)
            {
                using (Matrix matrix = context.Matrix)
                {
                    if (matrix != null)
                    {
                        PointF pt;

                        if (context is IPointTransformer transformer)
                        {
                            // The transformer result is rounded to whole pixels before the inverse
                            // matrix is applied. Without a transformer, the live cursor position
                            // is used and the x and y arguments are ignored.
                            pt = Point.Round(transformer.NonInvertedTransformPoint(new Point(x,
                                                                                   y)));
                        }
                        else
                        {
                            pt = control.PointToClient(Point.Round(Cursor.Position));
                        }

                        // Inverting the stage matrix turns control coordinates back into stage
                        // coordinates before rotation is undone.
                        matrix.Invert();

                        PointF[] pts = new PointF[]
                                       {
                                           (PointF) pt
                                       };
                        matrix.TransformPoints(pts);
                        pt = pts[0];


                        pt = RotatedPoint(pt);

                        // The cast truncates toward zero. For example, 10.9 becomes 10 and -0.5
                        // becomes 0.
                        x = (int) pt.X;
                        y = (int) pt.Y;
                    }
                }

                if (Selected)
                {
                    // Only a selected shape reports a resize edge. An unselected one keeps the
                    // edge it was given.
                    if (HandleContains(x, y))
                    {
                        return DragEdge.Resize;
                    }
                }
            }

            return de;
        }

        /// <summary>
        /// Gets the drag cursor.
        /// </summary>
        /// <param name="cursor">The cursor.</param>
        /// <param name="dragEdge">The drag edge.</param>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        /// <returns></returns>
        public Cursor GetDragCursor(Cursor cursor, DragEdge dragEdge,
                                    MouseEventArgs e)
        {
            if (IsDraggingVertex)
                return StandardCursors.Vertex;

            return cursor;
        }

        /// <summary>
        /// Called when [mouse down].
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        public virtual void OnMouseDown(MouseEventArgs e)
        {
            // Any button other than the left one cancels a pending drag edge, so only a
            // left-button press over a resize handle starts vertex dragging.
            if (e.Button != MouseButtons.Left)
            {
                Layer.DragEdge = DragEdge.None;
            }

            SetState(STATE_DRAGGING,
                     e.Button == MouseButtons.Left &&
                     Layer.DragEdge == DragEdge.Resize);
        }

        /// <summary>
        /// Called when [mouse move].
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        public void OnMouseMove(MouseEventArgs e)
        {
            if (IsDraggingVertex)
            {
                // Mouse coordinates pass through the same rotation as hit-testing, so the handle
                // follows the cursor on rotated shapes.
                PointF pt = RotatedPoint(e.X, e.Y);
                RectangleF r = Bounds;
                SetHandlePos(r, pt);
            }
        }

        /// <summary>
        /// Commits the pending changes.
        /// </summary>
        public virtual void Commit() { }

        /// <summary>
        /// Called when [mouse up].
        /// </summary>
        /// <param name="e">The <see cref="MouseEventArgs" /> instance containing the event data.</param>
        public virtual void OnMouseUp(MouseEventArgs e)
        {
            if (IsDraggingVertex)
            {
                PointF pt = RotatedPoint(e.X, e.Y);
                RectangleF r = Bounds;

                SetHandlePos(r, pt);
                // The layer cache is cleared only after a real drag. Commit runs on every
                // mouse-up.
                Layer.ClearCache();
            }

            IsDraggingVertex = false;
            Commit();
        }

        /// <summary>
        /// Rotates the transform.
        /// </summary>
        /// <param name="m">The m.</param>
        /// <param name="angle">The angle.</param>
        /// <param name="bounds">The bounds.</param>
        /// <param name="back">if set to <c>true</c> [back].</param>
        protected void RotateTransform(Matrix m, float angle,
                                       RectangleF bounds, bool back)
        {
            // Rotate the graphics about the center of the shape.

            IShape shape = Shape.Parent;

            // With back set, the shape's own angle is applied first and then each ancestor's draw
            // rotation is undone, starting from the outermost ancestor. Without it, the ancestor
            // rotations run from the nearest ancestor outward and the shape's angle comes last. A
            // zero angle is skipped only when back is set.
            if (back)
            {
                if (FloatingPointHelper.NotEqual(angle, 0f))
                {
                    m.RotateAt(angle, (bounds.CenterPt()));
                }

                if (shape != null)
                {
                    List<IShape> list = new List<IShape>();

                    for (; shape != null; shape = shape.Parent)
                    {
                        list.Add(shape);
                    }

                    for (int i = list.Count - 1; i >= 0; i--)
                    {
                        shape = list[i];
                        float backa = shape.Layer.DrawRotation;

                        m.RotateAt(-backa, shape.Layer.DrawLocation.CenterPt());
                    }
                }
            }
            else
            {
                while (shape != null)
                {
                    float a = shape.Layer.DrawRotation;
                    m.RotateAt(a, shape.Layer.DrawLocation.CenterPt());
                    shape = shape.Parent;
                }

                m.RotateAt(angle, bounds.CenterPt());
            }
           
        }

        /// <summary>
        /// Called when [paint handles].
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="bounds"></param>
        /// <param name="m">The m.</param>
        public void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
        {
            if (Selected)
            {
                // The matrix is cloned so the caller's transform is left unchanged by the rotation
                // and disposed with this block.
                using (Matrix cloned = m.Clone())
                {
                    if (e.Rotated || Shape.HasRotatedParent)
                    {
                        // The negated angle is passed with back set, so the handles are drawn in
                        // the shape's rotated frame.
                        RotateTransform(cloned, -e.Angle, e.Bounds, true);
                    }

                    PointF[] pts = GetHandlePoints(e.Bounds);

                    if (pts.Length > 0)
                    {
                        cloned.TransformPoints(pts);
                        OnPaintVertexHandles(e, pts);
                    }
                }
            }
        }

        /// <summary>
        /// Called when [paint vertex handles].
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="pts">The PTS.</param>
        protected virtual void OnPaintVertexHandles(PaintLayerEventArgs e, PointF[] pts)
        {
            foreach (PointF p in pts)
            {
                Layer.DrawHandle(e.Graphics, p, Handles.Open);
            }
        }

        /// <summary>
        /// Gets the vector data.
        /// </summary>
        /// <param name="e">The e.</param>
        protected virtual void GetVectorData(VectorDataArgs e)
        {
            bwVectorData data = e.VectorData;
            RectangleF rect = e.Bounds.NormalizeRectangle();
            // Zero-width or zero-height bounds produce no vector path.
            if (FloatingPointHelper.NotEqual(rect.Width, 0f) &&
                FloatingPointHelper.NotEqual(rect.Height, 0f))
            {
                using (GraphicsPath path = new GraphicsPath())
                {
                    AddToPath(path, e.Bounds);
                    data.DrawPath(path.GetBounds(), path.PathData.Points,
                                  path.PathData.Types);
                }
            }
        }

        /// <summary>
        /// Set the appearance based on the paint state.
        /// </summary>
        /// <param name="e">The e.</param>
        protected virtual void SetAppearance(VectorDataArgs e) { }

        /// <summary>
        /// Draws the vector data.
        /// </summary>
        /// <param name="e">The e.</param>
        protected virtual void DrawVectorData(VectorDataArgs e)
        {
            SetAppearance(e);
            GetVectorData(e);
        }

        /// <summary>
        /// Adds the vector data.
        /// </summary>
        /// <param name="e">The <see cref="VectorDataArgs" /> instance containing the event data.</param>
        public virtual void AddVectorData(VectorDataArgs e)
        {
            IShape shape = TopLevelShape<IShape>();
            // Opaque bounding paint uses the stored shape. Otherwise the top-level shape of the
            // stored shape is used.
            if (e.Contains(PaintState.BoundingAreOpaque))
            {
                shape = _shape;
            }

            IAppearance appearance = shape.GetAppearanceFromPaintState(e.PaintState);

            // A metafile state, when present, overrides the shape's appearance.
            MetafileState paintTag = e.MetafileState;
            if (paintTag != null)
            {
                appearance = paintTag.Appearance;
            }

            e.Appearance = appearance;

            DrawingTheme theme = e.StageObject.DrawingTheme;
            e.DrawState = Layer.GetAppearanceDrawState();

            if (e.Contains(PaintState.Mask))
            {
                e.DrawState |= AppearanceDrawState.Mask;
            }

            // A shadow counts only if the shape supports it. An inner shadow needs its own support
            // and is dropped entirely without it.
            bool hasShadow = appearance.Shadow.Visible && shape.SupportsEffect(VisualEffect.Shadow);
            bool isInnerdShadow = hasShadow && appearance.Shadow.Inner;
            if (isInnerdShadow)
            {
                if (!shape.SupportsEffect(VisualEffect.InnerShadow))
                {
                    hasShadow = false;
                    isInnerdShadow = false;
                }
            }

            if (hasShadow)
            {
                // While a shadow is drawn, the outline is not drawn in the main pass. An inner
                // shadow also suppresses the fill, because the inner-shadow pass draws the outline
                // afterwards.
                e.DrawState &= ~AppearanceDrawState.Line;
                if (isInnerdShadow) //Pass appearance to shadow.
                {
                    e.DrawState &= ~AppearanceDrawState.Fill;
                }
            }


            if (appearance.OverlayFillType != FillType.Picture)
            {
                e.DrawState &= ~AppearanceDrawState.Image;
            }

            //Clear erase as the shape doe not allow.
            e.DrawState &= ~(AppearanceDrawState.EraseShape | AppearanceDrawState.ReplaceShape);

            e.VectorData.SetDefaultShapeHot();
            bwVectorShape shapeObject = e.StageObject as bwVectorShape;

            RectangleF visualBounds = Shape.GetBoundsFromVectorData(e);
            bool transparent = Shape.ShouldApplyTransparentFill(e);
            e.Appearance.SetAppearance(e.Service, shapeObject, e.VectorData, visualBounds.NormalizeRectangle(), e.DrawState, visualBounds, Layer.ActualRotation, transparent);

            DrawVectorData(e);

            // The inner shadow creates a second shape that only draws a line, with the shadow at
            // zero rotation and a width of 1.
            if (isInnerdShadow)
            {
                e.DrawState = AppearanceDrawState.Line;
                appearance.SetShadow(e.VectorData, theme, visualBounds, 0, 1);
                e.VectorData.CreateShape(true, 1);
                appearance.SetAppearance(e.Service, shapeObject, e.VectorData, visualBounds.NormalizeRectangle(), e.DrawState, visualBounds, Layer.ActualRotation, false);
                GetVectorData(e);
            }
            else if (hasShadow)
            {
                e.VectorData.AddTextPlaceholder();
                appearance.SetShadow(e.VectorData, theme, visualBounds,
                                     e.ShapeState.Rotation,
                                     e.ShapeState.Appearance.StrokeWidthInPixels);
            }


            // The inner stroke is inset by half its width, with a minimum of 1. For example, width
            // 6 shrinks each side by 3, and width 1 shrinks each side by 1. The original bounds
            // are restored afterwards.
            if (appearance.InnerStroke)
            {
                RectangleF innerBounds = visualBounds;
                innerBounds.Inflate(-Math.Max(appearance.InnerStrokeWidth / 2f, 1), -Math.Max(appearance.InnerStrokeWidth / 2f, 1));
                RectangleF teobounds = visualBounds;
                e.Bounds = innerBounds;

                e.DrawState = AppearanceDrawState.InnerStroke;
                appearance.SetAppearance(e.Service, shapeObject, e.VectorData, e.Bounds.NormalizeRectangle(), e.DrawState, e.Bounds, Layer.ActualRotation, false);
                e.VectorData.EndFill();
                GetVectorData(e);

                e.Bounds = teobounds;
            }

            // A text placeholder is added exactly once: here when there is an inner shadow or no
            // shadow, and inside the outer-shadow branch otherwise.
            if (isInnerdShadow || !hasShadow)
            {
                e.VectorData.AddTextPlaceholder();
            }

            appearance.SetReflection(e.VectorData);
        }

        /// <summary>
        /// Fills and outlines the path.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="path">The path.</param>
        protected void FillAndOutlinePath(PaintLayerEventArgs e, GraphicsPath path)
        {
            FillAndOutlinePath(e, path, e.Bounds);
        }

        /// <summary>
        /// Gets the fill and outline path.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="path">The path.</param>
        /// <param name="bounds"></param>
        /// <seealso cref="PaintState" />
        protected virtual void FillAndOutlinePath(PaintLayerEventArgs e, GraphicsPath path, RectangleF bounds)
        {
            FillPath(e, path, bounds);
            IAppearance appearance = Shape.GetAppearanceFromPaintState(e.PaintState);

            MetafileState paintTag = e.Tag as MetafileState;
            if (paintTag != null)
            {
                appearance = paintTag.Appearance;
            }

            // With a supported inner shadow, the outline is skipped, except in an erase pass,
            // where it is always drawn.
            if (!appearance.Shadow.Visible || !appearance.Shadow.Inner ||
                !Shape.SupportsEffect(VisualEffect.InnerShadow) ||
                e.Contains(PaintState.Erase))
            {
                OutlinePath(e, path, bounds);
            }
        }

        /// <summary>
        /// Fills the path.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="path">The path.</param>
        protected void FillPath(PaintLayerEventArgs e, GraphicsPath path)
        {
            FillPath(e, path, e.Bounds);
        }

        /// <summary>
        /// Gets the fill path.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="path">The path.</param>
        /// <param name="bounds"></param>
        /// <seealso cref="PaintState" />
        protected virtual void FillPath(PaintLayerEventArgs e, GraphicsPath path, RectangleF bounds)
        {
            IShape shape = Shape;
            if (e.Contains(PaintState.BoundingAreOpaque))
            {
                shape = _shape;
            }

            IAppearance appearance = shape.GetAppearanceFromPaintState(e.PaintState);

            MetafileState paintTag = e.Tag as MetafileState;
            if (paintTag != null)
            {
                appearance = paintTag.Appearance;
            }

            AppearanceDrawState drawstate = AppearanceDrawState.Fill;

            if (e.Contains(PaintState.Mask))
            {
                drawstate |= AppearanceDrawState.Mask;
            }

            if (e.Contains(PaintState.OpaqueMask))
            {
                drawstate |= AppearanceDrawState.OpaqueMask;
            }

            // The given bounds shape the fill, while e.Bounds is passed separately as the
            // reference area.
            appearance.Paint(e, e.Graphics, bounds, path, e.Angle, drawstate, true, e.Bounds, e.Transform);
        }

        /// <summary>
        /// Outlines the path.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="path">The path.</param>
        protected void OutlinePath(PaintLayerEventArgs e, GraphicsPath path)
        {
            OutlinePath(e, path, e.Bounds);
        }

        /// <summary>
        /// Gets the outline path.
        /// </summary>
        /// <param name="e">The e.</param>
        /// <param name="path">The path.</param>
        /// <param name="bounds"></param>
        /// <seealso cref="PaintState" />
        protected virtual void OutlinePath(PaintLayerEventArgs e, GraphicsPath path, RectangleF bounds)
        {
            IShape shape = Shape;
            if (e.Contains(PaintState.BoundingAreOpaque))
            {
                shape = _shape;
            }

            IAppearance appearance = shape.GetAppearanceFromPaintState(e.PaintState);

            MetafileState paintTag = e.Tag as MetafileState;
            if (paintTag != null)
            {
                appearance = paintTag.Appearance;
            }

            AppearanceDrawState drawState = AppearanceDrawState.Line;
            if (e.Contains(PaintState.Mask))
            {
                drawState |= AppearanceDrawState.Mask;
            }

            appearance.Paint(e, e.Graphics, bounds, path, e.Angle, drawState);
        }


        /// <summary>
        /// Adds to path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="bounds">The bounds.</param>
        public virtual void AddToPath(GraphicsPath path, RectangleF bounds)
        {
            path.AddRectangle(bounds);
        }

        /// <summary>
        /// Gets the margins.
        /// </summary>
        /// <param name="bounds">The bounds.</param>
        /// <param name="margins">The margins.</param>
        /// <returns></returns>
        public virtual IMargins GetMargins(RectangleF bounds, IMargins margins)
            => margins;

        /// <summary>
        /// Clones the specified shape.
        /// </summary>
        /// <param name="shape">The shape.</param>
        /// <returns>Cloned Shapes Renderer</returns>
        public IShapeRenderer Clone(IShape shape)
        {
            // The clone is rebound to the given shape, so it never shares the source's shape.
            ShapeRenderer newShape = ObjectCloner.Clone(this);
            newShape.Shape = shape;
            return newShape;
        }

        #endregion

        #endregion

        protected ShapeRenderer() { }

        protected ShapeRenderer(IShape shape)
        {
            _shape = shape;
        }

        /// <summary>
        /// A copy keeps the scale; Clone binds it to its own shape.
        /// </summary>
        protected ShapeRenderer(ShapeRenderer other, CopyOptions copyOptions)
        {
            _scale = other._scale;
        }

        protected ShapeRenderer(XElement xelement, IXContext context)
        {
            ReadXElement(xelement, context);
        }

        #region ## XSerialization ##

        /// <summary>
        /// The renderer's element; subclasses add their settings as attributes.
        /// </summary>
        public virtual XElement CreateXElement(IXWriter writer)
        {
            return new XElement(XName);
        }

        public virtual void ReadXElement(XElement xelement, IXContext context) { }

        #endregion

        #region ## Serialization ##

        protected ShapeRenderer(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        public virtual void GetObjectData(SerializationInfo info, StreamingContext context) { }

        /// <summary>
        /// Replays the entries of the info through SetObjectData(entry).
        /// </summary>
        public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            IFormatterConverter converter = info.GetConverter();
            SerializationInfoEnumerator items = info.GetEnumerator();
            while (items.MoveNext())
            {
                SetObjectData(items.Current, converter, context);
            }
        }

        /// <summary>
        /// Handles one entry and returns true when it took it; the base has no entries of its own.
        /// </summary>
        protected virtual bool SetObjectData(SerializationEntry entry, IFormatterConverter c, StreamingContext context)
        {
            return false;
        }

        /// <summary>
        /// Gets the restore state.
        /// </summary>
        /// <returns>State.</returns>
        protected virtual ShapeRendererRestoreState GetRestoreState()
        {
            return new ShapeRendererRestoreState();
        }

        /// <summary>
        /// Saves the restore point.
        /// </summary>
        /// <param name="rstate">The state.</param>
        protected virtual void SaveRestorePoint(ShapeRendererRestoreState rstate)
        {
            //Implement for additional state preservations
             
        }

        /// <summary>
        /// Called when [restored].
        /// </summary>
        /// <param name="rstate">The state.</param>
        protected virtual void OnRestored(ShapeRendererRestoreState rstate) { }

        /// <summary>
        /// Saves the state in a serializable format.
        /// </summary>
        /// <returns>The state.</returns>
        public virtual IHistoryState Save()
        {
            return HistoryState.FromISerializable(this, true, false);
        }

        /// <summary>
        /// Restores the specified state.
        /// </summary>
        /// <param name="state">The state.</param>
        public virtual void Restore(IHistoryState state)
        {
            // Subclass state is captured before deserialization overwrites the fields and is
            // handed back to OnRestored afterwards.
            ShapeRendererRestoreState rstate = GetRestoreState();

            SaveRestorePoint(rstate);
            // The history state travels as the streaming context so SetObjectData can reach it.
            StreamingContext streamingContext = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, streamingContext);
            OnRestored(rstate);
        }

        /// <summary>
        /// Clones the state.
        /// </summary>
        /// <returns>Cloned History State.</returns>
        public IHistoryState CopyData()
        {
            return null;
        }

        /// <summary>
        /// Assigns the state state.
        /// </summary>
        /// <param name="state">The state.</param>
        public void AssignData(IHistoryState state) { }

        #region Nested type: ShapeRendererRestoreState

        /// <summary>
        /// Class to save restore state.
        /// </summary>
        protected class ShapeRendererRestoreState
        {
        }

        #endregion

        #endregion
    }
}
