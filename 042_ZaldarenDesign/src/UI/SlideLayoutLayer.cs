/*
 * Shows one slide layout or master as a selectable tile in a vertical strip, with a thumbnail, a
 * frame and, for masters, a number and status icons. Location stacks tiles from the top, with
 * padding between them, and caches each result against the stage width and the tile's index.
 * Painting asks for the thumbnail asynchronously and shows whatever image is held until the
 * callback swaps in the new one. Thumbnail change events pass through a throttled subject before
 * the image area is repainted. Selection overrides keep ctrl-selection to one layout type and stop
 * the last selected tile from being deselected by a click.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Media;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Windows.Forms;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Transitions;
using Zaldaren.Design.UI.Ribbon;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Media;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Timeline.Model;
using Zaldaren.Windows.Forms.Forms;
using Zaldaren.Windows.Forms.Metro;
using FontStyle = System.Drawing.FontStyle;

namespace Zaldaren.Design.UI;

public sealed class SlideLayoutLayer : Layer
{
    #region Fields

    /// <summary>
    /// Guards _thumb and _result, which the paint path and the thumbnail callback both touch.
    /// </summary>
    private readonly object _thumblocker = new object();
    /// <summary>
    /// The -1 values never match a real stage width or index, so the first read of Location always
    /// computes.
    /// </summary>
    private float lastWidth = -1f;
    private float lastindex = -1f;
    /// <summary>
    /// Set while a location is being computed, so that a re-entrant read of Location returns the
    /// stored field instead of recursing.
    /// </summary>
    private bool isCalculatingLocation;

    /// <summary>The tile's place as last laid out (see Location), empty until then.</summary>
    private RectangleF location;

    private readonly ISubject<Unit> invalidateThumbNailSubject;
    private readonly IDisposable invalidateThumbNailSubscription;

    private readonly IBaseLayout layout;
    private bool selecting;

    /// <summary>
    /// Last rectangle handed out by ImageRect, so a thumbnail refresh repaints only the image area.
    /// </summary>
    private Rectangle cacheimagerect = Rectangle.Empty;

    private IAsyncResult _result;
    private IThumbnail _thumb;
    private readonly Guid thumbnailid = Guid.NewGuid();
    /// <summary>
    /// Size of the newest thumbnail request, boxed. The callback compares against it to drop
    /// results that are out of date.
    /// </summary>
    private object asyncstate;

    #endregion

    public SlideLayoutLayer(IBaseLayout layout)
    {
        if (layout == null)
        {
            throw new ArgumentNullException(nameof(layout));
        }

        this.layout = layout;

        // Thumbnail change notifications are throttled: a repaint runs only after 500 ms with no
        // new notification, and it runs on the dispatcher thread.
        this.invalidateThumbNailSubject = new Subject<Unit>();
        this.invalidateThumbNailSubscription = this.invalidateThumbNailSubject.Throttle(TimeSpan.FromMilliseconds(500)).ObserveOn(System.Reactive.Concurrency.DispatcherScheduler.Current).Subscribe(
            _ =>
            {
                // While a mouse button is held or a selection is being moved, the request is
                // posted again, which restarts the 500 ms wait until the interaction ends.
                if (Control.MouseButtons == MouseButtons.None && !layout.Shapes.Layers.MovingSelection)
                {
                    Invalidate(this.cacheimagerect);
                }
                else
                {
                    this.invalidateThumbNailSubject.OnNext(Unit.Default);
                }
            });
    }

    /// <summary>
    /// Scales the width by the layout's thumbnail aspect ratio after removing the side margin (55
    /// for ILayout, otherwise 30), then adds 8. For example, a 160x90 thumbnail with maxWidth 200
    /// on an ILayout gives (200-55)*0.5625+8 = 89.56, so the result is Size(200, 89).
    /// </summary>
    internal Size CalcSlideSize(ISlide slide, int maxWidth)
    {
        var ratio = layout.ThumbnailSize;
        var img = (float)maxWidth;
        var ratio2 = (float)ratio.Height / (float)ratio.Width;
        var y = ((img * 1f) - (Layout is ILayout ? 55 : 30)) * ratio2;
        y += 4 + 4;
        var ret = new Size((int)img, (int)y);

        return ret;
    }

    protected override Cursor GetDragCursor(DragEdge dragEdge, MouseEventArgs e)
    {
        return Cursors.Default; // do not allow resize of slide
    }

    public IBaseLayout Layout => this.layout;

    protected override Handles DefaultSizeHandles => Handles.Center;
    internal void SelectDefault()
    {
        // Suppresses the OnSelectionChanged notification while this programmatic select runs. The
        // finally block clears the flag even if a step throws.
        this.selecting = true;
        try
        {
            Select(!Layers.IsCtrlPressed, SelectionReason.Unknown);
            this.Strip?.ScrollLayerIntoView(this);
            this.SetProjectSlide();
        }
        finally
        {
            this.selecting = false;
        }

    }

    public void SetProjectSlide()
    {
        if (this.Layout != null && Zaldaren.Design.ProjectProvider.Current != null)
        {
            // The current slide is switched only in the master view, and only when it is not
            // already this layout.
            if (!ReferenceEquals(this.Layout, ProjectProvider.CurrentSlide))
            {
                if (MainFormBase.CurrentView == Views.Master)
                {
                    Zaldaren.Design.ProjectProvider.Current.SetShapeContainer(this.Layout, false);
                }
            }
        }
    }

    protected override void OnSelectionChanged(LayerSelectionEventArgs e)
    {
        if (this.selecting)
            return;

        base.OnSelectionChanged(e);
    }

    protected override void SetSelectedCore(LayerSelectionEventArgs e)
    {

        var list = base.Layers.SelectedLayers;
        // A ctrl-click that adds a tile whose layout type differs from the first selected tile
        // plays a beep. The code then still falls through to the base selection.
        if (e.Select && e.Ctrl && list.Count > 0
                    && (list[0] as SlideLayoutLayer).Layout.GetType() != this.Layout.GetType())
        {
            SystemSounds.Beep.Play();
        }
        else if (!e.Select && (e.Reason & SelectionReason.MouseUp) > 0)
        {
            // if the only one selected and deselecting, do not deselect
            if (list.Count < 2)
                return;
        }
        base.SetSelectedCore(e);
    }

    public override RectangleF Location
    {
        get
        {
            if (this.Layout == null)
                return RectangleF.Empty;

            if (isCalculatingLocation)
                return this.location;

            try
            {
                this.isCalculatingLocation = true;
                var stageWidth = Layers.StageContext.StageSize.Width;
                var index = this.Index;
                // Recomputes only when no location exists yet, or when the stage width or this
                // tile's index has changed since the last layout. Otherwise the cached rectangle
                // is returned.
                if (location == RectangleF.Empty || lastWidth != stageWidth || lastindex != index)
                {
                    location = CalcSlideLocation(index, stageWidth);
                    lastWidth = stageWidth;
                    lastindex = index;
                    SaveLocation();
                }
                return location;
            }
            finally
            {
                isCalculatingLocation = false;
            }
        }
        set
        {
            // do not allow resize of slide
        }
    }

    private RectangleF CalcSlideLocation(int index, float stageWidth)
    {
        // first draw from this index down as we know these are correct
        // before index draw using the first slide we can find

        var layers = base.Layers.AsReadOnly();

        var clientwidth = Strip.ClientRectangle.Width;

        int resumedrawfrom = 0, ytempStart = padding;

        // Walks upward from the tile above to the nearest anchor. An anchor is a non-slide layer,
        // or a tile whose cached location is still valid for this width and its own index. Layout
        // resumes just below the anchor plus padding. For example, if index is 5 and tile 3 is
        // valid with Bottom 300, tiles 4 and 5 are recomputed starting at y = 304. With no anchor,
        // layout starts at padding from index 0.
        for (int i = index - 1; i >= 0; --i)
        {
            var l = layers[i] as SlideLayoutLayer;
            if(l == null)
            {
                ytempStart = (int)(layers[i].Bottom + padding);
                resumedrawfrom = i + 1;
                break;
            }
            if (l.location != RectangleF.Empty && l.lastWidth == stageWidth && l.lastindex == i)
            {
                ytempStart = (int)(l.location.Bottom + padding);
                resumedrawfrom = i + 1;
                break;
            }
        }

        // draw from correct or not correctly sized slides to the one necessary
        for (int i = resumedrawfrom; i <= index; ++i)
        {
            var l = (SlideLayoutLayer)layers[i];
            var isCalc = l.isCalculatingLocation;
            try
            {
                l.isCalculatingLocation = true;
                var size = l.CalcSlideSize(l.Layout, clientwidth);

                l.location = new RectangleF(
                    0,
                    ytempStart, size.Width, size.Height);

                l.lastWidth = stageWidth;
                l.lastindex = i;

                l.SaveLocation(l.location, l.Rotation);

            }
            finally
            {
                l.isCalculatingLocation = isCalc;
            }
            ytempStart = (int)(l.location.Bottom + padding);
        }

        // Returns this tile's stored location, which the last pass (i == index) writes when this
        // tile sits at index.
        return location;
    }

    internal Rectangle ImageRect
    {
        get
        {
            var loc = Rectangle.Truncate(this.Location);
            // Insets the image inside the tile, leaving room on the left for side content. For a
            // tile at (0,10,200,89) this gives (49,14,144,81), while a master, with its narrower
            // margin, gets (25,14,168,81).
            var rect = new Rectangle(
                loc.Left + 49,
                loc.Top + 4,
                loc.Width - (56),
                loc.Height - (4 + 4));

            if (this.Layout is IMasterSlide)
            {
                rect = new Rectangle(
                    loc.Left + 25,
                    loc.Top + 4,
                    loc.Width - (32),
                    loc.Height - (4 + 4));
            }

            cacheimagerect = rect;
            return rect;
        }
    }

    internal Rectangle TransitionRect
    {
        get
        {
            var loc = Rectangle.Truncate(this.Location);
            var h = 0;
            // The height stays 0 when there is no transition, so the rectangle contains no point
            // and PreserveRect moves up to sit 3 pixels below top+27.
            if (this.Layout.Transition.SlideTransition != SlideTransition.None)
                h = 9;

            var rect = new Rectangle(loc.Left + 9, loc.Top + 27, 11, h);
            return rect;
        }
    }

    internal Rectangle PreserveRect
    {
        get
        {
            var trect = TransitionRect;
            var rect = new Rectangle(trect.Left, trect.Bottom + 3, 10, 9);
            return rect;
        }
    }

    private SlideMasterStrip Strip => (SlideMasterStrip)this.StageContext;

    public override string Tooltip
    {
        get
        {
            if (this.Layout is IMasterSlide)
            {
                // Converts the screen mouse position to strip coordinates and removes the scroll
                // offset, so it can be compared with the layer-space icon rectangles.
                var mpt = Control.MousePosition;
                mpt = Strip.PointToClient(mpt);
                mpt.Y -= Strip.ScrollPosition.Y;

                if ((this.Layout as IMasterSlide).Preserve)
                {
                    var srect = PreserveRect;
                    if (srect.Contains(mpt))
                    {
                        return Properties.Resources.ThisMasterIsPreserved;
                    }
                }

                var transition = (this.Layout as IMasterSlide).Transition.SlideTransition;
                if (transition != SlideTransition.None)
                {
                    var rect = TransitionRect;
                    if (rect.Contains(mpt))
                    {
                        return TransitionItem.GetText(transition);
                    }
                }
            }

            return this.Layout.Tooltip;
        }
        set => base.Tooltip = value;
    }

    protected override void OnPaint(PaintLayerEventArgs e)
    {
        base.OnPaint(e);

        // SyncRoot is taken first, then _thumblocker. GetThumbnail takes _thumblocker again on the
        // same thread, which the monitor allows.
        lock (this.SyncRoot)
        {
            var clipRect = Rectangle.Truncate(e.Bounds);

            var g = e.Graphics;
            var rect = ImageRect;

            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            // The selection or hover fill is inset 3 pixels on each side horizontally. When the
            // tile is neither selected nor hovered it is transparent.
            var c = Rectangle.Inflate(clipRect, -3, 0);

            var color = Color.Transparent;
            if (Selected)
                color = MetroTheme.ColorTable.ControlSelectedColor;
            else if (this.IsHover)
                color = MetroTheme.ColorTable.ControlHoverColor;

            using (var brush = new SolidBrush(color))
                g.FillRectangle(brush, c);

            lock (this._thumblocker)
            {
                var img = this.GetThumbnail(Math.Max(rect.Width, rect.Height));

                if (img != null)
                {
                    // The image rectangle is shrunk to the image's proportions plus 2 pixels for
                    // the frame. Without an image, the layout's nominal thumbnail size is used
                    // instead.
                    rect = DrawingHelper.ShrinkImageToFit(rect,
                        new Rectangle(0, 0, img.Width + 2, img.Height + 2),
                        img);
                }
                else
                {
                    var sz = this.layout.ThumbnailSize;
                    rect = DrawingHelper.ShrinkRectangleToFit(rect,
                        new Rectangle(0, 0, sz.Width + 2, sz.Height + 2));
                }

                using (var pen = new Pen(ZaldarenColors.RibbonFrameColor))
                    g.DrawRectangle(pen, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                // Each frame line takes one pixel, so the rectangle shrinks twice before the image
                // or the gray placeholder fills the inside.
                rect.Inflate(-1, -1);

                g.DrawRectangle(Pens.White, rect.Left, rect.Top, rect.Width - 1, rect.Height - 1);
                rect.Inflate(-1, -1);

                if (img != null)
                {
                    //Render
                    g.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                }
                else
                {
                    using (var brush = new SolidBrush(Color.FromArgb(197, 200, 209)))
                        g.FillRectangle(brush, rect);
                }
            }

            if (this.Layout is IMasterSlide mslide)
            {
                clipRect.Offset(8, 9);

                // The number shown is the tile's 1-based position among master tiles only. For
                // example, the third master in the strip shows "3" whatever layouts lie between
                // the masters.
                var count = this.Layers
                                .FindAll(r => (r as SlideLayoutLayer).Layout is IMasterSlide)
                                .IndexOf(this) + 1;
                var s = Convert.ToString(count);
                using (var font = new DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Bold, GraphicsUnit.Point))
                using (var brush = new SolidBrush(Color.FromArgb(59, 59, 59)))
                {

                    g.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
                    g.DrawString(s, font, brush, clipRect.Left, clipRect.Top);
                }

                // The transition and preserve icons are drawn only when the painted bounds are
                // taller than 50 pixels.
                if (e.Bounds.Height > 50)
                {
                    if (mslide.Transition.SlideTransition != SlideTransition.None)
                    {
                        var rect2 = TransitionRect;
                        var img = StockResources.GetSharedImage(StockImages.WaterDrop);
                        g.DrawImage(img, rect2, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    }
                    if (mslide.Preserve)
                    {
                        var srect = PreserveRect;
                        var img = StockResources.GetSharedImage(StockImages.Preserve);
                        g.DrawImage(img, srect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel);
                    }
                }
            }
        }
    }

    const int padding = 4;


    private Image GetThumbnail(int maxSize)
    {
        lock (this._thumblocker)
        {
            // An override theme is built only for layouts whose master has the "Feedback" role,
            // and only when both color and font overrides exist. In every other case the theme is
            // null.
            var theme = ((IHasRole)this.Layout.MasterSlide).Role == "Feedback" &&
                        FormatterContext.ThemeColorsOverride != null && FormatterContext.ThemeFontsOverride != null
                ? new DrawingTheme(
                    FormatterContext.ThemeColorsOverride,
                    this.Layout.ColorScheme,
                    FormatterContext.ThemeFontsOverride,
                    FormatterContext.TextStylesOverride)
                : null;
            var newTheme = theme != null && !theme.Equals(this.layout.ThumbnailDrawingTheme);

            // A new request is issued when there is no usable thumbnail, when the size differs,
            // when the theme is new, or when a pending request was made for another size. Any
            // pending request is cancelled first, and a size of 0 issues nothing.
            if(_thumb == null || !_thumb.IsValid || _thumb.PreferredSize != maxSize || newTheme || _result != null && (int)_result.AsyncState != maxSize)
            {
                this.layout.ThumbnailDrawingTheme = theme;
                var asyncThumbnailFactory = this.layout as IThumbnailFactory;
                if (asyncThumbnailFactory != null)
                {
                    if (this._result != null)
                    {
                        asyncThumbnailFactory.Cancel(this._result);
                    }
                    if (maxSize > 0)
                    {
                        this.asyncstate = maxSize;
                        this._result = asyncThumbnailFactory.BeginGetThumbnail(GetThumbnailCallback, maxSize, this.asyncstate, thumbnailid);
                    }
                }
            }

            // The image already held is returned even while a new request is pending, so painting
            // shows the old thumbnail until the callback replaces it.
            if (_thumb != null)
            {
                return _thumb.Image;
            }
        }
        return null;
    }

    private void GetThumbnailCallback(IAsyncResult asyncResult)
    {
        var asyncThumbnailFactory = this.layout as IThumbnailFactory;
        if (asyncThumbnailFactory != null)
        {
            var thumbnail = asyncThumbnailFactory.EndGetThumbnail(asyncResult);
            // Only the result whose state matches the newest request is kept. The old thumbnail is
            // swapped out under the lock and disposed, and the image area is repainted. Results
            // from older requests are disposed at once.
            if (ThumbnailFactory.StateIsEqual(asyncResult.AsyncState, this.asyncstate))
            {
                lock (this._thumblocker)
                {
                    var toDispose = this._thumb;
                    this._thumb = thumbnail;
                    toDispose?.Dispose();
                    this.Invalidate(this.cacheimagerect);
                    this._result = null;
                }
            }
            else
            {
                thumbnail.Dispose();
            }
        }
    }

    protected override void OnAdded(EventArgs e)
    {
        // Layout events are wired only while the layer is added, and OnRemoved unhooks the same
        // pair.
        this.layout.ThumbnailChanged += this.layout_ThumbnailChanged;
        this.layout.TransitionChanged += this.layout_TransitionChanged;
        base.OnAdded(e);
    }

    protected override void OnRemoved(EventArgs e)
    {
        this.layout.ThumbnailChanged -= this.layout_ThumbnailChanged;
        this.layout.TransitionChanged -= this.layout_TransitionChanged;
        base.OnRemoved(e);
    }

    private void InvalidateThumbnail()
    {
        this.invalidateThumbNailSubject.OnNext(Unit.Default);
    }

    private void layout_ThumbnailChanged(object sender, EventArgs e)
    {
        this.InvalidateThumbnail();
    }
    private void layout_TransitionChanged(object sender, EventArgs e)
    {
        // Transition changes repaint the whole tile immediately, unlike thumbnail changes, which
        // go through the throttle.
        this.Invalidate();
    }

    public override DragEdge GetHitTest(int x, int y)
    {
        // A tile with zero height reports no hit, so it cannot be dragged or clicked.
        if (Height == 0)
            return DragEdge.None;

        return base.GetHitTest(x, y);
    }



    protected override void OnMouseUp(MouseEventArgs e)
    {

        if (e.Button == MouseButtons.Left)
        {
            // A plain left click on a tile that was already selected clears its selection group.
            // The MouseUp reason is the flag SetSelectedCore tests before refusing to deselect a
            // sole selected tile.
            if (this.WasSelected && !Layers.IsCtrlPressed && !Layers.IsShiftPressed)
            {
                this.Layers.ClearSelection(this.SelectionGroup, SelectionReason.MouseUp);
            }
        }

        base.OnMouseUp(e);
    }

    protected override void DisposeManagedResources()
    {
        // The subscription is disposed first, so no throttled callback can repaint after the
        // thumbnail is released.
        invalidateThumbNailSubscription?.Dispose();

        this._thumb?.Dispose();
        this._thumb = null;

        base.DisposeManagedResources();
    }
}
