/*
 * Draws one list item in the popup: first a state background cut from the catalog view's bitmap
 * strip, then the item's own preview inset inside it. Tag holds the item, and Text, Thumbnail and
 * DrawPreview read through it. Tag must therefore be a DropDownListItem for Text and DrawPreview
 * to work.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using Zaldaren.Drawing.Drawing2D;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms;

public class DropDownListItemLayer : CatalogViewLayer
{
    public DropDownListItemLayer()
    {
    }

    protected override Handles DefaultSizeHandles => Handles.BottomLeft;

    /// <summary>
    /// Stores the item in Tag and offers itself as the item's layer. DropDownListItem ignores that
    /// assignment and builds its layer on its own.
    /// </summary>
    public DropDownListItemLayer(Layers layers, ICatalogViewItem item)
    {
        Layers = layers;
        Tag = item;
        item.Layer = this;
    }

    protected Image Thumbnail => ((ICatalogViewItem)Tag).Thumbnail;

    protected string Text => ((DropDownListItem)Tag).Text;

    protected void DrawPreview(Graphics g, Rectangle rect)
    {
        ((DropDownListItem)Tag).DrawPreview(g, rect);
    }

    /// <summary>
    /// Null when the layer belongs to any other kind of catalog view; no background is drawn then.
    /// </summary>
    public Bitmap CatalogBitmap => CatalogView is DropDownCatalogView catalogViewEx ? catalogViewEx.CatalogBitmap : null;

    /// <summary>
    /// The strip holds 44-pixel-wide states. Hover or selection draws the slice at x 0, a pressed
    /// mouse draws the slice at x 44, and otherwise no background is drawn; the slice is scaled
    /// into the item bounds. The preview then gets the bounds shrunk by 4 on each side, so a 44x44
    /// item previews in 36x36.
    /// </summary>
    protected override void OnPaint(PaintLayerEventArgs e)
    {
        var bitmap = CatalogBitmap;
        var rectangle = Rectangle.Truncate(e.Bounds);
        var num = -1;
        if (IsHover || base.Selected)
        {
            num = 0;
        }

        if (IsMouseDown)
        {
            num = 44;
        }

        if (num >= 0 && bitmap != null)
        {
            ((PaintLayeredEventArgs)e).Graphics.DrawImage(bitmap, rectangle, num, 0, 44, bitmap.Height, GraphicsUnit.Pixel);
        }

        rectangle.Inflate(-4, -4);
        DrawPreview(((PaintLayeredEventArgs)e).Graphics, rectangle);
    }

    protected void DrawText(Graphics graphics, StringAlignment stringalignment, int w)
    {
        using (var format = new StringFormat())
        {
            format.Alignment = stringalignment;
            format.LineAlignment = StringAlignment.Center;
            format.Trimming = StringTrimming.EllipsisCharacter;
            var rectangle = Rectangle.Round(Location);
            using (var font = new Zaldaren.Drawing.DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Regular, GraphicsUnit.Pixel, (byte)1))
            {
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                graphics.DrawString(Text, font, Brushes.Black, rectangle, format);
            }
        }
    }

    protected void DrawText(Graphics graphics, StringAlignment stringalignment)
    {
        DrawText(graphics, stringalignment, 0);
    }
}
