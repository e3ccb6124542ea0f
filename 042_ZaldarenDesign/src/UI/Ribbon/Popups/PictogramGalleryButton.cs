/*
 * Renders one pictogram as an icon-only gallery tile, with the pictogram's description as its
 * tooltip. The tile measures 28 square minus padding and highlights itself directly when inside a
 * RibbonGallery. It draws the pictogram through Pictograms.DrawPictogram into a centered 24-pixel
 * square in a fixed dark gray.
 */
using System.Drawing;
using Zaldaren.Attributes;
using Zaldaren.Enums;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Menuing;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Ribbon.ToolTips;
using Zaldaren.Windows.Forms.Ribbon;
namespace Zaldaren.Design.UI.Ribbon.Popups;

public sealed class PictogramGalleryButton : RibbonGalleryButton
{
    private void InitializeComponent()
    {
        ShowText = false;
    }

    protected override Size MeasureCore(RenderingContext context)
    {
        return new(28 - Padding.Horizontal, 28 - Padding.Vertical);
    }

    protected override Size MeasureContent()
    {
        return new(24, 24);
    }

    protected override void DrawBackground(RenderingContext context)
    {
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

        // Converting to RectangleF keeps fractions when centering: a 29-pixel-wide tile gets an
        // offset of (29 - 24) / 2 = 2.5.
        var bounds = (RectangleF)Bounds;
        bounds.Offset((bounds.Width - 24) / 2, (bounds.Height - 24) / 2);
        bounds.Width = 24;
        bounds.Height = 24;

        // A pictogram uses the image, and falls back to the base drawing when there is none (this
        // version's groups have no facial pictograms, which were drawn without the image).
        if (image is not null)
            Pictograms.DrawPictogram(context.Graphics, bounds, Pictogram, Color.FromArgb(75, 75, 75), image);
        else
            base.DrawContent(context, state);
    }

    /// <summary>
    /// Set only by the constructor; the owning popup reads it when the tile is activated to decide
    /// which pictogram to apply.
    /// </summary>
    public Pictogram Pictogram { get; private set; }

    public PictogramGalleryButton(Pictogram pictoGram, Image image)
    {
        Pictogram = pictoGram;
        Image = image;
        ToolTip = new(PictogramInfo.GetDescription(pictoGram));
        InitializeComponent();
    }
}
