using Zaldaren;
using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.AI.Chat.Workflows.QwenImageEdit;

using System;
using System.Linq;

/// <summary>
/// The canvas an image is edited on by Qwen-Image-Edit, and where the picture sits on it. Canvas sides are multiples
/// of 32; <see cref="Fit"/> prefers the model's own sizes (1024×1024, 1184×864, 864×1184, 1248×832, 832×1248,
/// 1344×768 and 768×1344), and no side produced from a picture or an aspect ratio goes past 2048 pixels.
/// </summary>
sealed record QwenImageFrame(Size Size, Rectangle Picture)
{
    static readonly IReadOnlyList<Size> ModelSizes =
    [
        new(1024, 1024),
        new(1184, 864),
        new(864, 1184),
        new(1248, 832),
        new(832, 1248),
        new(1344, 768),
        new(768, 1344),
    ];

    const int MaxEdge = 2048;
    const int SizeMultiple = 32;

    /// <summary>
    /// The canvas for a picture. When the picture fits inside the model size closest to its aspect ratio, that size is
    /// the canvas and the picture is scaled up to fill it as far as its aspect ratio allows, centred.<br/>
    /// Otherwise the picture is scaled down only when its longer side is above 2048 pixels, and centred on a canvas
    /// rounded up to multiples of 32.
    /// </summary>
    public static QwenImageFrame Fit(Size pictureSize)
    {
        if (pictureSize.Width < 1 || pictureSize.Height < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(pictureSize));
        }

        var shape = Shape(pictureSize);
        // Comparing the log of width/height makes a ratio and its inverse equally far from square.
        // For example, 800×600 (log 0.288) picks 1184×864 (log 0.315) over 1024×1024 (log 0).
        var shell = ModelSizes.MinBy(size => Math.Abs(Shape(size) - shape))!;

        // Both sides must fit, because this branch only scales up, never down.
        if (pictureSize.Width <= shell.Width && pictureSize.Height <= shell.Height)
        {
            // The picture fits the closest model size: scale it to fill that size as far as its shape allows.
            var ratio = Math.Min((double)shell.Width / pictureSize.Width, (double)shell.Height / pictureSize.Height);
            // The clamps keep rounding from pushing a side past the canvas or to zero. For
            // example, 800×600 scales by min(1.48, 1.44) = 1.44 to 1152×864, then sits at (16, 0)
            // on 1184×864.
            var picture = new Size(
                Math.Clamp((int)Math.Round(pictureSize.Width * ratio), 1, shell.Width),
                Math.Clamp((int)Math.Round(pictureSize.Height * ratio), 1, shell.Height));
            return Around(picture, shell);
        }

        // Larger than the closest model size: keep the picture's size unless its longer side exceeds the maximum edge,
        // and pad the canvas up to multiples of 32.
        var scale = Math.Min(1d, (double)MaxEdge / Math.Max(pictureSize.Width, pictureSize.Height));
        var shrunk = new Size(
            Math.Max(1, (int)Math.Round(pictureSize.Width * scale)),
            Math.Max(1, (int)Math.Round(pictureSize.Height * scale)));
        // The canvas is padded up to multiples of 32, so it can exceed the picture by up to 31
        // pixels per side.
        var outer = new Size(RoundUp(shrunk.Width), RoundUp(shrunk.Height));
        return Around(shrunk, outer);
    }

    /// <summary>
    /// The smallest size of the given aspect ratio ("width:height") that still holds the whole picture.
    /// </summary>
    public static Size ExtendToAspectRatio(Size pictureSize, string aspectRatio)
    {
        var (width, height) = ParseAspectRatio(aspectRatio);
        return new Size(
            Math.Max(pictureSize.Width, (int)Math.Round(pictureSize.Height * (double)width / height)),
            Math.Max(pictureSize.Height, (int)Math.Round(pictureSize.Width * (double)height / width)));
    }

    /// <summary>
    /// A size of the given aspect ratio ("width:height"): a whole number of steps of 32 pixels per unit of the reduced
    /// ratio, with about the area of the canvas <see cref="Fit"/> gives the shape, and no side above 2048 pixels.
    /// When even a single step is longer than that, the fitted canvas is returned instead.
    /// </summary>
    public static Size FitToAspectRatio(Size shapeSize, string aspectRatio)
    {
        var (width, height) = ParseAspectRatio(aspectRatio);
        // Reducing the ratio first lets "32:18" give the same step as "16:9".
        var gcd = (int)MathEx.GreatestCommonDivisor(width, height);
        var path = new Size(width / gcd * SizeMultiple, height / gcd * SizeMultiple);
        var shape = Fit(shapeSize).Size;

        // How many steps fit along the maximum edge; none means the ratio can't be met within it.
        var extraPixels = MaxEdge / Math.Max(path.Width, path.Height);
        if (extraPixels < 1)
        {
            return shape;
        }

        // The step count is the square root of the area ratio, so the result's area tracks the
        // fitted canvas. For example, with 16:9 each step is 512×288. A 1920×1080 shape fits to
        // 1920×1088, which gives √14.2 ≈ 3.76, so 4 steps and 2048×1152.
        var times = (int)Math.Round(Math.Sqrt((double)shape.Width * shape.Height / (path.Width * path.Height)));
        // The count is at least 1 step and at most as many as fit within 2048 pixels.
        times = Math.Clamp(times, 1, extraPixels);
        return new Size(path.Width * times, path.Height * times);
    }

    /// <summary>
    /// The shift along one axis that splits a result's margins (<paramref name="resultStart"/> plus
    /// <paramref name="resultEnd"/>) in the same proportion as the picture's own margins; zero when the picture has no
    /// margins on that axis.
    /// </summary>
    public static int AlignShift(int pictureStart, int pictureEnd, int resultStart, int resultEnd)
    {
        var margin = pictureStart + pictureEnd;
        // For example, picture margins of 10 and 30 with result margins of 20 and 20 give 40·10/40
        // − 20 = −10, so the start margin ends up 10.
        return margin == 0 ? 0 :
            (int)Math.Round((double)(resultStart + resultEnd) * pictureStart / margin) - resultStart;
    }

    /// <summary>
    /// Where the picture is in a result of a given size: the picture's rectangle scaled to that size, kept inside it
    /// and at least one pixel wide and high.
    /// </summary>
    public Rectangle PictureIn(Size resultSize)
    {
        if (resultSize == Size)
        {
            return Picture;
        }

        var xRatio = (double)resultSize.Width / Size.Width;
        var yRatio = (double)resultSize.Height / Size.Height;

        // Each edge is clamped so the rectangle stays inside the result and never becomes empty,
        // even when scaling to a much smaller size rounds two edges together.
        var left = Math.Clamp((int)Math.Round(Picture.Left * xRatio), 0, resultSize.Width - 1);
        var top = Math.Clamp((int)Math.Round(Picture.Top * yRatio), 0, resultSize.Height - 1);
        var right = Math.Clamp((int)Math.Round(Picture.Right * xRatio), left + 1, resultSize.Width);
        var bottom = Math.Clamp((int)Math.Round(Picture.Bottom * yRatio), top + 1, resultSize.Height);
        return Rectangle.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// When the leftover is odd, integer halving puts the extra pixel on the right or bottom.
    /// </summary>
    static QwenImageFrame Around(Size picture, Size size) =>
        new(size, new Rectangle((size.Width - picture.Width) / 2, (size.Height - picture.Height) / 2,
            picture.Width, picture.Height));

    static (int width, int height) ParseAspectRatio(string aspectRatio)
    {
        var sides = aspectRatio?.Split(':');
        // NumberStyles.None rejects signs, spaces and separators, so only plain digits are
        // accepted. Zero is rejected separately so nothing can divide by it.
        if (sides == null
            || sides.Length != 2
            || !int.TryParse(sides[0], System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out var width)
            || !int.TryParse(sides[1], System.Globalization.NumberStyles.None,
                System.Globalization.CultureInfo.InvariantCulture, out var height)
            || width < 1
            || height < 1)
        {
            throw new ArgumentException("The aspect ratio isn't two whole numbers with a colon between them.", nameof(aspectRatio))
            {
                Data = { ["AspectRatio"] = aspectRatio },
            };
        }

        return (width, height);
    }

    /// <summary>
    /// For example, 683 becomes 704 and 704 stays 704.
    /// </summary>
    static int RoundUp(int length) => (length + SizeMultiple - 1) / SizeMultiple * SizeMultiple;

    static double Shape(Size size) => Math.Log((double)size.Width / size.Height);
}
