using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

/// <summary>
/// Saves shapes as one picture: each shape drawn (through its layer's metafile) where it stands,
/// on a canvas as large as the shapes together, transparent for PNG and white otherwise.
/// </summary>
internal sealed class SaveShapesAsImageHelper
{
    public void SaveImage(IReadOnlyList<IShape> shapes, string fileName, ImageFormat format)
    {
        var drawn = (shapes ?? Array.Empty<IShape>()).Where(shape => shape?.Layer != null).ToList();
        if (drawn.Count == 0)
        {
            return;
        }

        var bounds = drawn.Select(shape => shape.Layer.DrawLocation.NormalizeRectangle()).Aggregate(RectangleF.Union);
        using var bitmap = new Bitmap(Math.Max(1, (int)Math.Ceiling(bounds.Width)), Math.Max(1, (int)Math.Ceiling(bounds.Height)),
            PixelFormat.Format32bppArgb);
        using (var graphics = Graphics.FromImage(bitmap))
        {
            graphics.Clear(format.Equals(ImageFormat.Png) ? Color.Transparent : Color.White);
            foreach (var shape in drawn)
            {
                var args = new MetafileEventArgs(shape.Slide, string.Empty, shape.DrawingTheme);
                shape.ApplyOriginOffset(args);
                using var metafile = shape.Layer.GetEnhMetafile(args);
                var location = shape.Layer.DrawLocation.NormalizeRectangle();
                location.Offset(-bounds.X, -bounds.Y);
                graphics.DrawImage(metafile.Metafile, location);
            }
        }

        bitmap.Save(fileName, format);
    }
}
