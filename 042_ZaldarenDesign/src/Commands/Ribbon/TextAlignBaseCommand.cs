/*
 * Base for the vertical-alignment ribbon commands. The constructor cuts one cell from a six-cell
 * shared image strip and renders it into three 52 by 52 icons: one upright and one turned a
 * quarter turn each way. Executing writes the command's alignment to the formatter inside an undo
 * group, and updating checks the command when the formatter already has that alignment. The
 * caption and icon follow the formatter's current text direction.
 */
using Zaldaren.Design.Properties;
using Zaldaren.Design.UI;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Enums;
using Zaldaren.Resources;
using System.Drawing;

namespace Zaldaren.Design.Commands.Ribbon;

public abstract class TextAlignBaseCommand : RibbonFontBaseCommand
{
    private VerticalAlign VerticalAlign { get; set; }

    protected Image Rotated90Image { get; set; }

    protected Image Rotated270Image { get; set; }

    /// <summary>
    /// Three captions indexed by text direction: 0 for horizontal or any other direction, 1 for
    /// Rotated90, 2 for Rotated270.
    /// </summary>
    private string[] TextItems { get; set; }
    
    protected TextAlignBaseCommand(int sharedImageIndex, VerticalAlign verticalAlign, string[] textItems)
    {
        var bitmap = (Bitmap)StockResources.GetSharedImage(StockImages.TextAlign);
        // The strip is treated as six equal cells; for example, a 192 pixel wide strip gives 32
        // pixel cells, and index 2 starts at x = 64.
        var size = bitmap.Width / 6;
        var sourceRectangle = new Rectangle(size * sharedImageIndex, 0, size, bitmap.Height);
        using (var sourceBitmap = bitmap.Clone(sourceRectangle, bitmap.PixelFormat))
        {
            var destinationBitmap = new Bitmap(52, 52, sourceBitmap.PixelFormat);
            {
                using (var g = Graphics.FromImage(destinationBitmap))
                    g.DrawImage(sourceBitmap, 4, 8, sourceBitmap.Width, sourceBitmap.Height);
            }
            Image = destinationBitmap;

            var rotatedBitmap90 = new Bitmap(52, 52, sourceBitmap.PixelFormat);
            {
                using (var g = Graphics.FromImage(rotatedBitmap90))
                {
                    var rectangle = ImagingHelper.RotateRectangle(new RectangleF(4, 8, sourceBitmap.Width, sourceBitmap.Height), 90);
                    // The three points are where the source's upper-left, upper-right and
                    // lower-left corners land, which maps the cell onto the rotated rectangle
                    // turned a quarter turn clockwise; Point.Ceiling rounds each corner up to
                    // whole pixels.
                    g.DrawImage(sourceBitmap, new[] { Point.Ceiling(new PointF(rectangle.Right, rectangle.Top)), Point.Ceiling(new PointF(rectangle.Right, rectangle.Bottom)), Point.Ceiling(new PointF(rectangle.Left, rectangle.Top)) });
                }
            }
            Rotated90Image = rotatedBitmap90;

            var rotatedBitmap270 = new Bitmap(52, 52, sourceBitmap.PixelFormat);
            {
                using (var g = Graphics.FromImage(rotatedBitmap270))
                {
                    var rectangle = ImagingHelper.RotateRectangle(new RectangleF(4, 8, sourceBitmap.Width, sourceBitmap.Height), 270);
                    // Here upper-left goes to (Left, Bottom), upper-right to (Left, Top) and
                    // lower-left to (Right, Bottom), which gives the counter-clockwise turn.
                    g.DrawImage(sourceBitmap, new[] { Point.Ceiling(new PointF(rectangle.Left, rectangle.Bottom)), Point.Ceiling(new PointF(rectangle.Left, rectangle.Top)), Point.Ceiling(new PointF(rectangle.Right, rectangle.Bottom)) });
                }
            }
            Rotated270Image = rotatedBitmap270;
        }

        TextItems = textItems;
        VerticalAlign = verticalAlign;
    }

    protected override void OnExecute(params object[] values)
    {
        using var group = UndoManager.BeginUndoGrouping(Properties.Resources.TextAlignBaseCommandTransactionName);
        UI.Ribbon.FormatterContext.VerticalAlign = VerticalAlign;
    }

    protected override void OnUpdate()
    {
        base.OnUpdate();
        Checked = UI.Ribbon.FormatterContext.VerticalAlign == VerticalAlign;
    }

    public override string MenuTitle => GetText(null);

    /// <summary>
    /// Only the formatter's current direction chooses the caption, so TextItems must hold at least
    /// three entries.
    /// </summary>
    public override string GetText(object context)
    {
        return UI.Ribbon.FormatterContext.TextDirection switch
        {
            TextDirection.Rotated90 => TextItems[1],
            TextDirection.Rotated270 => TextItems[2],
            _ => TextItems[0]
        };
    }

    public override Image GetImage(object context)
    {
        return UI.Ribbon.FormatterContext.TextDirection switch
        {
            TextDirection.Rotated90 => Rotated90Image,
            TextDirection.Rotated270 => Rotated270Image,
            _ => Image
        };
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            // Each property is cleared before its image is disposed, so a later read sees null
            // rather than a disposed image.
            var image = Image;
            if (image != null)
            {
                Image = null;
                image.Dispose();
            }
            var rotated90Image = Rotated90Image;
            if (rotated90Image != null)
            {
                Rotated90Image = null;
                rotated90Image.Dispose();
            }
            var rotated270Image = Rotated270Image;
            if (rotated270Image != null)
            {
                Rotated270Image = null;
                rotated270Image.Dispose();
            }
        }
    }
}
