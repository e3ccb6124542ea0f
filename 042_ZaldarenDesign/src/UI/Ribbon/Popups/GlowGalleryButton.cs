/*
 * A gallery button that previews one glow type. It draws a small rounded rectangle surrounded by
 * that glow into a cached bitmap, coloured from the current project theme. Selecting the button
 * reports its glow type to the owning shape-effects popup, and live-preview appearance requests
 * are passed to that popup. The bitmap is rebuilt only when the glow colour changes and is
 * released on Dispose. The tooltip is created on first use from the glow type's description.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Model;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class GlowGalleryButton : RibbonGalleryButton, ILivePreviewAppearanceProvider
{
    /// <summary>
    /// The cached preview bitmap, drawn for the colour held in _glowcolor.
    /// </summary>
    private Bitmap _glowimage = null;
    private Color _glowcolor = Color.Empty;
    private readonly IShapeEffectsRibbonPopup popup;
    private readonly GlowType type = GlowType.None;

    private void InitializeComponent()
    {
        this.ShowText = false;
    }

    protected override bool SupportsLivePreview => true;

    protected override Size MeasureContent()
    {
        return new Size(48, 48);
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        // With a padding of 4 on every side, Padding.Horizontal is 8, so the measured size is
        // 48x48, matching the content size.
        return new Size(56 - this.Padding.Horizontal, 56 - this.Padding.Vertical);
    }

    private Bitmap GetGlowImage(Color glowColor)
    {
        // The bitmap is rebuilt only when none exists yet or the requested colour differs from the
        // cached one; otherwise the same bitmap is returned.
        if (_glowimage == null || _glowcolor != glowColor)
        {
            if (_glowimage != null)
            {
                _glowimage.Dispose();
                _glowimage = null;
            }

            _glowcolor = glowColor;
            Rectangle contentbounds = this.ContentBounds;
            Rectangle bounds = new Rectangle(contentbounds.Left, contentbounds.Top, 26, 25);
            // A 26x25 shape is centred in the content area using integer division; for 48x48
            // content, the offset is (11, 11).
            bounds.Offset((contentbounds.Width - bounds.Width) / 2, (contentbounds.Height - bounds.Height) / 2);
            _glowimage = new Bitmap(contentbounds.Width, contentbounds.Height, System.Drawing.Imaging.PixelFormat.Format32bppPArgb);
            using (Graphics g = Graphics.FromImage(_glowimage))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.FillRectangle(Brushes.White, new Rectangle(0, 0, _glowimage.Width, _glowimage.Height));
                using (GraphicsPath path = new GraphicsPath())
                {
                    float dw = 8;
                    float dh = 8;
                    // Coordinates are made relative to the bitmap, whose origin is the content
                    // area's top-left corner.
                    float left = bounds.Left - contentbounds.Left;
                    // With 8x8 corner arcs, the right arc starts at left + 26 - 9 = left + 17, so
                    // the arc ends inside the 26-pixel width.
                    float right = left + (bounds.Width - (dw + 1));
                    float top = bounds.Top - contentbounds.Top;
                    float bottom = top + (bounds.Height - (dh + 1));
                    // Four 90-degree arcs, starting at the top-right corner and going clockwise,
                    // form a rounded rectangle once the figure is closed.
                    path.AddArc(right, top, dw, dh, 270F, 90F);
                    path.AddArc(right, bottom, dw, dh, 360F, 90F);
                    path.AddArc(left, bottom, dw, dh, 90F, 90F);
                    path.AddArc(left, top, dw, dh, 180F, 90F);
                    path.CloseAllFigures();
                    // The glow is painted before the fill, so the filled shape covers its inside
                    // and only the glow outside the shape stays visible.
                    if (this.Type != GlowType.None)
                    {
                        GlowAttribute attr = GlowAttribute.GetGlow(this.Type);
                        AppearancePainter.GlowPath(g, path, _glowcolor, attr.Spread);
                    }

                    using (LinearBrush brush = new LinearBrush(path.GetBounds(), Color.FromArgb(254, 254, 255), Color.FromArgb(213, 228, 252), LinearGradientMode.ForwardDiagonal))
                    {
                        g.FillPath(brush.Brush, path);
                    }

                    using (Pen pen = new Pen(Color.FromArgb(107, 142, 198)))
                    {
                        g.DrawPath(pen, path);
                    }
                }
            }
        }

        return _glowimage;
    }

    protected override void Dispose(bool disposing)
    {
        // The base is disposed first; the cached bitmap is released only on explicit disposal.
        base.Dispose(disposing);

        if (disposing)
        {
            if (_glowimage != null)
            {
                _glowimage.Dispose();
                _glowimage = null;
            }
        }
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        IThemeColors themecolors = ProjectProvider.CurrentThemeColors;
        ThemeColorScheme colorscheme = ProjectProvider.CurrentThemeColorScheme;
        GlowAttribute attr = GlowAttribute.GetGlow(this.Type);
        // The glow colour comes from the theme colour type of this glow, resolved against the
        // current scheme, so a theme change produces a different colour and triggers a rebuild.
        Color color = themecolors.GetColor(attr.ThemeColorType, colorscheme);
        Image glowimage = this.GetGlowImage(color);
        // The whole bitmap is copied into the content bounds.
        context.Graphics.DrawImage(glowimage, this.ContentBounds, new Rectangle(0, 0, glowimage.Width, glowimage.Height), GraphicsUnit.Pixel);
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        // The popup is told which glow type was chosen before the base selection handling runs.
        this.popup.NotifyGlowSelected(this.type);
        return base.OnSelected(e);
    }

    public GlowType Type => this.type;

    public IShapeEffectsRibbonPopup Popup => this.popup;

    public override SuperToolTip ToolTip
    {
        get
        {
            // The tooltip is built on the first read and stored in the base, so later reads reuse
            // it; a tooltip set explicitly is returned as it is.
            SuperToolTip tt = base.ToolTip;
            if (tt == null)
            {
                tt = new SuperToolTip(GlowTypeInfo.GetDescription(this.type));
                base.ToolTip = tt;
            }
            return tt;
        }
        set => base.ToolTip = value;
    }

    public GlowGalleryButton(IShapeEffectsRibbonPopup popup, GlowType type)
    {
        this.InitializeComponent();
        this.popup = popup;
        this.type = type;
    }

    /// <summary>
    /// The live-preview appearance comes from the popup for the given shape, without reference to
    /// this button's glow type.
    /// </summary>
    public IAppearance GetAppearance(IShape shape)
    {
        return this.popup.GetAppearance(shape);
    }
}
