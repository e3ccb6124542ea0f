using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Model.Text.TextStyles;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// A scrollable control that shows a stage of layers: it paints them in order, hands mouse
    /// presses, moves and releases to the layer under the pointer (in stage coordinates), tracks
    /// the hovered layer (its tooltip and cursor) and the selection.
    /// </summary>
    public class LayeredImage : ContainerControl, IImageContext
    {
        /// <summary>
        /// Where the selected layers move with the keyboard; Bottom orders layers by their place
        /// from the start.
        /// </summary>
        public enum MoveDirection
        {
            Up,
            Down,
            Left,
            Right,
            Bottom
        }

        private Layers layersField;

        /// <summary>
        /// The layers, made by CreateLayers on first use, so that a derived image's fields are set
        /// by then.
        /// </summary>
        private Layers layers => layersField ??= InitLayers();
        private int updateCount;
        private readonly ToolTipEx tooltip = new ToolTipEx();
        private IToolTipProvider toolTipProvider;
        private Layer hoverLayer;
        private float scale = 1f;
        private ScrollBars scrollBars = ScrollBars.Both;

        /// <summary>
        /// Set while CalcAutoScroll changes the scroll size, which can lay out and call it again.
        /// </summary>
        protected bool updatingsize;

        /// <summary>
        /// Set while a context menu of the image is shown, so the pointer shows no drag cursors.
        /// </summary>
        protected bool showingcontextmenu;

        public LayeredImage()
        {
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                     | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        public Layers Layers
        {
            get => layers;
            set
            {
                if (layersField != null)
                    layersField.SelectionChanged -= OnLayersSelectionChanged;
                layersField = value;
                if (value != null)
                {
                    value.StageContext = this;
                    value.SelectionChanged += OnLayersSelectionChanged;
                }

                CalcAutoScroll();
                Invalidate();
            }
        }

        /// <summary>Raised when the selection of the image's layers changes.</summary>
        public event LayerSelectionEventHandler SelectionChanged;

        private void OnLayersSelectionChanged(object sender, LayerSelectionEventArgs e) => SelectionChanged?.Invoke(this, e);

        /// <summary>The tool tips shown over the image's layers; the hovered layer's own tooltip until one is set.</summary>
        public IToolTipProvider ToolTip
        {
            get => toolTipProvider ?? tooltip;
            set => toolTipProvider = value;
        }

        /// <summary>Whether dragged layers snap to the grid (SnapToGrid) and to other layers (SnapToObjects).</summary>
        public bool SnapObjectsToGrid { get; set; }

        public bool SnapObjectsToObjects { get; set; }

        /// <summary>
        /// Brings the stage up to date: its scroll size (layout) and its picture (invalidate).
        /// </summary>
        public void UpdateStage(bool layout, bool invalidate)
        {
            if (layout)
                CalcAutoScroll();
            if (invalidate)
                Invalidate();
        }

        public List<Layer> SelectedLayers => layers.SelectedLayers;

        public bool ShowStage { get; set; } = true;

        public bool ShowGuides { get; set; } = true;

        public bool ShowGrid { get; set; }

        public HoverState Hover { get; set; } = HoverState.Hover;

        /// <summary>
        /// The tooltip the image shows where the pointer is over no layer.
        /// </summary>
        public string ToolTipText { get; set; } = string.Empty;

        public SizeF StageSize { get; set; }

        public int StageWidth
        {
            get => (int)StageSize.Width;
            set => StageSize = new SizeF(value, StageSize.Height);
        }

        public int StageHeight
        {
            get => (int)StageSize.Height;
            set => StageSize = new SizeF(StageSize.Width, value);
        }

        /// <summary>The margin round the stage, in stage units, that the scroll size takes in.</summary>
        public int StagePadding { get; set; }

        /// <summary>The zoom in percent (Scale times 100).</summary>
        public virtual float ZoomPercent
        {
            get => Scale * 100f;
            set => Scale = value / 100f;
        }

        public int SelectedCount => SelectedLayers.Count;

        /// <summary>
        /// Whether Shift is taken off the modifiers of a click (so it acts as a plain click); an
        /// image whose layers select ranges with Shift keeps it. This image reads no Shift itself.
        /// </summary>
        protected virtual bool RemoveShiftModifier => true;

        /// <summary>Whether a press on the image hides its child controls (editors, previews).</summary>
        protected virtual bool HideControlsOnMouseDown => false;

        /// <summary>The layers the image shows; a derived image may make a collection of its own.</summary>
        protected virtual Layers CreateLayers() => new Layers(this);

        private Layers InitLayers()
        {
            var created = CreateLayers();
            created.StageContext = this;
            created.SelectionChanged += OnLayersSelectionChanged;
            return created;
        }

        /// <summary>Sets the scroll extent; a derived image may leave out a direction.</summary>
        protected virtual void SetAutoScrollMinSize(int width, int height) => AutoScrollMinSize = new Size(width, height);

        /// <summary>Scrolls as little as needed for the point (in scrolled stage pixels) to be shown.</summary>
        public void ScrollPointIntoView(Point point)
        {
            var scroll = new Point(-AutoScrollPosition.X, -AutoScrollPosition.Y);
            var view = new Rectangle(scroll, ClientSize);
            if (view.Contains(point))
                return;

            int x = point.X < view.Left ? point.X : point.X >= view.Right ? point.X - ClientSize.Width + 1 : scroll.X;
            int y = point.Y < view.Top ? point.Y : point.Y >= view.Bottom ? point.Y - ClientSize.Height + 1 : scroll.Y;
            AutoScrollPosition = new Point(Math.Max(0, x), Math.Max(0, y));
        }

        /// <summary>
        /// Asked for the image's context menu (right click or the menu key), at the point in client
        /// coordinates.
        /// </summary>
        protected virtual void OnContextMenu(ContextMenuEventArgs e)
        {
        }

        private const int WmContextMenu = 0x007B;

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WmContextMenu)
            {
                long lParam = m.LParam.ToInt64();
                var screenPoint = new Point(unchecked((short)lParam), unchecked((short)(lParam >> 16)));
                var clientPoint = screenPoint.X == -1 && screenPoint.Y == -1 ? Point.Empty : PointToClient(screenPoint);
                OnContextMenu(new ContextMenuEventArgs(clientPoint.X, clientPoint.Y));
                return;
            }

            base.WndProc(ref m);
        }

        public new float Scale
        {
            get => scale;
            set
            {
                scale = value;
                CalcAutoScroll();
                Invalidate();
            }
        }

        /// <summary>
        /// The zoom one wheel or button step from <paramref name="zoomPercent"/>: the next multiple
        /// of ten up or down (47 gives 50 in and 40 out; 50 gives 60 in and 40 out), as the ribbon's
        /// zoom slider steps. The caller constrains it to its own limits.
        /// </summary>
        public static float GetNextZoomPercent(float zoomPercent, bool zoomIn) =>
            zoomIn
                ? (int)((zoomPercent + 10) / 10f) * 10
                : (int)Math.Ceiling((zoomPercent - 10) / 10f) * 10;

        public ScrollBars ScrollBars
        {
            get => scrollBars;
            set
            {
                scrollBars = value;
                HScroll = value == ScrollBars.Horizontal || value == ScrollBars.Both;
                VScroll = value == ScrollBars.Vertical || value == ScrollBars.Both;
            }
        }

        /// <summary>
        /// The layer under the pointer: it shows as hovered and gives the image its tooltip and
        /// cursor.
        /// </summary>
        public Layer HoverLayer
        {
            get => hoverLayer;
            set
            {
                if (hoverLayer == value)
                    return;

                if (hoverLayer != null)
                    hoverLayer.IsHover = false;
                hoverLayer = Hover == HoverState.None ? null : value;
                if (hoverLayer != null)
                    hoverLayer.IsHover = true;

                tooltip.SetToolTip(this, GetTooltip(hoverLayer, null));
                Cursor = hoverLayer?.Cursor ?? DefaultCursor;
                Invalidate();
            }
        }

        public virtual Point ScrollPosition => AutoScrollPosition;

        /// <summary>
        /// While set, a mouse press doesn't move the focus to the image.
        /// </summary>
        protected virtual bool IgnoreSetFocus => false;

        /// <summary>
        /// Whether a press on no layer clears the selection.
        /// </summary>
        protected virtual bool ClearIfSelectionEmpty => true;

        /// <summary>
        /// The tooltip for the layer under the pointer (e is null where no mouse event is at hand).
        /// </summary>
        protected virtual string GetTooltip(Layer layer, MouseEventArgs e) => layer?.Tooltip ?? ToolTipText;

        /// <summary>
        /// Painting waits while updates are open; the last EndUpdate repaints.
        /// </summary>
        public virtual void BeginUpdate() => updateCount++;

        /// <summary>Whether an update is open (painting waits).</summary>
        protected bool Updating => updateCount > 0;

        public virtual void EndUpdate()
        {
            if (updateCount > 0 && --updateCount == 0)
                Invalidate();
        }

        /// <summary>
        /// The layers' extent in stage coordinates, from the origin.
        /// </summary>
        public virtual RectangleF GetLayerRect()
        {
            var size = SizeF.Empty;
            foreach (var layer in layers)
            {
                var location = layer.Location;
                size = new SizeF(Math.Max(size.Width, location.Right), Math.Max(size.Height, location.Bottom));
            }

            return new RectangleF(PointF.Empty, size);
        }

        public Matrix Matrix => GetMatrix();

        /// <summary>
        /// Stage to client: scaled, then moved by the scroll position.
        /// </summary>
        public virtual Matrix GetMatrix()
        {
            var matrix = new Matrix();
            matrix.Translate(AutoScrollPosition.X, AutoScrollPosition.Y);
            matrix.Scale(scale, scale);
            return matrix;
        }

        public virtual RectangleF ViewPort => new RectangleF(-AutoScrollPosition.X / scale, -AutoScrollPosition.Y / scale, ClientSize.Width / scale, ClientSize.Height / scale);

        public RectangleF GetClipRectangle() => ViewPort;

        /// <summary>
        /// A mouse event moved from client to stage coordinates (through the inverse of GetMatrix).
        /// </summary>
        protected MouseEventArgs TransformMouseEvent(MouseEventArgs e)
        {
            var points = new[] { new PointF(e.X, e.Y) };
            using (var matrix = GetMatrix())
            {
                matrix.Invert();
                matrix.TransformPoints(points);
            }

            return new MouseEventArgs(e.Button, e.Clicks, (int)points[0].X, (int)points[0].Y, e.Delta);
        }

        /// <summary>
        /// Sets the scroll size to the stage (scaled), or to the layers' extent when no stage size
        /// is set.
        /// </summary>
        public virtual void CalcAutoScroll(bool centerSelection = false, Point? scrollPos = null)
        {
            if (updatingsize)
                return;

            updatingsize = true;
            try
            {
                var size = StageSize;
                if (size.IsEmpty)
                    size = GetLayerRect().Size;

                var scrollSize = Size.Ceiling(new SizeF((size.Width + 2 * StagePadding) * scale, (size.Height + 2 * StagePadding) * scale));
                SetAutoScrollMinSize(scrollSize.Width, scrollSize.Height);
                if (scrollPos.HasValue)
                    AutoScrollPosition = scrollPos.Value;
                else if (centerSelection && SelectedLayers.Count > 0)
                    ScrollLayerIntoView(SelectedLayers[0]);
            }
            finally
            {
                updatingsize = false;
            }
        }

        public void ScrollLayerIntoView(Layer layer)
        {
            var bounds = layer.Location;
            var view = ViewPort;
            float x = view.X, y = view.Y;
            if (bounds.Bottom > view.Bottom)
                y = bounds.Bottom - view.Height;
            if (bounds.Top < y)
                y = bounds.Top;
            if (bounds.Right > view.Right)
                x = bounds.Right - view.Width;
            if (bounds.Left < x)
                x = bounds.Left;

            if (x != view.X || y != view.Y)
            {
                AutoScrollPosition = new Point((int)(Math.Max(0, x) * scale), (int)(Math.Max(0, y) * scale));
                Invalidate();
            }
        }

        /// <summary>
        /// Selects the layer after the first selected one, or before it when previous is set.
        /// </summary>
        public void SelectNext(bool previous) => SelectNext(previous, true);

        /// <summary>
        /// Selects the layer after (or before) the first selected one, alone when clearAll is set;
        /// true when a layer was selected.
        /// </summary>
        protected virtual bool SelectNext(bool backwards, bool clearAll)
        {
            if (layers.Count == 0)
                return false;

            var selected = SelectedLayers;
            int index = selected.Count == 0 ? (backwards ? layers.Count : -1) : selected[0].Index;
            index += backwards ? -1 : 1;
            if (index < 0 || index >= layers.Count)
                return false;

            layers[index].Select(clearAll, SelectionReason.Unknown);
            return true;
        }

        /// <summary>
        /// Moves the selected layers one pixel (fine) or ten, or sizes them by as much when size is
        /// set.
        /// </summary>
        protected virtual void MoveSelection(MoveDirection move, bool fine, bool size)
        {
            float step = fine ? 1f : 10f;
            float dx = move == MoveDirection.Left ? -step : move == MoveDirection.Right ? step : 0f;
            float dy = move == MoveDirection.Up ? -step : move == MoveDirection.Down ? step : 0f;
            foreach (var layer in SelectedLayers)
            {
                var location = layer.Location;
                if (size)
                    location.Size = new SizeF(Math.Max(0f, location.Width + dx), Math.Max(0f, location.Height + dy));
                else
                    location.Offset(dx, dy);
                layer.Location = location;
            }

            Invalidate();
        }

        protected virtual bool CanShowBand(MouseEventArgs e) => true;

        /// <summary>Called when the selection of the image's layers changes; repaints the image.</summary>
        protected virtual void OnSelectionChanged(LayerSelectionEventArgs e) => Invalidate();

        /// <summary>Selects the layer as the keyboard does, keeping the rest of the selection.</summary>
        protected virtual void SelectLayer(Layer layer) => layer.Select(false, SelectionReason.Keyboard);

        protected override void OnLayout(LayoutEventArgs levent)
        {
            base.OnLayout(levent);
            CalcAutoScroll();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (updateCount > 0)
                return;

            var g = e.Graphics;
            OnPaintBackground(new PaintLayeredEventArgs(null, g, e.ClipRectangle, e.ClipRectangle, PaintState));

            var state = g.Save();
            g.Transform = GetMatrix();
            var clip = Rectangle.Ceiling(g.ClipBounds);

            var args = new PaintLayeredEventArgs(null, g, clip, clip, PaintState);
            OnPaintStage(args);
            OnPaintLayers(args);
            OnPaintCustom(args);
            OnPaintRubberBand(args);
            g.Restore(state);
            base.OnPaint(e);
        }

        /// <summary>
        /// Paints the control's background under the stage, in control coordinates.
        /// </summary>
        protected virtual void OnPaintBackground(PaintLayeredEventArgs e)
        {
            using (var back = new SolidBrush(BackColor))
                e.Graphics.FillRectangle(back, e.ClipRectangle);
        }

        /// <summary>
        /// Paints the stage under the layers, in stage coordinates.
        /// </summary>
        protected virtual void OnPaintStage(PaintLayeredEventArgs e)
        {
            if (ShowStage && !StageSize.IsEmpty)
                e.Graphics.FillRectangle(Brushes.White, new RectangleF(PointF.Empty, StageSize));
        }

        /// <summary>
        /// Paints the layers in the clip, in order, each with its own bounds; a derived layer
        /// collection paints them itself (Layers.Paint).
        /// </summary>
        protected virtual void OnPaintLayers(PaintLayeredEventArgs e)
        {
            if (layers == null)
                return;

            if (layers.GetType() != typeof(Layers))
            {
                layers.Paint(e);
                return;
            }

            foreach (var layer in layers.ToArray())
            {
                var bounds = layer.Location;
                if (bounds.IntersectsWith(e.ClipRectangle))
                    layer.Paint(new PaintLayeredEventArgs(layer, e.Graphics, bounds, e.ClipRectangle, e.PaintState));
            }
        }

        /// <summary>
        /// Paints the rubber band of a selection drag; the image draws none of its own.
        /// </summary>
        protected virtual void OnPaintRubberBand(PaintLayeredEventArgs e)
        {
        }

        /// <summary>
        /// Paints over the layers, in stage coordinates.
        /// </summary>
        protected virtual void OnPaintCustom(PaintLayeredEventArgs e)
        {
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            layers?.FocusedLayer?.KeyDown(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!IgnoreSetFocus)
                Focus();
            base.OnMouseDown(e);
            var args = TransformMouseEvent(e);
            if (HideControlsOnMouseDown)
            {
                foreach (Control control in Controls)
                    control.Hide();
            }

            var layer = layers.OnMouseDown(args);
            if (layer == null) if (ClearIfSelectionEmpty && CanShowBand(e))
            {
                foreach (var selected in SelectedLayers)
                    selected.Deselect(SelectionReason.MouseDown);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            var args = TransformMouseEvent(e);
            if (layers.FocusedLayer != null)
                layers.FocusedLayer.MouseMove(args);
            else
                HoverLayer = layers.OnMouseMove(args);
            var text = GetTooltip(HoverLayer, e);
            if (tooltip.GetToolTip(this) != text)
                tooltip.SetToolTip(this, text);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            var args = TransformMouseEvent(e);
            var layer = layers.FocusedLayer ?? layers.FindLayer(LayerMouseEvent.Up, args);
            layer?.MouseUp(args);
            layers.FocusedLayer = null;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            HoverLayer = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                tooltip.Dispose();
            base.Dispose(disposing);
        }

        #region IImageContext

        public PaintState PaintState { get; set; } = PaintState.Default;

        private int stateFlags;

        /// <summary>Sets or clears state flags that a derived image keeps for itself.</summary>
        protected void SetState(int flag, bool value) => stateFlags = value ? stateFlags | flag : stateFlags & ~flag;

        /// <summary>Whether all the given state flags are set.</summary>
        protected bool GetState(int flag) => (stateFlags & flag) == flag;

        public void SetPaintState(PaintState state, bool value) => PaintState = value ? PaintState | state : PaintState & ~state;

        public void GetPaintState(ref PaintState state) => state = PaintState;

        public bool ShowSnapGuides => ShowGuides;

        public IList<IGuide> VerticalGuides { get; } = new List<IGuide>();

        public IList<IGuide> HorizontalGuides { get; } = new List<IGuide>();

        public bool ShowSmartGuides => false;

        public bool HideBackgroundGraphics => false;

        public bool SnapToGrid => SnapObjectsToGrid;

        public bool SnapToObjects => SnapObjectsToObjects;

        /// <summary>The grid's spacing in stage units; 0 for no grid.</summary>
        public long GridSpacing { get; set; }

        SizeF IImageContext.GridSpacing => new SizeF(GridSpacing, GridSpacing);

        public virtual IThemeColors ThemeColorsOverride => null;

        public virtual IThemeFonts ThemeFontsOverride => null;

        public virtual ITextStyles TextStylesOverride => null;

        void IImageContext.Resize() => CalcAutoScroll();

        void IImageContext.Changed(LayerEventArgs e) => Invalidate();

        void IImageContext.SelectionChanged(LayerSelectionEventArgs e) => OnSelectionChanged(e);

        void IImageContext.HoverChanged(LayerEventArgs e)
        {
        }

        void IImageContext.InlineEdit(EditEventArgs e)
        {
        }

        void IImageContext.NotifyEvent(string eventName, object extraInfo)
        {
        }

        void IImageContext.AddDragRects(IList<DragRectangle> rects)
        {
        }

        #endregion
    }
}
