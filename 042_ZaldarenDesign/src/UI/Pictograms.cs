using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Linq;
using Zaldaren.Attributes;
using Zaldaren.Drawing;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Fonts = Zaldaren.Drawing.Text.Fonts;

namespace Zaldaren.Design.UI;

/// <summary>
/// Loads the pictogram icons (metafiles in the registered image resources, named by
/// PictogramInfo.GetImageName) and draws them in one color. The Numbers group has no image: its
/// pictograms are drawn as their number in bold text. Each image handed out is the caller's to
/// dispose. The icon files are not in this repository, so GetPictogram gives null until an image
/// library that holds them is registered with StockResources.
/// </summary>
public static class Pictograms
{
    private const float NumberFontSizePoints = 12f;

    private static readonly Dictionary<Pictogram, Image?> Loaded = new();

    /// <summary>
    /// Every pictogram that belongs to a group, in gallery order (group, then sort order), with its
    /// image (null where none is available).
    /// </summary>
    public static List<KeyValuePair<Pictogram, Image?>> GetAllPictograms()
    {
        return Enum.GetValues(typeof(Pictogram)).Cast<Pictogram>().Distinct()
            .Select(pictogram => (pictogram, attribute: PictogramAttribute.GetPictogram(pictogram)))
            .Where(item => item.attribute != null)
            .OrderBy(item => item.attribute.Group)
            .ThenBy(item => item.attribute.GetSortOrder(item.pictogram))
            .Select(item => new KeyValuePair<Pictogram, Image?>(item.pictogram,
                item.attribute.Group == PictogramGroup.Numbers ? null : GetPictogram(item.pictogram)))
            .ToList();
    }

    /// <summary>
    /// A new image of the pictogram, or null for Default, None, the Numbers group and icons whose
    /// file is missing. The image read first is kept, and each call hands out a copy; forceReload
    /// reads the file again.
    /// </summary>
    public static Image? GetPictogram(Pictogram pictogram, bool forceReload = false)
    {
        if (pictogram is Pictogram.Default or Pictogram.None
            || PictogramAttribute.GetPictogram(pictogram)?.Group == PictogramGroup.Numbers)
        {
            return null;
        }

        lock (Loaded)
        {
            if (forceReload || !Loaded.TryGetValue(pictogram, out var image))
            {
                if (Loaded.TryGetValue(pictogram, out var old))
                {
                    old?.Dispose();
                }
                image = StockResources.GetImage(PictogramInfo.GetImageName(pictogram));
                Loaded[pictogram] = image;
            }

            return (Image?)image?.Clone();
        }
    }

    /// <summary>
    /// Draws the pictogram at 100 percent (see the overload with a scale).
    /// </summary>
    public static void DrawPictogram(Graphics graphics, RectangleF bounds, Pictogram pictogram, Color color)
    {
        DrawPictogram(graphics, bounds, pictogram, color, 100f);
    }

    /// <summary>
    /// Numbers are drawn as bold text of 12 points at a scale of 100 (percent), centered in the
    /// bounds; any other pictogram loads its image and draws it as the overload with an image does.
    /// </summary>
    public static void DrawPictogram(Graphics graphics, RectangleF bounds, Pictogram pictogram, Color color, float scale)
    {
        if (PictogramAttribute.GetPictogram(pictogram)?.Group == PictogramGroup.Numbers)
        {
            using var font = new Font(Fonts.DefaultFont, NumberFontSizePoints * scale / 100, FontStyle.Bold);
            using var brush = new SolidBrush(color);
            using var format = new StringFormat(StringFormat.GenericTypographic)
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center,
                FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.NoClip
            };
            graphics.DrawString(PictogramInfo.GetImageName(pictogram), font, brush, bounds, format);
            return;
        }

        using var image = GetPictogram(pictogram);
        DrawPictogram(graphics, bounds, pictogram, color, image);
    }

    /// <summary>
    /// Draws the image shrunk to fit the bounds and centered, every pixel in the one color (its own
    /// alpha times the color's), moved by the pictogram's offsets and turned by its rotation about
    /// the center. Nothing is drawn without an image.
    /// </summary>
    public static void DrawPictogram(Graphics graphics, RectangleF bounds, Pictogram pictogram, Color color, Image? image)
    {
        if (image is null)
        {
            return;
        }

        var unit = GraphicsUnit.Pixel;
        var imageBounds = image.GetBounds(ref unit);
        var destination = bounds.ShrinkImageToFit(imageBounds, image);

        var attribute = PictogramAttribute.GetPictogram(pictogram);
        if (attribute != null)
        {
            destination.Offset(attribute.XOffset, attribute.YOffset);
        }

        var matrix = new ColorMatrix(new[]
        {
            new float[] { 0, 0, 0, 0, 0 },
            new float[] { 0, 0, 0, 0, 0 },
            new float[] { 0, 0, 0, 0, 0 },
            new float[] { 0, 0, 0, color.A / 255f, 0 },
            new float[] { color.R / 255f, color.G / 255f, color.B / 255f, 0, 1 }
        });
        using var attributes = new ImageAttributes();
        attributes.SetColorMatrix(matrix);

        var state = graphics.Save();
        try
        {
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;
            if (attribute is { Rotation: not 0 })
            {
                using var rotation = new Matrix();
                rotation.RotateAt(attribute.Rotation, new PointF(destination.Left + (destination.Width / 2), destination.Top + (destination.Height / 2)));
                graphics.MultiplyTransform(rotation);
            }

            graphics.DrawImage(image,
                new[] { destination.Location, new PointF(destination.Right, destination.Top), new PointF(destination.Left, destination.Bottom) },
                imageBounds, GraphicsUnit.Pixel, attributes);
        }
        finally
        {
            graphics.Restore(state);
        }
    }
}
