/*
 * Renders a paste command as an icon-only gallery tile. The text is hidden and the tile measures
 * 30 square minus padding. The highlight is drawn directly when the button sits in a
 * RibbonGallery, and any image is drawn centered at its own size.
 */
using System.Drawing;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PasteGalleryButton : RibbonGalleryButton
{
    private void InitializeComponent()
    {
        ShowText = false;
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return new(30 - Padding.Horizontal, 30 - Padding.Vertical);
    }

    protected override Size MeasureContent()
    {
        return new(24, 24);
    }

    protected override void DrawBackground(RenderingContext context)
    {
        // Outside a RibbonGallery, the base background drawing is used instead.
        if (ParentItem is Zaldaren.Ribbon.Items.Containers.RibbonGallery)
        {
            GetHighlightInformation(out double outerOpacity, out double innerOpacity);
            DrawHighlight(context, Bounds, outerOpacity, innerOpacity);
        }
        else
        {
            base.DrawBackground(context);
        }
    }

    protected override void DrawContent(RenderingContext context, DrawState state)
    {
        var image = Image;
        if (image is not null)
        {
            var bounds = Bounds;
            // Integer division centers the image: a 30-wide tile with a 24-wide image gives an
            // offset of 3. An image larger than the tile gets a negative offset and hangs over the
            // edges.
            bounds.Offset((bounds.Width - image.Width) / 2, (bounds.Height - image.Height) / 2);
            bounds.Width = image.Width;
            bounds.Height = image.Height;
            context.Renderer.DrawImage(context, bounds, image, state);
        }
        else
        {
            base.DrawContent(context, state);
        }
    }

    public PasteGalleryButton(Zaldaren.Windows.Forms.ICommand command)
        : base(command)
    {
        InitializeComponent();
    }
}
