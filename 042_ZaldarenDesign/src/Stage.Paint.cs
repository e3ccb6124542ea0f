using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design.UI.Ribbon.Popups.Context;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Design;

/// <summary>
/// The stage as the slide view shows it: the slide it edits (its layers and size), where the slide
/// sits in the scrolled area (centred, with padding round it, shapes off the slide taking room too),
/// the slide's background drawn once into a cached bitmap, the grid and guides over the shapes,
/// the rubber band that selects the shapes it encloses, and the stage's context menu. The members
/// that the program's stage overrides (for its zoom and pan view) are the virtual ones. Written
/// from those overrides and the slide view.
/// </summary>
public partial class Stage
{
    private IShapeContainer slide;
    private StageContextPopup contextPopup;
    private PointF displayOffset;
    private Size displaySize;
    private Point? bandStart;

    /// <summary>
    /// The slide's background at the size last drawn, drawn again after ClearBackgroundCache or a
    /// change of the drawn size (unless LockBackground holds it).
    /// </summary>
    protected Bitmap drawbitmap;

    /// <summary>The slide view that shows the stage; set when the view makes its stage.</summary>
    public SlideView SlideView { get; internal set; }

    /// <summary>
    /// The slide (or layer, layout or state) shown and edited on the stage: its shapes' layers are
    /// the stage's layers, its size the stage's size.
    /// </summary>
    public virtual IShapeContainer Slide
    {
        get => slide;
        set
        {
            if (ReferenceEquals(slide, value))
            {
                return;
            }

            if (slide?.Project != null)
            {
                slide.Project.ProjectSizeChanged -= Project_ProjectSizeChanged;
            }

            slide = value;
            ClearBackgroundCache();
            if (value != null)
            {
                if (value.Project != null)
                {
                    value.Project.ProjectSizeChanged += Project_ProjectSizeChanged;
                }

                StageSize = value.Size;
                Layers = value.Shapes.Layers;
            }
            else
            {
                Layers = null;
            }
        }
    }

    private void Project_ProjectSizeChanged(object sender, EventArgs e) => OnProjectSizeChanged(e);

    /// <summary>The project's slide size changed: the stage takes the slide's new size.</summary>
    protected virtual void OnProjectSizeChanged(EventArgs e)
    {
        if (Slide == null)
        {
            return;
        }

        StageSize = Slide.Size;
        ClearBackgroundCache();
        CalcAutoScroll();
        Invalidate();
    }

    /// <summary>
    /// Room kept clear round the padded slide, in client pixels: Width for left and right together,
    /// Height for top and bottom.
    /// </summary>
    public Size Margins { get; set; }

    /// <summary>While set, the cached background is drawn as it is, even at another size.</summary>
    public bool LockBackground { get; set; }

    /// <summary>The rubber band being dragged on the stage, in client coordinates; empty when none is.</summary>
    public RectangleF SelectionRectangle { get; private set; }

    /// <summary>The scale the layers' own drawing asks its image context for.</summary>
    public virtual float ImageContextScale => ScaleX;

    /// <summary>The scale from slide units to client pixels that the stage paints with.</summary>
    public virtual float PaintScaleX => ScaleX;

    public virtual float PaintScaleY => ScaleY;

    /// <summary>The scale of the slide's rectangle in the scrolled area (StageRectangle, the scroll size).</summary>
    protected virtual float StageRectangleScaleX => ScaleX;

    protected virtual float StageRectangleScaleY => ScaleY;

    /// <summary>The area under which the slide's shadow is drawn, in slide units.</summary>
    protected virtual RectangleF ShadowRectangle => new RectangleF(PointF.Empty, GetStageSizeForDisplayRect());

    /// <summary>The size of the slide that the scrolled area is laid out for.</summary>
    protected virtual Size GetStageSizeForDisplayRect() => Slide?.Size ?? Size.Round(StageSize);

    /// <summary>
    /// The scrolled area in client pixels: the slide at the given scale with the padding and margins
    /// round it and, with <paramref name="includeLayers"/>, the shapes that lie off the slide.
    /// <paramref name="offsetX"/> and <paramref name="offsetY"/> take where the slide's corner lies
    /// in that area.
    /// </summary>
    protected virtual Rectangle GetDisplayRect(ref float offsetX, ref float offsetY, float scaleX, float scaleY, bool includeLayers)
    {
        var size = GetStageSizeForDisplayRect();
        var content = new RectangleF(PointF.Empty, size);
        if (includeLayers && Layers != null)
        {
            foreach (var layer in Layers.ToArray())
            {
                if (layer.Visible)
                {
                    content = RectangleF.Union(content, layer.Location.NormalizeRectangle());
                }
            }
        }

        float padX = StagePadding * scaleX + Margins.Width / 2f;
        float padY = StagePadding * scaleY + Margins.Height / 2f;
        offsetX = padX - content.Left * scaleX;
        offsetY = padY - content.Top * scaleY;
        return new Rectangle(0, 0, (int)Math.Ceiling(content.Width * scaleX + 2 * padX), (int)Math.Ceiling(content.Height * scaleY + 2 * padY));
    }

    /// <summary>True while the stage works out its size and scroll area anew.</summary>
    public bool Resizing => updatingsize;

    /// <summary>
    /// Sets the scroll size to the display rectangle; the slide is centred while the client area
    /// is larger.
    /// </summary>
    public override void CalcAutoScroll(bool centerSelection = false, Point? scrollPos = null)
    {
        if (updatingsize)
        {
            return;
        }

        updatingsize = true;
        try
        {
            float offsetX = 0, offsetY = 0;
            var display = GetDisplayRect(ref offsetX, ref offsetY, StageRectangleScaleX, StageRectangleScaleY, true);
            displayOffset = new PointF(offsetX, offsetY);
            displaySize = display.Size;
            SetAutoScrollMinSize(display.Width, display.Height);
            if (scrollPos.HasValue)
            {
                AutoScrollPosition = scrollPos.Value;
            }
            else if (centerSelection && SelectedLayers.Count > 0)
            {
                ScrollLayerIntoView(SelectedLayers[0]);
            }
        }
        finally
        {
            updatingsize = false;
        }
    }

    /// <summary>The slide's area in client coordinates.</summary>
    public RectangleF StageRectangle
    {
        get
        {
            var size = GetStageSizeForDisplayRect();
            float x = AutoScrollPosition.X + displayOffset.X + Math.Max(0, (ClientSize.Width - displaySize.Width) / 2f);
            float y = AutoScrollPosition.Y + displayOffset.Y + Math.Max(0, (ClientSize.Height - displaySize.Height) / 2f);
            return new RectangleF(x, y, size.Width * StageRectangleScaleX, size.Height * StageRectangleScaleY);
        }
    }

    /// <summary>Slide units to client pixels: the slide's corner at StageRectangle's, at the paint scale.</summary>
    public override Matrix GetMatrix()
    {
        var stageRectangle = StageRectangle;
        var matrix = new Matrix();
        matrix.Translate(stageRectangle.X, stageRectangle.Y);
        matrix.Scale(PaintScaleX, PaintScaleY);
        return matrix;
    }

    /// <summary>The part of the slide's plane shown in the client area, in slide units.</summary>
    public override RectangleF ViewPort
    {
        get
        {
            var corners = new[] { PointF.Empty, new PointF(ClientSize.Width, ClientSize.Height) };
            using (var matrix = GetMatrix())
            {
                matrix.Invert();
                matrix.TransformPoints(corners);
            }

            return RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y);
        }
    }

    /// <summary>Drops the cached background, so that the next paint draws the slide's background afresh.</summary>
    public void ClearBackgroundCache()
    {
        drawbitmap?.Dispose();
        drawbitmap = null;
    }

    /// <summary>Repaints the slide's area of the stage.</summary>
    public void InvalidateStage() => Invalidate(Rectangle.Ceiling(StageRectangle));

    /// <summary>
    /// Draws the slide's background into <paramref name="stageRect"/> (slide units) from the cached
    /// bitmap, drawing the bitmap first when there is none or it is of another size.
    /// </summary>
    protected virtual void DrawBackground(Graphics g, RectangleF stageRect, BitmapPrimitive ippBitmap = null)
    {
        var background = Slide as ISlideBase ?? ActiveSlideBase;
        if (background == null)
        {
            return;
        }

        var pixels = new Size(Math.Max(1, (int)Math.Ceiling(stageRect.Width * PaintScaleX)), Math.Max(1, (int)Math.Ceiling(stageRect.Height * PaintScaleY)));
        if (drawbitmap == null || (!LockBackground && drawbitmap.Size != pixels))
        {
            ClearBackgroundCache();
            drawbitmap = new Bitmap(pixels.Width, pixels.Height);
            using (var bitmapGraphics = Graphics.FromImage(drawbitmap))
            {
                background.DrawBackground(bitmapGraphics, new RectangleF(PointF.Empty, pixels), this, background.DrawingTheme, ippBitmap);
            }
        }

        g.DrawImage(drawbitmap, stageRect);
    }

    /// <summary>Paints the slide's shadow and background under the shapes.</summary>
    protected override void OnPaintStage(PaintLayeredEventArgs e)
    {
        if (!ShowStage || (Slide == null && StageSize.IsEmpty))
        {
            return;
        }

        var g = e.Graphics;
        var shadow = ShadowRectangle;
        shadow.Offset(4f / PaintScaleX, 4f / PaintScaleY);
        using (var shadowBrush = new SolidBrush(Color.FromArgb(60, Color.Black)))
        {
            g.FillRectangle(shadowBrush, shadow);
        }

        var stageRect = new RectangleF(PointF.Empty, GetStageSizeForDisplayRect());
        if (Slide == null)
        {
            g.FillRectangle(Brushes.White, stageRect);
            return;
        }

        DrawBackground(g, stageRect);
    }

    /// <summary>Paints over the shapes: the grid, then the guides and what derived stages add.</summary>
    protected override void OnPaintCustom(PaintLayeredEventArgs e)
    {
        base.OnPaintCustom(e);
        if (ShowGrid && GridSpacing > 0)
        {
            OnPaintGrid(e);
        }

        OnPaintEvents(e);
        PaintScrollBar(e);
    }

    /// <summary>Paints the grid over the slide, a line every GridSpacing slide units.</summary>
    protected virtual void OnPaintGrid(PaintLayeredEventArgs e)
    {
        var size = GetStageSizeForDisplayRect();
        using (var pen = new Pen(Color.FromArgb(80, Color.Gray), 1f / PaintScaleX))
        {
            for (long x = GridSpacing; x < size.Width; x += GridSpacing)
            {
                e.Graphics.DrawLine(pen, x, 0, x, size.Height);
            }

            for (long y = GridSpacing; y < size.Height; y += GridSpacing)
            {
                e.Graphics.DrawLine(pen, 0, y, size.Width, y);
            }
        }
    }

    /// <summary>Paints the guides over the shapes (while they are shown), in slide units.</summary>
    protected virtual void OnPaintEvents(PaintLayeredEventArgs e)
    {
        if (!ShowGuides)
        {
            return;
        }

        var size = GetStageSizeForDisplayRect();
        using (var pen = new Pen(Color.FromArgb(160, Color.SteelBlue), 1f / PaintScaleX) { DashStyle = DashStyle.Dash })
        {
            foreach (var guide in VerticalGuides)
            {
                e.Graphics.DrawLine(pen, guide.Position, 0, guide.Position, size.Height);
            }

            foreach (var guide in HorizontalGuides)
            {
                e.Graphics.DrawLine(pen, 0, guide.Position, size.Width, guide.Position);
            }
        }
    }

    /// <summary>
    /// Paints a scroll bar of the stage's own and returns its area in client coordinates; the
    /// stage scrolls with the window's scroll bars and paints none (empty).
    /// </summary>
    protected virtual RectangleF PaintScrollBar(PaintLayeredEventArgs e) => RectangleF.Empty;

    /// <summary>Paints the rubber band being dragged, in slide units.</summary>
    protected override void OnPaintRubberBand(PaintLayeredEventArgs e)
    {
        if (SelectionRectangle.Size.IsEmpty)
        {
            return;
        }

        var corners = new[] { SelectionRectangle.Location, new PointF(SelectionRectangle.Right, SelectionRectangle.Bottom) };
        using (var matrix = GetMatrix())
        {
            matrix.Invert();
            matrix.TransformPoints(corners);
        }

        var band = RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y).NormalizeRectangle();
        using (var brush = new SolidBrush(Color.FromArgb(60, 56, 109, 199)))
        using (var pen = new Pen(Color.FromArgb(160, 56, 109, 199), 2f / PaintScaleX))
        {
            e.Graphics.FillRectangle(brush, band);
            e.Graphics.DrawRectangle(pen, band.X, band.Y, band.Width, band.Height);
        }
    }

    /// <summary>
    /// Starts a rubber band where a left press on the stage hit no shape.
    /// </summary>
    private void BeginBand(MouseEventArgs e)
    {
        if (e.Button == MouseButtons.Left && Layers?.FocusedLayer == null && CanShowBand(e))
        {
            bandStart = e.Location;
            SelectionRectangle = new RectangleF(e.Location, SizeF.Empty);
        }
    }

    /// <summary>Stretches the rubber band to the pointer; false when no band is dragged.</summary>
    private bool MoveBand(MouseEventArgs e)
    {
        if (bandStart is not { } start)
        {
            return false;
        }

        SelectionRectangle = RectangleF.FromLTRB(start.X, start.Y, e.X, e.Y);
        Invalidate();
        return true;
    }

    /// <summary>Ends the rubber band: the shapes it encloses are selected.</summary>
    private void EndBand(MouseEventArgs e)
    {
        if (bandStart == null)
        {
            return;
        }

        var band = SelectionRectangle.NormalizeRectangle();
        bandStart = null;
        SelectionRectangle = RectangleF.Empty;
        Invalidate();
        if (band.Width < 2 && band.Height < 2)
        {
            return;
        }

        var corners = new[] { band.Location, new PointF(band.Right, band.Bottom) };
        using (var matrix = GetMatrix())
        {
            matrix.Invert();
            matrix.TransformPoints(corners);
        }

        PerformMouseUpSelection(RectangleF.FromLTRB(corners[0].X, corners[0].Y, corners[1].X, corners[1].Y), e);
    }

    /// <summary>
    /// Selects the visible layers that lie wholly inside <paramref name="selectionBounds"/> (slide
    /// units); with Ctrl or Shift held they join the selection, else they replace it.
    /// </summary>
    protected virtual void PerformMouseUpSelection(RectangleF selectionBounds, MouseEventArgs mouseArgs)
    {
        if (Layers == null)
        {
            return;
        }

        if ((ModifierKeys & (Keys.Control | Keys.Shift)) == 0)
        {
            Layers.ClearSelection(SelectionReason.MouseUp);
        }

        Layers.Select(layer => layer.Visible && layer.CanSelect && selectionBounds.Contains(layer.Location.NormalizeRectangle()),
            SelectionReason.MouseUp | SelectionReason.MultiSelect, exclusive: false);
    }

    /// <summary>The stage's context menu (over the slide), made on first use.</summary>
    public StageContextPopup ContextPopup => contextPopup ??= CreateStageContextPopupInstance();

    /// <summary>Makes the stage's context menu; the program's stage supplies its own.</summary>
    protected virtual StageContextPopup CreateStageContextPopupInstance() => new StageContextPopup();
}
