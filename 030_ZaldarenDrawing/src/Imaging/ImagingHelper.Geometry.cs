using System.Drawing;

namespace Zaldaren.Drawing.Imaging;

public static partial class ImagingHelper {
    /// <summary>
    /// A scale factor made usable: each side that is not a finite number above zero (a size divided
    /// by an old size of zero) becomes 1, so that side keeps its size.
    /// </summary>
    public static SizeF Clamp(SizeF factor) {
        static float Usable(float value) => float.IsNaN(value) || float.IsInfinity(value) || value <= 0 ? 1f : value;
        return new SizeF(Usable(factor.Width), Usable(factor.Height));
    }

    /// <summary>
    /// Where the line through points[0] and points[1] crosses the line through points[2] and
    /// points[3], both taken as endless. False, with intersection untouched, when they run parallel.
    /// </summary>
    public static bool LineIntersect(PointF[] points, ref PointF intersection) {
        double x1 = points[0].X, y1 = points[0].Y, x2 = points[1].X, y2 = points[1].Y;
        double x3 = points[2].X, y3 = points[2].Y, x4 = points[3].X, y4 = points[3].Y;
        double denominator = (x1 - x2) * (y3 - y4) - (y1 - y2) * (x3 - x4);
        if (System.Math.Abs(denominator) < 1e-9)
            return false;

        double a = x1 * y2 - y1 * x2;
        double b = x3 * y4 - y3 * x4;
        intersection = new PointF((float)((a * (x3 - x4) - (x1 - x2) * b) / denominator), (float)((a * (y3 - y4) - (y1 - y2) * b) / denominator));
        return true;
    }

    /// <summary>
    /// The point where a ray from the centre of rect at angle degrees (0 points right, 90 down, as
    /// CalcAngle) meets the ellipse that fills rect.
    /// </summary>
    public static PointF PointFromEllipse(RectangleF rect, float angle) {
        var center = rect.CenterPt();
        double a = rect.Width / 2.0, b = rect.Height / 2.0;
        double radians = angle * System.Math.PI / 180.0;
        double cos = System.Math.Cos(radians), sin = System.Math.Sin(radians);
        double denominator = System.Math.Sqrt(b * cos * b * cos + a * sin * a * sin);
        if (denominator == 0)
            return center;

        double radius = a * b / denominator;
        return new PointF((float)(center.X + radius * cos), (float)(center.Y + radius * sin));
    }

    /// <summary>
    /// The angle in degrees (as CalcAngle) that angle comes to when its drawing is flipped as the
    /// flip part of type says: a horizontal flip mirrors it about the vertical, a vertical one about
    /// the horizontal.
    /// </summary>
    public static float RotateFlipAngle(this float angle, RotateFlipType type) {
        GetFlips(type, out bool flipX, out bool flipY);
        if (flipX)
            angle = 180f - angle;
        if (flipY)
            angle = -angle;
        return angle.NormalizeAngle();
    }

    /// <summary>
    /// The side and half of rect that point lies towards, seen from the centre of rect: the
    /// rectangle's diagonals split it into the four sides, the lines through its centre into halves.
    /// </summary>
    public static Quadrant GetQuadrant(this RectangleF rect, PointF point) {
        rect = rect.NormalizeRectangle();
        var center = rect.CenterPt();
        float dx = point.X - center.X, dy = point.Y - center.Y;
        // Scaled by the half sides so that the diagonals of any rectangle become |dx| == |dy|.
        float sx = rect.Width == 0 ? dx : dx / (rect.Width / 2f);
        float sy = rect.Height == 0 ? dy : dy / (rect.Height / 2f);
        if (System.Math.Abs(sy) >= System.Math.Abs(sx)) {
            if (sy < 0)
                return dx < 0 ? Quadrant.NNW : Quadrant.NNE;
            return dx < 0 ? Quadrant.SSW : Quadrant.SSE;
        }
        if (sx < 0)
            return dy < 0 ? Quadrant.WNW : Quadrant.WSW;
        return dy < 0 ? Quadrant.ENE : Quadrant.ESE;
    }

    /// <summary>
    /// The bounds of the image in pixels (a metafile's may not start at 0, 0); empty without an image.
    /// </summary>
    public static RectangleF GetImageBounds(this Image image) {
        if (image == null)
            return RectangleF.Empty;

        var unit = GraphicsUnit.Pixel;
        return image.GetBounds(ref unit);
    }

    /// <summary>
    /// Where the line through (x1, y1) and (x2, y2) crosses the circle of the given centre and
    /// radius: two points, one where it touches, none where it passes by (or the two points are one).
    /// </summary>
    public static PointF[] LineIntersectCircle(PointF center, float radius, float x1, float y1, float x2, float y2)
    {
        float dx = x2 - x1, dy = y2 - y1;
        float a = dx * dx + dy * dy;
        float b = 2 * (dx * (x1 - center.X) + dy * (y1 - center.Y));
        float c = (x1 - center.X) * (x1 - center.X) + (y1 - center.Y) * (y1 - center.Y) - radius * radius;
        float det = b * b - 4 * a * c;
        if (a <= 0 || det < 0)
            return new PointF[0];
        if (det == 0)
        {
            float t = -b / (2 * a);
            return new[] { new PointF(x1 + t * dx, y1 + t * dy) };
        }
        float root = (float)System.Math.Sqrt(det);
        float t1 = (-b + root) / (2 * a), t2 = (-b - root) / (2 * a);
        return new[] { new PointF(x1 + t1 * dx, y1 + t1 * dy), new PointF(x1 + t2 * dx, y1 + t2 * dy) };
    }
}
