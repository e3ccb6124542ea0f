using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;

namespace Zaldaren.Design.UI.Ribbon.Widgets;

/// <summary>
/// One picture style of the picture style gallery: the outline that the style's renderer gives a
/// picture, named after the style. Choosing it tells the gallery, which raises
/// PictureStyleSelected with the style.
/// </summary>
public sealed class PictureStyleGalleryButton : RibbonGalleryButton
{
    private readonly PictureStyleGallery gallery;

    public PictureStyleGalleryButton(PictureStyleGallery gallery, IPictureStyle pictureStyle)
        : base(pictureStyle.Name)
    {
        this.gallery = gallery;
        PictureStyle = pictureStyle;
    }

    public IPictureStyle PictureStyle { get; }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        Rectangle bounds = ContentBounds;
        bounds.Inflate(-6, -6);
        if (PictureStyle.Renderer == null || bounds.Width <= 0 || bounds.Height <= 0)
        {
            base.DrawContent(context, state);
            return;
        }

        using var path = new GraphicsPath();
        PictureStyle.Renderer.AddToPath(path, bounds);
        Graphics graphics = context.Graphics;
        SmoothingMode smoothing = graphics.SmoothingMode;
        graphics.SmoothingMode = SmoothingMode.AntiAlias;
        using (var fill = new LinearGradientBrush(bounds, Color.FromArgb(190, 205, 225), Color.FromArgb(120, 140, 170), LinearGradientMode.Vertical))
        {
            graphics.FillPath(fill, path);
        }
        using (var pen = new Pen(Color.FromArgb(75, 75, 75)))
        {
            graphics.DrawPath(pen, path);
        }
        graphics.SmoothingMode = smoothing;
    }

    protected override bool OnSelected(ActivateEventArgs e)
    {
        gallery.NotifyPictureStyleSelected(PictureStyle);
        return base.OnSelected(e);
    }
}
