/*
 * Ribbon command with the caption and 52 by 52 icon for middle-centered alignment. The icon is cut
 * from cell 4 of the six-cell shared alignment strip and drawn at offset (4, 8), and disposing the
 * command disposes it.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public sealed class TextAlignMiddleCenteredCommand : RibbonFontBaseCommand
{
    internal TextAlignMiddleCenteredCommand()
    {
        var bitmap = (Bitmap)StockResources.GetSharedImage(StockImages.TextAlign);
        var size = bitmap.Width / 6;
        // Cell 4 starts four cell widths in; a 192 pixel strip gives x = 128.
        var sourceRectangle = new Rectangle(size * 4, 0, size, bitmap.Height);
        using (var sourceBitmap = bitmap.Clone(sourceRectangle, bitmap.PixelFormat))
        {
            var destinationBitmap = new Bitmap(52, 52, sourceBitmap.PixelFormat);
            using (var g = Graphics.FromImage(destinationBitmap))
                g.DrawImage(sourceBitmap, 4, 8, sourceBitmap.Width, sourceBitmap.Height);
            Image = destinationBitmap;
        }
    }

    public override string Text => Properties.Resources.TextAlignMiddleCenteredCommandText;

    protected override void OnExecute(params object[] values)
    {

    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        // The icon is released only on managed disposal, and the property is cleared first.
        if (disposing)
        {
            var image = Image;
            if (image != null)
            {
                Image = null;
                image.Dispose();
            }
        }
    }
}
