using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Design.Shapes;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design;

/// <summary>
/// The designer's face of a shape: the layer the stage paints, hit-tests and drags. It keeps the
/// shape it shows and hands painting to the steps its subclasses override (shape, appearance,
/// content, text, overlay, frame and handles), and moves go back to the shape through
/// NotifyMoving and NotifyMoved.
/// </summary>
public class ShapeLayer : Layer, IShapeLayer
{
    protected const float HandleSize = 7f;

    private RectangleF savedLocation;

    public ShapeLayer(Layers layers, IShape shape) : base(layers)
    {
        Shape = shape;
        if (shape != null)
        {
            Location = shape.Location;
            Rotation = shape.Rotation;
        }
    }

    public IShape Shape { get; }

    /// <summary>
    /// The project of the layer's shape.
    /// </summary>
    public IProject Project => Shape?.Project;

    /// <summary>
    /// The layers of the stage the layer is painted on.
    /// </summary>
    public Layers StageLayers => Layers;

    public IShapeRenderer Renderer => Shape?.Renderer;

    /// <summary>
    /// The shape's opacity, in percent.
    /// </summary>
    public float Opacity
    {
        get => Shape?.Opacity ?? 100f;
        // The value stands on the shape; the shape sets it here so the layer repaints.
        set => Invalidate();
    }

    public Color ColorKey
    {
        get => Shape?.ColorKey ?? Color.Empty;
        set => Invalidate();
    }

    /// <summary>
    /// Whether the shape is see-through for the mouse. The value stands on the shape, whose parent
    /// collection repaints on a change, so setting it here has nothing more to do.
    /// </summary>
    public bool Transparent
    {
        get => Shape?.Transparent ?? false;
        set { }
    }

    private Zaldaren.Caching.IResourceCache cache;

    /// <summary>
    /// The layer's own cache of what it paints (frames, images), dropped with the layer.
    /// </summary>
    protected Zaldaren.Caching.IResourceCache Cache => cache ??= new Zaldaren.Caching.ResourceCache();

    public bool Locked
    {
        get => Shape?.Locked ?? false;
        set => Invalidate();
    }

    public bool HasParent => Shape?.HasParent ?? false;

    /// <summary>
    /// Whether the layer was selected when the mouse was last pressed on it.
    /// </summary>
    protected bool WasSelected { get; private set; }

    /// <summary>
    /// Where the layer is drawn, with a positive width and height.
    /// </summary>
    protected RectangleF GetDrawBounds() => DrawLocation.NormalizeRectangle();

    /// <summary>True until the shape has been placed by its first drag.</summary>
    public bool New { get; set; }

    public bool HasMoved { get; set; }

    public virtual bool IsDragging { get; set; }

    public bool IsResizing => IsDragging && DragEdge.IsSizing();

    public bool IsFocused => Layers?.FocusedLayer == this;

    public bool DrawDrag => IsDragging && DragEdge != DragEdge.None;

    public ShapeButton HoverButton { get; set; }

    private Handles? sizeHandles;

    /// <summary>The handles shown while selected: the default ones until a shape sets its own.</summary>
    public virtual Handles SizeHandles
    {
        get => sizeHandles ?? DefaultSizeHandles;
        set => sizeHandles = value;
    }

    public virtual bool CanHaveStageToolTip => false;

    public virtual bool CanSize => CanSelect;

    public virtual bool CanRotate => CanSelect;

    public virtual bool CanSnap => true;

    public virtual RectangleF ApparentBounds => Location.NormalizeRectangle();

    public virtual PointF ApparentBoundsOrigin
    {
        get => ApparentBounds.Location;
        set
        {
            var origin = ApparentBoundsOrigin;
            Offset(value.X - origin.X, value.Y - origin.Y);
        }
    }

    /// <summary>The rotation the layer had when its location was last saved (at the start of a drag).</summary>
    public float OldRotation { get; private set; }

    protected bool IsSelectingWithinShape { get; set; }

    protected static Keys ModifierKeys => System.Windows.Forms.Control.ModifierKeys;

    protected virtual bool HitTestFrame => true;

    protected virtual bool NormalizeDrag => true;

    public virtual string AccessibleDescription => Shape?.ToString();

    public virtual AccessibleRole AccessibleRole => AccessibleRole.Graphic;

    public RectangleF DrawLocation => GetDrawLocation(Location);

    public float DrawRotation => Rotation;

    public float ActualRotation => Rotation.NormalizeAngle();

    public RectangleF RenderRectangle => GetRenderRectangle(DrawLocation);

    public RectangleF RotatedLocation
    {
        get => Rotated ? Location.RotateRectangle(Rotation) : Location.NormalizeRectangle();
        set
        {
            var current = RotatedLocation;
            var loc = Location;
            Location = new RectangleF(loc.X + value.X - current.X, loc.Y + value.Y - current.Y, loc.Width, loc.Height);
        }
    }

    public IEnumerable<ShapeLayer> ChildLayers => Shape is Zaldaren.Design.Shapes.IContainer container
        ? ((Zaldaren.Collections.Generic.IThreadSafeList<IShape>)container.Children).ToArray().Select(child => child.Layer).Where(layer => layer != null)
        : Enumerable.Empty<ShapeLayer>();

    protected virtual bool HitTestPath => false;

    /// <summary>Whether a double click edits the shape's text in place.</summary>
    protected virtual bool CanInlineEdit => Shape?.CanInlineEdit ?? false;

    protected virtual bool IsDraggingWithinShape => false;

    protected virtual bool ShouldDrawSelectedHandles => Selected;

    protected virtual bool SupportsAutofit => false;

    protected virtual IEnumerable<ShapeButton> ShapeButtons => Enumerable.Empty<ShapeButton>();

    protected virtual bool ShouldSkipPaintWithNoAsset => false;

    protected virtual Handles GetDragHandles() => SizeHandles;

    protected Handles GetSizeHandles() => SizeHandles;

    public virtual RectangleF GetDrawLocation(RectangleF defaultLocation) => defaultLocation;

    protected virtual RectangleF GetRenderRectangle(RectangleF location) => AdjustRenderRectangle(location);

    protected virtual RectangleF AdjustRenderRectangle(RectangleF location) => location;

    protected virtual RectangleF GetFrameLocation(RectangleF bounds) => bounds;

    protected virtual RectangleF GetFrameBounds(RectangleF bounds) => bounds;

    protected virtual RectangleF UnrotatedBoundingBox(float zoomScaleFactor)
    {
        var r = DrawLocation.NormalizeRectangle();
        return new RectangleF(r.X * zoomScaleFactor, r.Y * zoomScaleFactor, r.Width * zoomScaleFactor, r.Height * zoomScaleFactor);
    }

    protected virtual RectangleF ShrinkToFit(RectangleF target, RectangleF source)
    {
        if (source.Width <= 0 || source.Height <= 0) return target;
        var scale = Math.Min(1f, Math.Min(target.Width / source.Width, target.Height / source.Height));
        var size = new SizeF(source.Width * scale, source.Height * scale);
        return new RectangleF(target.X + (target.Width - size.Width) / 2f, target.Y + (target.Height - size.Height) / 2f, size.Width, size.Height);
    }

    public PointF RotationPt(RotationStyle style, RectangleF bounds) => bounds.CenterPt();

    public void SaveLocation()
    {
        savedLocation = Location;
        OldLocation = Location;
        OldRotation = Rotation;
    }

    /// <summary>Saves the location of this layer and of the other selected layers before a drag from the point.</summary>
    public void SaveSelectedLocations(int x, int y)
    {
        SaveLocation();
        foreach (var layer in (Layers?.SelectedLayers ?? new List<Layer>()).OfType<ShapeLayer>().Where(layer => layer != this))
        {
            layer.SaveLocation();
        }
    }

    /// <summary>The shape is told that its layer is about to move (for undo and its dependants).</summary>
    public void NotifyMoving(MoveReason reason, MouseEventArgs e)
    {
        SaveLocation();
        OnMoving(new LayerMoveEventArgs(this, e?.Location ?? Point.Empty, reason));
    }

    public void NotifyMoved(MoveReason reason, MouseEventArgs e)
    {
        HasMoved = savedLocation != Location;
        OnMoved(new LayerMoveEventArgs(this, e?.Location ?? Point.Empty, reason));
    }

    protected virtual void OnNewChanged()
    {
    }

    protected virtual Layers GetLayersCore() => Layers;

    protected virtual bool GetSelectedCore() => Selected;

    protected virtual void Initialize()
    {
    }

    protected virtual List<RectangleF> GetClipRects(IScrollableControl panel, bool unscaled) => new List<RectangleF>();

    /// <summary>
    /// Inside a scrollable panel, clips the graphics to what the panel shows, plus the areas the
    /// layer paints outside it (GetClipRects).
    /// </summary>
    protected void ClipGraphics(PaintLayerEventArgs e, bool unscaled)
    {
        for (var parent = Shape?.Parent as IShape; parent != null; parent = parent.Parent as IShape)
        {
            if (parent is IScrollableControl panel)
            {
                using var region = new Region(panel.ScrollableRectangle);
                foreach (var rect in GetClipRects(panel, unscaled))
                {
                    region.Union(rect);
                }

                e.Graphics.SetClip(region, CombineMode.Intersect);
                return;
            }
        }
    }

    protected virtual Image GetSharedImage() => null;

    public virtual RectangleF AreaRectangle(RectangleF r, float angle) => angle % 360f == 0f ? r : r.RotateRectangle(angle);

    protected virtual IAppearance GetAppearanceOverride(PaintState paintState, IAppearance appearance) => appearance;

    protected virtual GraphicsPath GetInnerShadowPath(PaintState paintState, RectangleF bounds)
    {
        var path = new GraphicsPath();
        path.AddRectangle(bounds.NormalizeRectangle());
        return path;
    }

    public override DragEdge GetHitTest(int x, int y) => GetDragEdge(x, y);

    protected virtual RectangleF AdjustUnscaledFrame(RectangleF bounds) => bounds;

    protected virtual RectangleF AlignToScreenPixels(RectangleF bounds)
        => RectangleF.FromLTRB((float)Math.Round(bounds.Left), (float)Math.Round(bounds.Top), (float)Math.Round(bounds.Right), (float)Math.Round(bounds.Bottom));

    protected virtual void OnMoving(LayerMoveEventArgs e)
    {
    }

    protected virtual void OnMoved(LayerMoveEventArgs e)
    {
        if (Shape != null && Shape.Location != Location)
        {
            Shape.Location = Location;
        }
        Invalidate();
    }

    protected virtual void OnLocationChanged(EventArgs e) => Invalidate();

    protected virtual void OnResizing(ResizingEventArgs e)
    {
    }

    public virtual void Offset(float x, float y)
    {
        var loc = Location;
        loc.Offset(x, y);
        Location = loc;
    }

    public virtual void Delete() => Layers?.Remove(this);

    protected override void OnAdded(EventArgs e)
    {
    }

    protected override void OnRemoved(EventArgs e)
    {
    }

    protected internal virtual void ClearCache()
    {
    }

    protected virtual bool ShouldPadRectangleWithHandles() => Selected;

    public void ClearShadowCache() => ClearCache();

    public virtual void Center(RectangleF r, bool fill = false)
    {
        var loc = Location;
        if (fill)
        {
            Location = r;
            return;
        }
        Location = new RectangleF(r.X + (r.Width - loc.Width) / 2f, r.Y + (r.Height - loc.Height) / 2f, loc.Width, loc.Height);
    }

    public virtual void CenterOnStage(RectangleF r) => Center(r);

    /// <summary>
    /// Starts editing the shape in place: the layer takes the focus and the selection, the slide
    /// view's in-place editor opens on the shape's text, and a typed character goes to the editor's pane.
    /// </summary>
    public void InlineEdit(char c, Zaldaren.Undo.IUndoGroup undoGroup)
    {
        if (!CanInlineEdit) return;
        var editor = BeginInlineEdit();
        // '\uFFFF' (as '\0') opens the editor without typing: the variable reference's insert sets the text first.
        if (c != '\0' && c != '\uFFFF')
        {
            editor?.Control.ProcessKeyPress(new KeyPressEventArgs(c));
        }
        Invalidate();
    }

    /// <summary>Starts editing in place and runs the action on the in-place editor's text document.</summary>
    public void InlineEdit(Action<Zaldaren.Model.Text.ITextDocument> action, Zaldaren.Undo.IUndoGroup undoGroup)
    {
        if (!CanInlineEdit) return;
        var editor = BeginInlineEdit();
        if (editor != null)
        {
            action(editor.Control.Document);
        }
        Invalidate();
    }

    /// <summary>The slide view's in-place editor, open on this layer's shape; null where the stage has no slide view.</summary>
    private ITextEditor BeginInlineEdit()
    {
        if (Layers != null) Layers.FocusedLayer = this;
        if (!Selected) Select(true, SelectionReason.MouseDown);
        var slideView = (StageContext as Stage)?.SlideView ?? Commands.BaseCommand.SlideView;
        slideView?.BeginTextEdit(this);
        return slideView?.InplaceEditor?.Shape != null ? slideView.InplaceEditor : null;
    }

    /// <summary>The shape drawn into a metafile (for publishing and the clipboard).</summary>
    public virtual EnhMetafile GetEnhMetafile(MetafileEventArgs e)
    {
        var bounds = DrawLocation.NormalizeRectangle();
        var metafile = new EnhMetafile();
        using (var g = Graphics.FromImage(metafile.Metafile))
        {
            g.TranslateTransform(-bounds.X, -bounds.Y);
            OnPaintLayer(new PaintLayerEventArgs(this, g, bounds, bounds, Rotation, PaintState.Default | PaintState.Publish, DrawHandleState.Never, null, null, null));
        }
        return metafile;
    }

    /// <summary>The group layer that holds this layer, if the shape is in a group.</summary>
    public ShapeLayer GetParent() => (Shape?.Parent as IShape)?.Layer;

    /// <summary>
    /// The variables the layer's text showed when last painted, each list with the matrix from
    /// the screen to the text's layout.
    /// </summary>
    protected Dictionary<IEnumerable<(string varName, IEnumerable<Rectangle> coords)>, Matrix> VariablesAndOffsets { get; } = new();

    /// <summary>
    /// Whether a typed character goes to the layer's text: printable characters do, control
    /// characters (Enter, Escape, Backspace ...) do not.
    /// </summary>
    protected bool CanHandleKeyPress(char keyChar) => !char.IsControl(keyChar);

    /// <summary>
    /// Spelling marks are drawn on the editing view only, not in published, printed, previewed or
    /// thumbnail images.
    /// </summary>
    protected bool CanDrawSpellingMarkups(PaintState paintState) =>
        !paintState.Contains(PaintState.Publish) && !paintState.Contains(PaintState.Print) &&
        !paintState.Contains(PaintState.Preview) && !paintState.Contains(PaintState.Thumbnail);

    /// <summary>
    /// Turns m by angle about the centre of bounds and by the draw rotations of the shape's
    /// groups about theirs, every centre moved by offset. Forward, the groups' turns come first
    /// (nearest group first) and the angle last; with back, the angle comes first and the groups'
    /// turns are taken off from the outermost group in, which undoes a forward turn by -angle.
    /// </summary>
    protected void RotateTransform(Matrix m, float angle, RectangleF bounds, PointF offset, bool back)
    {
        var parents = new List<IShape>();
        for (var parent = Shape?.Parent; parent != null; parent = parent.Parent)
        {
            parents.Add(parent);
        }

        PointF center(RectangleF r) => new PointF(r.X + r.Width / 2f + offset.X, r.Y + r.Height / 2f + offset.Y);

        if (back)
        {
            if (angle != 0f)
            {
                m.RotateAt(angle, center(bounds));
            }

            for (var i = parents.Count - 1; i >= 0; i--)
            {
                m.RotateAt(-parents[i].Layer.DrawRotation, center(parents[i].Layer.DrawLocation));
            }
        }
        else
        {
            foreach (var parent in parents)
            {
                m.RotateAt(parent.Layer.DrawRotation, center(parent.Layer.DrawLocation));
            }

            m.RotateAt(angle, center(bounds));
        }
    }

    /// <summary>
    /// Paints the pivot crosshair of a dial shape (when the dial shows it: a selected rotation
    /// dial, not on a state), turned with the shape about the centre of bounds.
    /// </summary>
    protected void PaintDialRotationPointHandle(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        if (Shape is null)
        {
            return;
        }

        var dialShape = new Zaldaren.Design.Shapes.Controls.Dials.DialConvertibleShapeWrapper(Shape);
        var dialData = dialShape.GetDefaultShapeDialData();
        if (dialData is null || dialData.DialType == Zaldaren.Enums.DialType.None)
        {
            return;
        }

        var painter = new DialRotationHandlesPainter(dialShape);
        if (!painter.ShouldPaintRotationPointHandle(Shape.Slide as IShapeContainer))
        {
            return;
        }

        var rotationPoint = DialDataCalculator.CalculateRotationPoint(dialData, bounds);
        painter.PaintRotationPointHandle(e.Graphics, rotationPoint, bounds, new Zaldaren.Drawing.ScaleAndRotation(Rotation));
    }

    /// <summary>
    /// Whether a dial handle (rotation point, initial value, start or end) is being dragged.
    /// </summary>
    public bool IsDraggingDialHandle() => IsDragging && DragEdge is DragEdge.DialRotationPoint or DragEdge.DialInitialValue
        or DragEdge.DialStartPosition or DragEdge.DialEndPosition;

    public bool IsDraggingDialInitialValue => IsDragging && DragEdge == DragEdge.DialInitialValue;

    public bool IsDraggingDialStartPosition => IsDragging && DragEdge == DragEdge.DialStartPosition;

    public bool IsDraggingDialEndPosition => IsDragging && DragEdge == DragEdge.DialEndPosition;

    public void SetRotation(float rotation)
    {
        Rotation = rotation;
        Invalidate();
    }

    /// <summary>Moves the layer so that its centre is at the point.</summary>
    public void CenterAt(PointF p)
    {
        var loc = Location;
        Location = new RectangleF(p.X - loc.Width / 2f, p.Y - loc.Height / 2f, loc.Width, loc.Height);
    }

    /// <summary>
    /// The point turned with the layer's rotation about the centre of where it is drawn.
    /// </summary>
    public PointF RotatePoint(PointF point) => ImagingHelper.RotatePoint(point, ImagingHelper.CenterPt(DrawLocation), Rotation);

    /// <summary>
    /// The box the layer covers on the stage, turned with its rotation.
    /// </summary>
    public RectangleF BoundingBox(float zoomScaleFactor) => AreaRectangle(UnrotatedBoundingBox(zoomScaleFactor), Rotation);

    /// <summary>
    /// Opens the undo group of a move, closed by the caller when the move ends.
    /// </summary>
    protected Zaldaren.Undo.IUndoGroup CreateMovingUndoGroup() =>
        Shape?.UndoManager?.BeginUndoGrouping(Zaldaren.Design.Properties.Resources.MoveObject);

    /// <summary>
    /// The bounds grown by half a handle and the padding on every side: where the handles of
    /// the bounds can be hit.
    /// </summary>
    protected RectangleF PadRectangleWithHandles(RectangleF bounds, float handleSize, float padding)
    {
        var pad = handleSize / 2f + padding;
        return RectangleF.Inflate(bounds.NormalizeRectangle(), pad, pad);
    }

    /// <summary>
    /// The layer's frame (location with a positive size), with the point turned back by the
    /// layer's rotation about its centre into the frame's unrotated space and then through the
    /// matrix, where one is given.
    /// </summary>
    protected RectangleF Transform(RectangleF location, Matrix matrix, ref PointF point)
    {
        var frame = location.NormalizeRectangle();
        if (Rotation % 360f != 0f)
        {
            point = ImagingHelper.RotatePoint(point, frame.CenterPt(), -Rotation);
        }

        if (matrix != null)
        {
            var points = new[] { point };
            matrix.TransformPoints(points);
            point = points[0];
        }

        return frame;
    }

    /// <summary>
    /// Puts stage rectangles and a point of the stage control (client coordinates) into one space
    /// for a hit test: each rectangle goes through the stage matrix into client space, and the
    /// point is turned back by the layer's rotation about the centre of the layer's frame there.
    /// </summary>
    public void Transform(RectangleF[] rects, ref PointF point)
    {
        using var matrix = StageContext?.Matrix;
        if (matrix != null)
        {
            for (var i = 0; i < rects.Length; i++)
            {
                rects[i] = TransformRect(matrix, rects[i]);
            }
        }

        if (Rotated)
        {
            var frame = Location.NormalizeRectangle();
            if (matrix != null)
            {
                frame = TransformRect(matrix, frame);
            }

            point = ImagingHelper.RotatePoint(point, frame.CenterPt(), -Rotation);
        }
    }

    /// <summary>
    /// The box around the rectangle's corners after the matrix.
    /// </summary>
    protected RectangleF TransformRect(Matrix matrix, RectangleF rect)
    {
        var points = new[] { new PointF(rect.Left, rect.Top), new PointF(rect.Right, rect.Top), new PointF(rect.Right, rect.Bottom), new PointF(rect.Left, rect.Bottom) };
        matrix.TransformPoints(points);
        var left = points.Min(p => p.X);
        var top = points.Min(p => p.Y);
        return RectangleF.FromLTRB(left, top, points.Max(p => p.X), points.Max(p => p.Y));
    }

    /// <summary>
    /// Clicks the layer: a press and a release at the given point.
    /// </summary>
    public void PerformClick(MouseEventArgs e)
    {
        OnMouseDown(e);
        OnMouseUp(e);
    }

    public virtual bool CanRubberBandSelect(bool checkChildren = false) => CanSelect;

    public virtual bool ShouldMouseUpDeselect(RectangleF selectionBounds) => false;

    public virtual void ClearHoverEffects() => HoverButton = ShapeButton.None;

    public virtual bool ProcessCmdKey(Keys keyData) => false;

    public virtual bool? ProcessDialogKey(Keys keyData) => null;

    protected virtual void OnKeyPress(KeyPressEventArgs e)
    {
    }

    /// <summary>Hands the layer a character typed on the stage.</summary>
    internal void PerformKeyPress(KeyPressEventArgs e) => OnKeyPress(e);

    protected virtual void OnKeyDown(KeyEventArgs e)
    {
    }

    public virtual RibbonContextPopup GetRibbonContextPopup() => null;

    protected internal virtual string GetToolTip(Point mousePoint) => Tooltip;

    protected virtual string GetButtonTooltip(ShapeButton shapeButton) => null;

    #region Hit tests and drags

    public override bool HitTest(PointF point) => DoHitTest((int)point.X, (int)point.Y);

    public virtual bool DoHitTest(int x, int y)
    {
        var p = new PointF(x, y);
        if (Rotated)
        {
            p = p.RotatePoint(Location.CenterPt(), -Rotation);
        }
        if (HitTestPath)
        {
            using var path = GetPath();
            if (path != null) return path.IsVisible(p);
        }
        return Location.NormalizeRectangle().Contains(p) || DoFrameHitTest(x, y);
    }

    protected virtual bool DoFrameHitTest(int x, int y) => false;

    public DragEdge CalcDragEdge(int x, int y) => GetDragEdge(x, y);

    protected virtual DragEdge GetDragEdge(int x, int y) => GetDragEdge(x, y, DrawLocation, GetDragHandles());

    /// <summary>
    /// The handle under the point: a corner, a side, the rotation handle above the top edge, or a
    /// move inside the (unrotated) bounds.
    /// </summary>
    protected virtual DragEdge GetDragEdge(int x, int y, RectangleF r, Handles handles)
    {
        var p = new PointF(x, y);
        if (Rotated)
        {
            p = p.RotatePoint(r.CenterPt(), -Rotation);
        }
        r = r.NormalizeRectangle();
        var half = HandleSize / 2f;
        bool Near(float px, float py) => Math.Abs(p.X - px) <= half && Math.Abs(p.Y - py) <= half;
        if (Selected)
        {
            if ((handles & Handles.Rotation) != 0 && CanRotate && Near(r.X + r.Width / 2f, r.Top - 20f)) return DragEdge.Rotate;
            if ((handles & Handles.CornerTL) != 0 && Near(r.Left, r.Top)) return DragEdge.SizeTL;
            if ((handles & Handles.CornerTR) != 0 && Near(r.Right, r.Top)) return DragEdge.SizeTR;
            if ((handles & Handles.CornerBL) != 0 && Near(r.Left, r.Bottom)) return DragEdge.SizeBL;
            if ((handles & Handles.CornerBR) != 0 && Near(r.Right, r.Bottom)) return DragEdge.SizeBR;
            if ((handles & Handles.SideL) != 0 && Near(r.Left, r.Y + r.Height / 2f)) return DragEdge.SizeL;
            if ((handles & Handles.SideR) != 0 && Near(r.Right, r.Y + r.Height / 2f)) return DragEdge.SizeR;
            if ((handles & Handles.SideT) != 0 && Near(r.X + r.Width / 2f, r.Top)) return DragEdge.SizeT;
            if ((handles & Handles.SideB) != 0 && Near(r.X + r.Width / 2f, r.Bottom)) return DragEdge.SizeB;
        }
        return r.Contains(p) && CanMove ? DragEdge.Move : DragEdge.None;
    }

    protected virtual Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        switch (dragEdge)
        {
            case DragEdge.Move: return Cursors.SizeAll;
            case DragEdge.SizeL:
            case DragEdge.SizeR: return Cursors.SizeWE;
            case DragEdge.SizeT:
            case DragEdge.SizeB: return Cursors.SizeNS;
            case DragEdge.SizeTL:
            case DragEdge.SizeBR: return Cursors.SizeNWSE;
            case DragEdge.SizeTR:
            case DragEdge.SizeBL: return Cursors.SizeNESW;
            case DragEdge.Rotate: return Cursors.Hand;
            default: return Cursors.Default;
        }
    }

    protected virtual float GetCursorRotation(DragEdge dragEdge) => Rotation;

    protected virtual PointF GetHandleCenterPoint(RectangleF bounds) => bounds.CenterPt();

    protected virtual PointF GetFixedPoint(Layer layer, DragEdge dragEdge, RectangleF bounds)
    {
        switch (dragEdge)
        {
            case DragEdge.SizeTL: return new PointF(bounds.Right, bounds.Bottom);
            case DragEdge.SizeTR: return new PointF(bounds.Left, bounds.Bottom);
            case DragEdge.SizeBL: return new PointF(bounds.Right, bounds.Top);
            case DragEdge.SizeBR: return new PointF(bounds.Left, bounds.Top);
            case DragEdge.SizeL: return new PointF(bounds.Right, bounds.Top + bounds.Height / 2f);
            case DragEdge.SizeR: return new PointF(bounds.Left, bounds.Top + bounds.Height / 2f);
            case DragEdge.SizeT: return new PointF(bounds.Left + bounds.Width / 2f, bounds.Bottom);
            case DragEdge.SizeB: return new PointF(bounds.Left + bounds.Width / 2f, bounds.Top);
            default: return bounds.CenterPt();
        }
    }

    /// <summary>Adds the layer's own snap targets for a drag (beside its bounds, which every layer has).</summary>
    protected virtual void AddDragRects(List<DragRectangle> dragrects)
    {
    }

    /// <summary>Called while a drag changes the location, for layers that keep a crop in step with it.</summary>
    protected virtual void UpdateLastCropLocationChange(RectangleF oldLocation, DragEdge dragEdge, PointF dragPosition)
    {
    }

    protected virtual bool CanMoveChildSelection(DragEdge dragEdge, Layer layer) => dragEdge == DragEdge.Move;

    protected virtual bool SnapSelection(DragEdge dragedge, MouseEventArgs e) => SnapSelection(dragedge, e, Location, false);

    /// <summary>
    /// Snaps the dragged bounds to the stage's grid when the stage asks for it; false when
    /// nothing snapped.
    /// </summary>
    protected bool SnapSelection(DragEdge dragedge, MouseEventArgs e, RectangleF bounds, bool singlePoint)
    {
        var context = StageContext;
        if (!CanSnap || context == null || !context.SnapToGrid || context.GridSpacing.Width <= 0 || context.GridSpacing.Height <= 0)
        {
            return false;
        }
        var grid = context.GridSpacing;
        var x = (float)Math.Round(e.X / grid.Width) * grid.Width;
        var y = (float)Math.Round(e.Y / grid.Height) * grid.Height;
        if (singlePoint)
        {
            Location = new RectangleF(x, y, 0, 0);
        }
        else
        {
            Location = new RectangleF(x - (e.X - bounds.X), y - (e.Y - bounds.Y), bounds.Width, bounds.Height);
        }
        return true;
    }

    protected virtual void AdjustLT(ref float l, ref float r, float delta, float minsize, float maxsize)
    {
        l = Math.Min(l + delta, r - minsize);
        if (maxsize > 0) l = Math.Max(l, r - maxsize);
    }

    protected virtual void AdjustRB(ref float l, ref float r, float delta, float minsize, float maxsize)
    {
        r = Math.Max(r + delta, l + minsize);
        if (maxsize > 0) r = Math.Min(r, l + maxsize);
    }

    protected virtual IEnumerable<ShapeLayer> GetLayersForMovingTransaction()
    {
        yield return this;
        foreach (var child in ChildLayers)
        {
            yield return child;
        }
    }

    protected virtual void AdjustAspectRatio(ref float l, ref float t, ref float r, ref float b, DragEdge dragEdge, float? fixedWidth, float? fixedHeight)
        => AdjustAspectRatioCore(ref l, ref t, ref r, ref b, dragEdge, fixedWidth, fixedHeight);

    /// <summary>Keeps the width to height ratio of the location before the drag.</summary>
    protected void AdjustAspectRatioCore(ref float l, ref float t, ref float r, ref float b, DragEdge dragEdge, float? fixedWidth, float? fixedHeight)
    {
        var old = OldLocation;
        if (old.Width == 0 || old.Height == 0) return;
        var ratio = old.Width / old.Height;
        var width = fixedWidth ?? r - l;
        var height = fixedHeight ?? b - t;
        if (Math.Abs(width / ratio) > Math.Abs(height))
        {
            var newHeight = width / ratio;
            if (dragEdge is DragEdge.SizeTL or DragEdge.SizeTR or DragEdge.SizeT) t = b - newHeight; else b = t + newHeight;
        }
        else
        {
            var newWidth = height * ratio;
            if (dragEdge is DragEdge.SizeTL or DragEdge.SizeBL or DragEdge.SizeL) l = r - newWidth; else r = l + newWidth;
        }
    }

    protected virtual bool AdjustBounds(ref float l, ref float t, ref float r, ref float b, Layer layer, DragEdge dragEdge, bool growIsometrically)
    {
        if (growIsometrically)
        {
            var old = OldLocation;
            var dw = (r - l) - old.Width;
            var dh = (b - t) - old.Height;
            l = old.Left - dw / 2f;
            r = old.Right + dw / 2f;
            t = old.Top - dh / 2f;
            b = old.Bottom + dh / 2f;
        }
        return true;
    }

    protected virtual RectangleF OffsetNewLocationBasedOnRotation(Layer layer, DragEdge dragEdge, RectangleF newLocation, RectangleF oldLocation)
    {
        if (!Rotated) return newLocation;
        // Keeps the fixed point of the rotated frame where it was on the stage.
        var oldFixed = GetFixedPoint(layer, dragEdge, oldLocation).RotatePoint(oldLocation.CenterPt(), Rotation);
        var newFixed = GetFixedPoint(layer, dragEdge, newLocation).RotatePoint(newLocation.CenterPt(), Rotation);
        newLocation.Offset(oldFixed.X - newFixed.X, oldFixed.Y - newFixed.Y);
        return newLocation;
    }

    /// <summary>
    /// The location and rotation a drag from OldLocation to the mouse gives: a move offsets the
    /// frame, a size handle moves its edges (with the aspect ratio kept where asked), a rotation
    /// turns the frame about its centre.
    /// </summary>
    protected virtual bool CalcNewLocation(Layer layer, DragEdge dragedge, MouseEventArgs e, bool snap, float? fixedWidth, float? fixedHeight, out RectangleF newlocation, out float newrotation, bool focused, float angle = 0)
    {
        var old = OldLocation;
        newrotation = Rotation;
        newlocation = old;
        var p = new PointF(e.X, e.Y);
        if (dragedge == DragEdge.Rotate)
        {
            var c = old.CenterPt();
            newrotation = ((float)(Math.Atan2(p.Y - c.Y, p.X - c.X) * 180.0 / Math.PI + 90.0)).NormalizeAngle();
            return true;
        }
        if (Rotated)
        {
            p = p.RotatePoint(old.CenterPt(), -Rotation);
        }
        float l = old.Left, t = old.Top, r = old.Right, b = old.Bottom;
        switch (dragedge)
        {
            case DragEdge.SizeL: l = p.X; break;
            case DragEdge.SizeR: r = p.X; break;
            case DragEdge.SizeT: t = p.Y; break;
            case DragEdge.SizeB: b = p.Y; break;
            case DragEdge.SizeTL: l = p.X; t = p.Y; break;
            case DragEdge.SizeTR: r = p.X; t = p.Y; break;
            case DragEdge.SizeBL: l = p.X; b = p.Y; break;
            case DragEdge.SizeBR: r = p.X; b = p.Y; break;
            default: return false;
        }
        if (fixedWidth.HasValue)
        {
            if (dragedge is DragEdge.SizeL or DragEdge.SizeTL or DragEdge.SizeBL) l = r - fixedWidth.Value; else r = l + fixedWidth.Value;
        }
        if (fixedHeight.HasValue)
        {
            if (dragedge is DragEdge.SizeT or DragEdge.SizeTL or DragEdge.SizeTR) t = b - fixedHeight.Value; else b = t + fixedHeight.Value;
        }
        if (ShouldLockAspectRatio(dragedge))
        {
            AdjustAspectRatio(ref l, ref t, ref r, ref b, dragedge, fixedWidth, fixedHeight);
        }
        if (!AdjustBounds(ref l, ref t, ref r, ref b, layer, dragedge, IsResizingIsometrically(dragedge)))
        {
            return false;
        }
        newlocation = OffsetNewLocationBasedOnRotation(layer, dragedge, RectangleF.FromLTRB(l, t, r, b), old);
        return true;
    }

    protected override void OnMouseDown(MouseEventArgs e)
    {
        WasSelected = Selected;
        IsCopyOperation = Layers.IsCtrlPressed;
        base.OnMouseDown(e);
        DragEdge = GetDragEdge(e.X, e.Y);
        dragStart = e.Location;
        if (DragEdge != DragEdge.None && e.Button == MouseButtons.Left)
        {
            NotifyMoving(MoveReason.Mouse, e);
            dragrects.Clear();
            AddDragRects(dragrects);
            IsDragging = true;
            if (Layers != null) Layers.IsDragging = true;
        }
    }

    protected override void OnMouseMove(MouseEventArgs e)
    {
        base.OnMouseMove(e);
        if (!IsDragging)
        {
            var edge = GetDragEdge(e.X, e.Y);
            if (StageContext != null && edge != DragEdge.None) StageContext.Cursor = GetDragCursor(edge, e);
            return;
        }
        if (DragEdge == DragEdge.Move)
        {
            if (CanMove)
            {
                var start = OldLocation;
                Location = new RectangleF(start.X + e.X - dragStart.X, start.Y + e.Y - dragStart.Y, start.Width, start.Height);
            }
        }
        else if (CalcNewLocation(this, DragEdge, e, SnapSelection(DragEdge, e), null, null, out var newLocation, out var newRotation, IsFocused))
        {
            UpdateLastCropLocationChange(Location, DragEdge, e.Location);
            Location = newLocation;
            Rotation = newRotation;
        }
        Invalidate();
    }

    private Point dragStart;

    /// <summary>
    /// Ends the drag where the layer stands now: a move gives the shape the new place; a copy puts
    /// copies of the selected shapes there and the shape back where the drag began.
    /// </summary>
    public override void DropHere()
    {
        base.DropHere();
        IsDragging = false;
        if (IsCopyOperation && Shape?.Slide?.Shapes is { } shapes)
        {
            var offset = new PointF(Location.X - OldLocation.X, Location.Y - OldLocation.Y);
            Location = OldLocation;
            var data = new DataObject();
            shapes.Copy(data);
            shapes.PasteFromDataObject(data, offset);
        }
        else
        {
            NotifyMoved(MoveReason.Mouse, null);
        }

        New = false;
        Invalidate();
    }

    protected override void OnMouseUp(MouseEventArgs e)
    {
        base.OnMouseUp(e);
        if (IsDragging)
        {
            IsDragging = false;
            if (Layers != null) Layers.IsDragging = false;
            NotifyMoved(MoveReason.Mouse, e);
            New = false;
        }
        DragEdge = DragEdge.None;
    }

    #endregion

    #region Painting

    protected override void OnPaintLayer(PaintLayerEventArgs e)
    {
        if (!ShouldPaint(e)) return;
        InternalPaintLayer(e);
    }

    public void InvokePaint(PaintLayerEventArgs e) => OnPaintLayer(e);

    protected virtual bool ShouldPaint(PaintLayerEventArgs e) => Shape == null || Shape.Visible;

    protected virtual bool RendersIn(RectangleF clipRect) => clipRect.IsEmpty || DrawLocation.NormalizeRectangle().IntersectsWith(clipRect);

    protected virtual void InternalPaintLayer(PaintLayerEventArgs e)
    {
        OnPaint(e);
    }

    protected override void OnPaint(PaintLayerEventArgs e)
    {
        OnPaintShapeLayer(e);
        var bounds = DrawLocation;
        using var m = new Matrix();
        if (Rotated) m.RotateAt(Rotation, bounds.CenterPt());
        OnPaintUnscaledCore(e, bounds, m);
        OnAfterPaintFrame(e);
    }

    protected virtual void OnPaintShapeLayer(PaintLayerEventArgs e)
    {
        var state = e.Graphics.Save();
        try
        {
            if (Rotated) e.Graphics.TranslateTransform(0, 0);
            OnPaintShape(e);
            OnPaintOverlay(e);
        }
        finally
        {
            e.Graphics.Restore(state);
        }
    }

    protected virtual void OnPaintShape(PaintLayerEventArgs e)
    {
        OnPaintAppearance(e);
        OnPaintContent(e);
        OnPaintText(e);
    }

    protected virtual void OnPaintAppearance(PaintLayerEventArgs e)
    {
    }

    protected virtual void OnPaintContent(PaintLayerEventArgs e)
    {
    }

    protected internal virtual void OnPaintText(PaintLayerEventArgs e)
    {
    }

    protected virtual void OnPaintOverlay(PaintLayerEventArgs e)
    {
    }

    protected virtual void OnPaintCustom(PaintLayerEventArgs e)
    {
    }

    /// <summary>
    /// The shadow of the shape: its cached metafile drawn offset and faded into the destination
    /// (an inner shadow is clipped to the shape instead).
    /// </summary>
    protected virtual void OnPaintShadow(PaintLayerEventArgs e, EnhMetafile cachemeta, bool innershadow, RectangleF mbounds, Graphics graphics, RectangleF destrect, float linewidth)
    {
        if (cachemeta == null || graphics == null) return;
        var state = graphics.Save();
        try
        {
            if (innershadow)
            {
                graphics.SetClip(destrect);
            }
            using var attributes = new ImageAttributes();
            attributes.SetColorMatrix(new ColorMatrix { Matrix00 = 0, Matrix11 = 0, Matrix22 = 0, Matrix33 = 0.4f });
            var offset = Math.Max(1f, linewidth);
            var r = new RectangleF(destrect.X + offset, destrect.Y + offset, destrect.Width, destrect.Height);
            graphics.DrawImage(cachemeta.Metafile, Rectangle.Round(r), mbounds.X, mbounds.Y, mbounds.Width, mbounds.Height, GraphicsUnit.Pixel, attributes);
        }
        finally
        {
            graphics.Restore(state);
        }
    }

    protected virtual void OnPaintUnscaledCore(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        if (Selected)
        {
            OnPaintFrame(e, bounds, m);
            OnPaintHandles(e, bounds, m);
        }
    }

    protected virtual void OnPaintFrame(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        var state = e.Graphics.Save();
        try
        {
            e.Graphics.MultiplyTransform(m);
            PaintFrame(e.Graphics, GetFrameLocation(bounds), SystemColors.Highlight, e.PaintState);
        }
        finally
        {
            e.Graphics.Restore(state);
        }
    }

    protected virtual void OnAfterPaintFrame(PaintLayerEventArgs e)
    {
    }

    protected virtual void PaintFrame(Graphics g, RectangleF bounds, Color frameColor, PaintState paintState)
    {
        using var pen = new Pen(frameColor) { DashStyle = DashStyle.Dash };
        var r = bounds.NormalizeRectangle();
        g.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
    }

    protected virtual void OnPaintHandles(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        if (!ShouldDrawSelectedHandles) return;
        OnPaintHandlesCore(e, bounds, m);
    }

    protected virtual void OnPaintHandlesCore(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
        var handles = GetDragHandles();
        var r = bounds.NormalizeRectangle();
        var points = new List<PointF>();
        if ((handles & Handles.CornerTL) != 0) points.Add(new PointF(r.Left, r.Top));
        if ((handles & Handles.CornerTR) != 0) points.Add(new PointF(r.Right, r.Top));
        if ((handles & Handles.CornerBL) != 0) points.Add(new PointF(r.Left, r.Bottom));
        if ((handles & Handles.CornerBR) != 0) points.Add(new PointF(r.Right, r.Bottom));
        if ((handles & Handles.SideL) != 0) points.Add(new PointF(r.Left, r.Y + r.Height / 2f));
        if ((handles & Handles.SideR) != 0) points.Add(new PointF(r.Right, r.Y + r.Height / 2f));
        if ((handles & Handles.SideT) != 0) points.Add(new PointF(r.X + r.Width / 2f, r.Top));
        if ((handles & Handles.SideB) != 0) points.Add(new PointF(r.X + r.Width / 2f, r.Bottom));
        var array = points.ToArray();
        if (array.Length > 0) m?.TransformPoints(array);
        foreach (var p in array)
        {
            DrawHandle(e.Graphics, p, Handles.Corners);
        }
    }

    protected virtual void OnPaintHighlight(PaintLayerEventArgs e, RectangleF bounds, Matrix m)
    {
    }

    protected virtual void OnPaintButton(PaintLayerEventArgs e, RectangleF bounds, ShapeButton button, float scale)
    {
    }

    protected virtual RectangleF GetScaledButtonBounds(ShapeButton button, RectangleF clipRect, Matrix transformToClipRect, float scale = 1f) => RectangleF.Empty;

    public void DrawHandle(Graphics g, PointF p, Handles handle)
    {
        var r = new RectangleF(p.X - HandleSize / 2f, p.Y - HandleSize / 2f, HandleSize, HandleSize);
        g.FillRectangle(Brushes.White, r);
        g.DrawRectangle(Pens.Black, r.X, r.Y, r.Width, r.Height);
    }

    protected internal virtual void PaintDrag(PaintLayeredEventArgs e)
    {
        var r = DrawLocation.NormalizeRectangle();
        using var pen = new Pen(Color.Gray) { DashStyle = DashStyle.Dot };
        e.Graphics.DrawRectangle(pen, r.X, r.Y, r.Width, r.Height);
    }

    protected virtual void PaintDrag(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e) =>
        PaintDragCore(graphics, metaFile, destRect, srcRect, e);

    /// <summary>
    /// Draws the dragged image of the layer (its metafile) where the drag has taken it.
    /// </summary>
    protected void PaintDragCore(Graphics graphics, Metafile metaFile, RectangleF destRect, RectangleF srcRect, PaintLayerEventArgs e)
    {
        if (metaFile != null)
        {
            graphics.DrawImage(metaFile, destRect, srcRect, GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// The layer changed: it is drawn again.
    /// </summary>
    protected void Change() => Invalidate();

    /// <summary>
    /// Turns the painted path with the layer's rotation about the centre of the bounds it was
    /// built in, as the layer is drawn on the stage.
    /// </summary>
    public void TransformPath(GraphicsPath path, RectangleF bounds)
    {
        if (path == null || Rotation % 360f == 0f)
        {
            return;
        }

        using var matrix = new Matrix();
        matrix.RotateAt(Rotation, bounds.NormalizeRectangle().CenterPt());
        path.Transform(matrix);
    }

    /// <summary>
    /// The shape's size changed: the kept path no longer fits it and is dropped; the layer is
    /// drawn again where invalidate is set.
    /// </summary>
    public void NotifySizeChanged(bool invalidate)
    {
        SetPath(null);
        if (invalidate)
        {
            Invalidate();
        }
    }

    private GraphicsPath keptPath;

    /// <summary>
    /// Keeps (a copy of) the path as the shape's hit and edit path, which GetPath then gives;
    /// null drops it. The shape's SetPath ends here.
    /// </summary>
    public void SetPath(GraphicsPath path)
    {
        var old = keptPath;
        keptPath = (GraphicsPath)path?.Clone();
        old?.Dispose();
    }

    protected virtual PaintState GetPaintState(IImageContext imageContext, PaintState pstate) => pstate;

    protected internal virtual AppearanceDrawState GetAppearanceDrawState() => AppearanceDrawState.Fill;

    protected internal virtual GraphicsPath GetPath(IShape desiredShape = null)
    {
        if (keptPath != null)
        {
            return (GraphicsPath)keptPath.Clone();
        }

        var path = new GraphicsPath();
        path.AddRectangle(DrawLocation.NormalizeRectangle());
        return path;
    }

    /// <summary>
    /// The shape's published vector data: its renderer draws it with its appearance; a shape without
    /// one (a picture) gets the appearance and draw state its layer fills with.
    /// </summary>
    protected virtual void AddVectorData(bwSlideBase slide, VectorDataArgs e)
    {
        if (Shape.Renderer != null)
        {
            Shape.Renderer.AddVectorData(e);
            return;
        }

        e.Appearance = e.MetafileState?.Appearance ?? Shape.GetAppearanceFromPaintState(e.PaintState);
        e.DrawState = GetAppearanceDrawState();
    }

    public virtual void GetVectorData(VectorDataArgs e, bwSlideBase slide) => AddVectorData(slide, e);

    /// <summary>The red cross the stage draws where an image cannot be read.</summary>
    public static void DrawError(Graphics g, RectangleF bounds)
    {
        using var pen = new Pen(Color.Red, 2f);
        g.DrawRectangle(pen, bounds.X, bounds.Y, bounds.Width, bounds.Height);
        g.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Bottom);
        g.DrawLine(pen, bounds.Right, bounds.Top, bounds.Left, bounds.Bottom);
    }

    /// <summary>A shape whose asset is missing shows the red cross on grey with the given message centred.</summary>
    public static void PaintMissingAsset(PaintLayerEventArgs e, RectangleF bounds, string message)
    {
        var r = bounds.NormalizeRectangle();
        e.Graphics.FillRectangle(Brushes.LightGray, r);
        DrawError(e.Graphics, r);
        if (string.IsNullOrEmpty(message))
        {
            return;
        }

        using var format = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center };
        e.Graphics.DrawString(message, SystemFonts.DefaultFont, Brushes.Black, r, format);
    }

    /// <summary>The slide a stage context shows, where the context is a slide.</summary>
    public static ISlideBase GetSlideFromImageContext(IImageContext context) => context as ISlideBase;

    #endregion

    /// <summary>
    /// Paints the shape outside the stage for the given context with the given theme, without
    /// handles (the form view's hotspot thumbnail paints each shape of the slide this way).
    /// </summary>
    public void PaintTo(IImageContext context, Graphics graphics, Zaldaren.Drawing.Theme.DrawingTheme theme)
    {
        using var e = new PaintLayerEventArgs(context, graphics, Location, graphics.ClipBounds, Rotation, PaintState.Default, DrawHandleState.Never, null, null, null, theme);
        Paint(e);
    }

    public override string ToString() => Shape?.ToString() ?? base.ToString();
}
