using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Drawing.Imaging
{
    /// <summary>
    /// What a layer does on its image: its place in the image's layers, selection, hover and
    /// mouse state, tooltip, cursor and painting.
    /// </summary>
    public partial class Layer
    {
        private string tooltip = string.Empty;

        public Layer()
        {
        }

        public Layer(Layers layers)
        {
            Layers = layers;
        }

        /// <summary>
        /// The layers this layer belongs to; Layers.Add sets it.
        /// </summary>
        public Layers Layers { get; set; }

        /// <summary>Whether the layer is in a collection (of an image).</summary>
        public bool HasParent => Layers != null;

        public object Tag { get; set; }

        /// <summary>
        /// The cursor the image shows while the pointer is over this layer; null keeps the image's.
        /// </summary>
        public virtual Cursor Cursor { get; set; }

        /// <summary>
        /// The position in the layers, -1 while the layer belongs to none.
        /// </summary>
        public int Index => GetIndexCore();

        /// <summary>The layer's place; a derived layer may stand for a place beyond the collection.</summary>
        protected virtual int GetIndexCore() => Layers?.IndexOf(this) ?? -1;

        /// <summary>
        /// Whether a selection adds to the others: the collection allows several and Ctrl or Shift
        /// is held.
        /// </summary>
        protected bool ShouldMultiSelect => Layers is { MultiSelect: true } && (Layers.IsCtrlPressed || Layers.IsShiftPressed);

        public float Bottom => Location.Bottom;

        /// <summary>The top edge; setting it moves the layer and keeps its height.</summary>
        public float Top
        {
            get => Location.Top;
            set => Location = new RectangleF(Location.Left, value, Location.Width, Location.Height);
        }

        /// <summary>The left edge; setting it moves the layer and keeps its width.</summary>
        public float Left
        {
            get => Location.Left;
            set => Location = new RectangleF(value, Location.Top, Location.Width, Location.Height);
        }

        public float Right => Location.Right;

        public float Width => Location.Width;

        public float Height => Location.Height;

        /// <summary>
        /// Whether the layer is shown; a hidden layer keeps its place in the layers.
        /// </summary>
        public virtual bool Visible { get; set; } = true;

        public bool Selected { get; private set; }

        public bool IsHover { get; internal set; }

        public bool IsMouseDown { get; private set; }

        /// <summary>Whether the layer was selected when the mouse was last pressed on it.</summary>
        protected bool WasSelected { get; private set; }

        /// <summary>Whether the layer is being dragged by its body (moved) in a drag of its image.</summary>
        public bool IsMoving => Layers is { IsDragging: true } && DragEdge == DragEdge.Move;

        /// <summary>Whether the layer is being sized by an edge or handle in a drag of its image.</summary>
        public bool IsResizing => Layers is { IsDragging: true } && DragEdge.IsSizing();

        /// <summary>
        /// The edge or handle the layer is being dragged by (None when no drag is on).
        /// </summary>
        public DragEdge DragEdge { get; set; }

        /// <summary>
        /// Whether the drag under way copies the layer instead of moving it (Ctrl held, or the
        /// stage's move menu: Copy Here).
        /// </summary>
        public bool IsCopyOperation { get; set; }

        /// <summary>
        /// Ends the drag under way where the layer stands now (the stage's move menu: Move Here,
        /// Copy Here).
        /// </summary>
        public virtual void DropHere()
        {
            if (Layers != null)
            {
                Layers.IsDragging = false;
                Layers.FocusedLayer = null;
            }

            DragEdge = DragEdge.None;
        }

        public virtual bool CanSelect => true;

        /// <summary>
        /// The layers a new selection of this one keeps (see Layers.ClearSelection); null keeps none.
        /// </summary>
        public virtual Predicate<Layer> SelectionGroup => null;

        public virtual bool CanMove => true;

        public virtual string Tooltip
        {
            get => tooltip;
            set => tooltip = value ?? string.Empty;
        }

        protected virtual Handles DefaultSizeHandles => Handles.Corners | Handles.Sides;

        public virtual bool HitTest(PointF point) => Location.NormalizeRectangle().Contains(point);

        /// <summary>The part of the layer at the point: its content where HitTest finds it, else none.</summary>
        public virtual DragEdge GetHitTest(int x, int y) => HitTest(new PointF(x, y)) ? DragEdge.Content : DragEdge.None;

        /// <summary>Called by Layers after Add put the layer in the collection.</summary>
        internal void NotifyAdded() => OnAdded(EventArgs.Empty);

        /// <summary>Called by Layers after Remove took the layer out of the collection.</summary>
        internal void NotifyRemoved() => OnRemoved(EventArgs.Empty);

        protected virtual void OnAdded(EventArgs e)
        {
        }

        protected virtual void OnRemoved(EventArgs e)
        {
        }

        public void Select(ulong reason) => Select(false, reason);

        /// <summary>
        /// Selects the layer; exclusive first deselects every other selected layer.
        /// </summary>
        public void Select(bool exclusive, ulong reason)
        {
            if (exclusive && Layers != null)
            {
                foreach (var layer in Layers.SelectedLayers)
                {
                    if (layer != this)
                        layer.Deselect(reason);
                }
            }

            SetSelected(new LayerSelectionEventArgs(this, reason) { Select = true });
        }

        public void Deselect(ulong reason) => SetSelected(new LayerSelectionEventArgs(this, reason) { Select = false });

        private void SetSelected(LayerSelectionEventArgs e)
        {
            if (e.Select && !CanSelect)
                return;

            SetSelectedCore(e);
        }

        protected virtual void SetSelectedCore(LayerSelectionEventArgs e)
        {
            if (Selected == e.Select)
                return;

            SetSelectionState(e);
        }

        /// <summary>
        /// Takes the new selection state, repaints and tells the collection and the stage.
        /// </summary>
        protected virtual void SetSelectionState(LayerSelectionEventArgs e)
        {
            Selected = e.Select;
            Invalidate();
            OnSelectionChanged(e);
        }

        protected virtual void OnSelectionChanged(LayerSelectionEventArgs e)
        {
            Layers?.InvokeSelectionChange(e);
            StageContext?.SelectionChanged(e);
        }

        public virtual void Invalidate() => StageContext?.Invalidate();

        /// <summary>Invalidates only the given area of the stage.</summary>
        public void Invalidate(RectangleF rect) => StageContext?.Invalidate(Rectangle.Ceiling(rect));

        internal void MouseDown(MouseEventArgs e)
        {
            WasSelected = Selected;
            OnMouseDown(e);
        }

        internal void MouseMove(MouseEventArgs e)
        {
            OnMouseMove(e);
            var cursor = GetDragCursor(DragEdge, e);
            if (cursor != Cursor)
                Cursor = cursor;
        }

        internal void KeyDown(KeyEventArgs e) => OnKeyDown(e);

        /// <summary>The cursor over the layer for the drag edge under the pointer; by default the layer's own.</summary>
        protected virtual Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e) => Cursor;

        /// <summary>A key pressed while the layer is the focused one.</summary>
        protected virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        internal void MouseUp(MouseEventArgs e) => OnMouseUp(e);

        /// <summary>
        /// A press selects the layer, alone unless Ctrl is held.
        /// </summary>
        protected virtual void OnMouseDown(MouseEventArgs e)
        {
            IsMouseDown = true;
            if (CanSelect)
                Select((Control.ModifierKeys & Keys.Control) == 0, SelectionReason.MouseDown);
        }

        protected virtual void OnMouseMove(MouseEventArgs e)
        {
        }

        protected virtual void OnMouseUp(MouseEventArgs e)
        {
            IsMouseDown = false;
        }

        public void Paint(PaintLayerEventArgs e) => OnPaintLayer(e);

        protected virtual void OnPaintLayer(PaintLayerEventArgs e) => OnPaint(e);

        protected virtual void OnPaint(PaintLayerEventArgs e)
        {
        }
    }
}
