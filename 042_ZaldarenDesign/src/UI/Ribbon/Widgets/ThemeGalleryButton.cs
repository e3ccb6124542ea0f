/*
 * Gallery button that shows one theme or master slide as a framed thumbnail and reports clicks to
 * its IThemeGallery as ApplyToMatching selections. Its tooltip names the theme, or uses the
 * default-theme label, and for master slides adds how many slides use it.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

public sealed class ThemeGalleryButton : RibbonGalleryButton
{
    /// <summary>
    /// These match MeasureContent's 64 by 48, and ThemeGallery sizes its viewport from them.
    /// </summary>
    public const int Width = 64;
    public const int Height = 48;

    private readonly bool defaulttheme;
    private IThemeThumbnail? theme;
    private IThemeGallery? gallery;

    public IThemeThumbnail? Theme => theme;

    protected override Size MeasureContent() {
        return new Size(64, 48);
    }

    public bool Custom { get; }

    /// <summary>
    /// When a theme is held, this returns that theme's thumbnail. Assigning a value does nothing.
    /// </summary>
    public override Image? Image {
        get {
            if (theme != null) {
                return theme.Thumbnail60x44;
            }
            return base.Image;
        }
        set {
            // no-op
        }
    }

    /// <summary>
    /// Two 1-pixel frames are drawn: an outer one, black or gray when Checked, and an inner white
    /// one. Each shrinks the rectangle by one pixel per side, so a 64 by 48 area becomes 62 by 46
    /// and then 60 by 44, the thumbnail size, before the image is fitted.
    /// </summary>
    protected override void DrawContent(RenderingContext context, DrawState state) {
        Image? image = Image;

        if (image != null) {
            Graphics g = context.Graphics;
            Rectangle r = ContentBounds;
            var pen = Pens.Black;
            if (state == DrawState.Checked) {
                pen = Pens.Gray;
            }
            g.DrawRectangle(pen, r.Left, r.Top, r.Width - 1, r.Height - 1);
            r.Inflate(-1, -1);
            g.DrawRectangle(Pens.White, r.Left, r.Top, r.Width - 1, r.Height - 1);
            r.Inflate(-1, -1);

            r = DrawingHelper.ShrinkRectangleToFit(r, new Rectangle(0, 0, image.Width, image.Height));
            context.Renderer.DrawImage(context, r, image, state);
        } else {
            base.DrawContent(context, state);
        }
    }

    protected override bool OnSelected(ActivateEventArgs e) {
        gallery!.NotifyThemeSelected(theme!, ThemeSelectionReason.ApplyToMatching);
        return base.OnSelected(e);
    }

    public IThemeGallery? Gallery => gallery;

    /// <summary>
    /// The tooltip is created on first read with the theme text, then cached. For master slides,
    /// the feature line is recomputed on every read from the layout use count: 0 gives the
    /// no-slides text, 1 the single-slide text, and 3 the plural text with 3.
    /// </summary>
    public override SuperToolTip ToolTip {
        get {
            string themetext = defaulttheme ? Zaldaren.Design.Properties.Resources.DefaultTheme : theme!.Tooltip;
            SuperToolTip? t = base.ToolTip;
            if (t == null) {
                t = new SuperToolTip(themetext);
                base.ToolTip = t;
            }
            if (theme is IMasterSlide ms) {
                int counts = ms.Project.GetLayoutUseCount(ms, UseCountReason.Hint);
                t.FeatureName = counts switch {
                    0 => string.Format(Zaldaren.Design.Properties.Resources.ThemeXUsedByNoSlides, themetext),
                    1 => string.Format(Zaldaren.Design.Properties.Resources.ThemeXUsedByOneSlide, themetext),
                    _ => string.Format(Zaldaren.Design.Properties.Resources.ThemeXUsedXSlides, themetext, counts),
                };
            }
            return t;
        }
        set {
            base.ToolTip = value;
        }
    }

    public ThemeGalleryButton(IThemeGallery gallery, IThemeThumbnail theme, bool custom)
        :this(gallery, theme, custom, false) {
    }

    public ThemeGalleryButton(IThemeGallery gallery, IThemeThumbnail theme, bool custom, bool defaultTheme) {
        this.gallery = gallery!;
        this.theme = theme;
        Custom = custom;
        ShowText = false;
        defaulttheme = defaultTheme;
    }

    /// <summary>
    /// Releases the theme and gallery references on explicit disposal.
    /// </summary>
    protected override void Dispose(bool disposing) {
        base.Dispose(disposing);
        if (disposing) {
            theme = null;
            gallery = null;
        }
    }
}
