using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// Geometry and bitmap helpers of the imaging code.
/// </summary>
public static partial class ImagingHelper {
    /// <summary>
    /// Draws the source part of the image stretched over the destination.
    /// </summary>
    public static void StretchDraw(Graphics graphics, Rectangle destination, Rectangle source, Image image) =>
        graphics.StretchDraw(destination, source, image);

    /// <summary>
    /// Draws the whole image stretched over the destination.
    /// </summary>
    public static void StretchDraw(Graphics graphics, Rectangle destination, Image image) =>
        graphics.StretchDraw(destination, new Rectangle(Point.Empty, image.Size), image);

    /// <summary>
    /// A copy of the bitmap in one colour: every pixel takes the colour, keeping its own alpha
    /// (scaled by the colour's), so a monochrome glyph can be shown in any state's colour.
    /// </summary>
    public static Bitmap TintBitmap(this Bitmap bitmap, Color color)
    {
        var result = new Bitmap(bitmap.Width, bitmap.Height, PixelFormat.Format32bppArgb);
        for (int y = 0; y < bitmap.Height; y++)
        {
            for (int x = 0; x < bitmap.Width; x++)
            {
                int alpha = bitmap.GetPixel(x, y).A * color.A / 255;
                result.SetPixel(x, y, Color.FromArgb(alpha, color.R, color.G, color.B));
            }
        }

        return result;
    }

    /// <summary>
    /// The colour with its hue and saturation kept and its HSL luminance set (0 black, 1 white).
    /// </summary>
    public static Color SetLuminance(Color color, float luminance)
    {
        float h = color.GetHue() / 360f, s = color.GetSaturation();
        float l = Math.Max(0f, Math.Min(1f, luminance));
        if (s == 0f)
        {
            int v = (int)Math.Round(l * 255f);
            return Color.FromArgb(color.A, v, v, v);
        }

        float q = l < 0.5f ? l * (1f + s) : l + s - l * s;
        float p = 2f * l - q;
        return Color.FromArgb(color.A, HueToRgb(p, q, h + 1f / 3f), HueToRgb(p, q, h), HueToRgb(p, q, h - 1f / 3f));
    }

    /// <summary>
    /// The colour lightened (amount above 0) or darkened (below 0) by that fraction of the way to
    /// white or black: 0.25 moves its HSL luminance a quarter of the way to 1, -0.25 takes a
    /// quarter of it away.
    /// </summary>
    public static Color AdjustLuminance(Color color, float amount)
    {
        float l = color.GetBrightness();
        return SetLuminance(color, amount < 0f ? l * (1f + amount) : l + (1f - l) * amount);
    }

    private static int HueToRgb(float p, float q, float t)
    {
        if (t < 0f) t += 1f;
        if (t > 1f) t -= 1f;
        float c = t < 1f / 6f ? p + (q - p) * 6f * t : t < 0.5f ? q : t < 2f / 3f ? p + (q - p) * (2f / 3f - t) * 6f : p;
        return (int)Math.Round(Math.Max(0f, Math.Min(1f, c)) * 255f);
    }

    /// <summary>
    /// A soft shadow below and to the right of the bounds: three offset bands of fading black.
    /// </summary>
    /// <summary>
    /// A soft shadow of three fading bands around the bounds (on every side when allSides, else
    /// below and to the right), painted only inside clip.
    /// </summary>
    public static void DrawDropShadow(Graphics graphics, Rectangle bounds, Rectangle clip, bool allSides)
    {
        var state = graphics.Save();
        graphics.SetClip(clip);
        for (int i = 3; i >= 1; i--)
        {
            var band = allSides ? Rectangle.Inflate(bounds, i, i) : new Rectangle(bounds.X + i, bounds.Y + i, bounds.Width, bounds.Height);
            using (var brush = new SolidBrush(Color.FromArgb(20 * (4 - i), Color.Black)))
                graphics.FillRectangle(brush, band);
        }

        graphics.Restore(state);
    }

    public static void DrawDropShadow(Graphics graphics, Rectangle bounds)
    {
        for (int i = 3; i >= 1; i--)
        {
            using (var brush = new SolidBrush(Color.FromArgb(20 * (4 - i), Color.Black)))
                graphics.FillRectangle(brush, new Rectangle(bounds.X + i, bounds.Y + i, bounds.Width, bounds.Height));
        }
    }

    /// <summary>
    /// The same rectangle with a width and height that are not negative: a rectangle dragged
    /// up or left, or flipped by a transform, starts at its smallest corner.
    /// </summary>
    public static RectangleF NormalizeRectangle(this RectangleF rect) {
        return RectangleF.FromLTRB(
            System.Math.Min(rect.Left, rect.Right),
            System.Math.Min(rect.Top, rect.Bottom),
            System.Math.Max(rect.Left, rect.Right),
            System.Math.Max(rect.Top, rect.Bottom));
    }

    public static Rectangle NormalizeRectangle(this Rectangle rect) {
        return Rectangle.FromLTRB(
            System.Math.Min(rect.Left, rect.Right),
            System.Math.Min(rect.Top, rect.Bottom),
            System.Math.Max(rect.Left, rect.Right),
            System.Math.Max(rect.Top, rect.Bottom));
    }

    public static PointF CenterPt(PointF a, PointF b) {
        return new PointF((a.X + b.X) / 2f, (a.Y + b.Y) / 2f);
    }

    public static PointF CenterPt(this RectangleF rect) {
        return new PointF(rect.Left + rect.Width / 2f, rect.Top + rect.Height / 2f);
    }

    /// <summary>
    /// The angle in degrees, 0 to 360, that a turn by angle comes to.
    /// </summary>
    public static float NormalizeAngle(this float angle) {
        angle %= 360f;
        return angle < 0 ? angle + 360f : angle;
    }

    /// <summary>
    /// The point turned about center by angle degrees, clockwise on the screen (as Matrix.RotateAt).
    /// </summary>
    public static PointF RotatePoint(this PointF point, PointF center, float angle) {
        double radians = angle * System.Math.PI / 180.0;
        double cos = System.Math.Cos(radians);
        double sin = System.Math.Sin(radians);
        double dx = point.X - center.X;
        double dy = point.Y - center.Y;
        return new PointF((float)(center.X + dx * cos - dy * sin), (float)(center.Y + dx * sin + dy * cos));
    }

    /// <summary>
    /// The point turned about center by angle degrees, rounded to whole units.
    /// </summary>
    public static Point RotatePoint(this Point point, Point center, float angle) =>
        Point.Round(RotatePoint((PointF)point, (PointF)center, angle));

    /// <summary>
    /// The corners top-left, top-right, bottom-right and bottom-left of the rectangle turned about
    /// center by angle degrees.
    /// </summary>
    public static PointF[] RotateRectangle(this RectangleF rect, PointF center, float angle) {
        return new[] {
            new PointF(rect.Left, rect.Top).RotatePoint(center, angle),
            new PointF(rect.Right, rect.Top).RotatePoint(center, angle),
            new PointF(rect.Right, rect.Bottom).RotatePoint(center, angle),
            new PointF(rect.Left, rect.Bottom).RotatePoint(center, angle)
        };
    }

    /// <summary>
    /// The bounds on the screen of the rectangle turned about its centre by angle degrees.
    /// </summary>
    public static RectangleF RotateRectangle(this RectangleF rect, float angle) {
        return rect.NormalizeRectangle().RotateRectangle(angle, rect.CenterPt());
    }

    /// <summary>
    /// The bounds on the screen of the rectangle turned about center by angle degrees.
    /// </summary>
    public static RectangleF RotateRectangle(this RectangleF rect, float angle, PointF center) {
        var corners = rect.RotateRectangle(center, angle);
        float left = System.Math.Min(System.Math.Min(corners[0].X, corners[1].X), System.Math.Min(corners[2].X, corners[3].X));
        float top = System.Math.Min(System.Math.Min(corners[0].Y, corners[1].Y), System.Math.Min(corners[2].Y, corners[3].Y));
        float right = System.Math.Max(System.Math.Max(corners[0].X, corners[1].X), System.Math.Max(corners[2].X, corners[3].X));
        float bottom = System.Math.Max(System.Math.Max(corners[0].Y, corners[1].Y), System.Math.Max(corners[2].Y, corners[3].Y));
        return RectangleF.FromLTRB(left, top, right, bottom);
    }

    /// <summary>
    /// The angle in degrees of the line from a to b (0 points right, 90 down).
    /// </summary>
    public static float CalcAngle(this PointF a, PointF b) {
        return (float)(System.Math.Atan2(b.Y - a.Y, b.X - a.X) * 180.0 / System.Math.PI);
    }

    public static float Distance(this PointF a, PointF b) {
        float dx = b.X - a.X;
        float dy = b.Y - a.Y;
        return (float)System.Math.Sqrt(dx * dx + dy * dy);
    }

    /// <summary>
    /// Where the two lines, taken as endless, cross; null when they are parallel or cross outside
    /// roi.
    /// </summary>
    public static PointF? CalculateIntersection(LineF one, LineF two, RectangleF roi) {
        double x1 = one.A.X, y1 = one.A.Y, x2 = one.B.X, y2 = one.B.Y;
        double x3 = two.A.X, y3 = two.A.Y, x4 = two.B.X, y4 = two.B.Y;
        double denominator = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);
        if (System.Math.Abs(denominator) < 1e-9)
            return null;

        double a = x1 * y2 - y1 * x2;
        double b = x3 * y4 - y3 * x4;
        var point = new PointF((float)((a * (x3 - x4) - (x1 - x2) * b) / denominator), (float)((a * (y3 - y4) - (y1 - y2) * b) / denominator));
        if (point.X < roi.Left || point.X > roi.Right || point.Y < roi.Top || point.Y > roi.Bottom)
            return null;

        return point;
    }

    /// <summary>
    /// The rectangle flipped as the flip part of type says: a horizontal flip makes it start at its
    /// right edge with a negative width, a vertical one at its bottom with a negative height (a
    /// turn by 180 degrees flips both ways).
    /// </summary>
    public static RectangleF RotateFlipRectangle(this RectangleF rect, RotateFlipType type) {
        GetFlips(type, out bool flipX, out bool flipY);
        if (flipX)
            rect = new RectangleF(rect.Right, rect.Y, -rect.Width, rect.Height);
        if (flipY)
            rect = new RectangleF(rect.X, rect.Bottom, rect.Width, -rect.Height);
        return rect;
    }

    public static Rectangle RotateFlipRectangle(this Rectangle rect, RotateFlipType type) {
        GetFlips(type, out bool flipX, out bool flipY);
        if (flipX)
            rect = new Rectangle(rect.Right, rect.Y, -rect.Width, rect.Height);
        if (flipY)
            rect = new Rectangle(rect.X, rect.Bottom, rect.Width, -rect.Height);
        return rect;
    }

    private static void GetFlips(RotateFlipType type, out bool flipX, out bool flipY) {
        // RotateNoneFlipX is Rotate180FlipY, Rotate180FlipX is RotateNoneFlipY and Rotate180FlipNone
        // is RotateNoneFlipXY.
        var flip = (RotateFlipType)((int)type & 6);
        flipX = flip == RotateFlipType.RotateNoneFlipX || flip == RotateFlipType.Rotate180FlipNone;
        flipY = flip == RotateFlipType.Rotate180FlipX || flip == RotateFlipType.Rotate180FlipNone;
    }
    /// <summary>
    /// Recovers a transparent picture from the same content painted once on white and once on
    /// black: where they differ the content let the background through, so alpha is 255 minus the
    /// difference, and the colour is the black-backed pixel un-premultiplied by that alpha.
    /// </summary>
    public static Bitmap RestoreAlpha(this Bitmap onWhite, Bitmap onBlack) {
        int width = onWhite.Width, height = onWhite.Height;
        var result = new Bitmap(width, height, PixelFormat.Format32bppArgb);
        var rect = new Rectangle(0, 0, width, height);
        var white = onWhite.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        var black = onBlack.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        var target = result.LockBits(rect, ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
        try {
            var w = new byte[width * 4];
            var b = new byte[width * 4];
            for (int y = 0; y < height; y++) {
                Marshal.Copy(white.Scan0 + y * white.Stride, w, 0, w.Length);
                Marshal.Copy(black.Scan0 + y * black.Stride, b, 0, b.Length);
                for (int x = 0; x < w.Length; x += 4) {
                    int alpha = 255 - (((w[x] - b[x]) + (w[x + 1] - b[x + 1]) + (w[x + 2] - b[x + 2])) / 3);
                    alpha = alpha < 0 ? 0 : alpha > 255 ? 255 : alpha;
                    for (int c = 0; c < 3; c++)
                        b[x + c] = alpha == 0 ? (byte)0 : (byte)Math.Min(255, b[x + c] * 255 / alpha);
                    b[x + 3] = (byte)alpha;
                }
                Marshal.Copy(b, 0, target.Scan0 + y * target.Stride, b.Length);
            }
        }
        finally {
            onWhite.UnlockBits(white);
            onBlack.UnlockBits(black);
            result.UnlockBits(target);
        }
        return result;
    }
    /// <summary>
    /// True when the image has an alpha channel and at least one pixel is not fully opaque.
    /// </summary>
    public static bool IsImageTransparent(this Image image) {
        if (!Image.IsAlphaPixelFormat(image.PixelFormat))
            return false;
        using var bitmap = new Bitmap(image);
        var rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
        var data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
        try {
            var row = new byte[bitmap.Width * 4];
            for (int y = 0; y < bitmap.Height; y++) {
                Marshal.Copy(data.Scan0 + y * data.Stride, row, 0, row.Length);
                for (int x = 3; x < row.Length; x += 4)
                    if (row[x] != 255)
                        return true;
            }
        }
        finally {
            bitmap.UnlockBits(data);
        }
        return false;
    }
    /// <summary>
    /// The encoder for the format, or the fallback format's when the format has none (a bitmap
    /// in memory, an icon).
    /// </summary>
    public static ImageCodecInfo? FindEncoder(ImageFormat format, ImageFormat fallback) {
        var encoders = ImageCodecInfo.GetImageEncoders();
        return Array.Find(encoders, e => e.FormatID == format.Guid) ?? Array.Find(encoders, e => e.FormatID == fallback.Guid);
    }
}
