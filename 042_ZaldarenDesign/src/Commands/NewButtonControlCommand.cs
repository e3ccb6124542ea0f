/*
 * Abstract base for button-control shape commands. Each command's icon is built once at
 * construction: the region that ImageRectangle selects is cut from a shared button sprite sheet
 * into a new bitmap. When ShouldDrawText is true, the Tooltip text is drawn over it in bold white.
 * Subclasses supply ImageRectangle and may override the text flag and vertical offset. The command
 * is enabled only while a slide is being edited.
 */
using Zaldaren.Drawing;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System.Drawing;
using System.Drawing.Text;


namespace Zaldaren.Design.Commands;

public abstract class NewButtonControlCommand : NewDrawingShapeCommand
{

    internal NewButtonControlCommand()
    {
        // GetImage runs inside this constructor, so overrides of ImageRectangle, ShouldDrawText
        // and TextTopOffset are read before any derived constructor body has run.
        Image = GetImage();
    }
    private Image GetImage()
    {

        Image sprite = StockResources.GetSharedImage(StockImages.AndButtonSprite);
        Rectangle rect = ImageRectangle;
        // The bitmap matches the sprite region in size and pixel format. Drawing into it therefore
        // copies the region at a 1:1 scale: a 120 by 40 region yields a 120 by 40 icon.
        Bitmap bmp = new(rect.Width, rect.Height, sprite.PixelFormat);

        

        using (Graphics g = Graphics.FromImage(bmp))
        {
            // The source rectangle rect is mapped onto the whole bitmap in pixel units, which
            // crops the chosen sprite cell.
            g.DrawImage(sprite, new Rectangle(0, 0, bmp.Width, bmp.Height), rect, System.Drawing.GraphicsUnit.Pixel);
            DrawTextOnImage(g);
        }

        return bmp;
    }

    protected void DrawTextOnImage(Graphics graphics)
    {
        // Nothing is drawn unless a subclass overrides ShouldDrawText to return true.
        if (ShouldDrawText)
        {
            graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
            FontStyle fontStyle = FontStyle.Bold;
            float emSize = 18;

            using (DeviceIndependentFont font = new(MetroTheme.Fontname, emSize, fontStyle, GraphicsUnit.Pixel))
            {
                // The text uses an 18-pixel bold font and starts 75 pixels from the left edge; its
                // vertical position comes from TextTopOffset, which defaults to 0.
                graphics.DrawString(Tooltip, font, Brushes.White, 75, TextTopOffset);
            }
        }
    }

    protected abstract Rectangle ImageRectangle { get; }

    protected virtual int TextTopOffset => 0;

    protected virtual bool ShouldDrawText => false;

    protected override void OnUpdate()
    {
        Enabled = EditingSlide;
        Visible = true;
    }
}
