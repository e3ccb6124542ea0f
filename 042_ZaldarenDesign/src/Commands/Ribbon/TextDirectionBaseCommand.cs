/*
 * Base for the text-direction ribbon commands. The constructor cuts one cell from a three-cell
 * shared image strip into a 52 by 52 icon. Executing writes the command's direction to the
 * formatter inside an undo group, and updating checks the command when the formatter already uses
 * that direction. The alignment commands read this same formatter direction to pick their captions
 * and icons.
 */
using System.Drawing;
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Enums;
using Zaldaren.Resources;

namespace Zaldaren.Design.Commands.Ribbon;

public abstract class TextDirectionBaseCommand : RibbonFontBaseCommand
{
    internal TextDirection TextDirection { get; }

    protected TextDirectionBaseCommand(int sharedImageIndex, TextDirection textDirection)
    {
        var bitmap = (Bitmap)StockResources.GetSharedImage(StockImages.TextDirection);
        // The strip is split into three equal cells; a 96 pixel strip gives 32 pixel cells, and
        // index 2 starts at x = 64.
        var size = bitmap.Width / 3;
        var sourceRectangle = new Rectangle(size * sharedImageIndex, 0, size, bitmap.Height);
        using (var sourceBitmap = bitmap.Clone(sourceRectangle, bitmap.PixelFormat))
        {
            var destinationBitmap = new Bitmap(52, 52, sourceBitmap.PixelFormat);
            using (var g = Graphics.FromImage(destinationBitmap))
                g.DrawImage(sourceBitmap, 4, 8, sourceBitmap.Width, sourceBitmap.Height);
            Image = destinationBitmap;
        }

        TextDirection = textDirection;
    }

    protected override void OnExecute(params object[] values)
    {
        using var group = UndoManager.BeginUndoGrouping(Properties.Resources.TextDirection);
        UI.Ribbon.FormatterContext.TextDirection = TextDirection;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Checked = UI.Ribbon.FormatterContext.TextDirection == TextDirection;
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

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
