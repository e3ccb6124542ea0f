/*
 * Draws a rectangle from the shape's RoundedCorners setting, or through the base path when the
 * shape has none, and offers no drag handles. AddToPath normalizes the bounds and delegates to
 * AddRoundedRectanglePath. That method either uses one uniform radius or builds the outline
 * clockwise from four corner arcs. The corner helpers share GetDiameter to clamp each radius and
 * AddArc to handle tiny corners, and they accept an extra height offset and a radius cap.
 */
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
internal class RoundedCornersShapeRenderer :
  DrawingShapeRenderer
{
  public const string LocalName = "roundedCorners";

  protected override XName XName
  {
    get
    {
      return LocalName;
    }
  }

  public RoundedCornersShapeRenderer(IShape shape)
    : base(shape)
  {
  }

  public RoundedCornersShapeRenderer(RoundedCornersShapeRenderer other, CopyOptions copyOptions)
    : base(other, copyOptions)
  {
  }

  protected RoundedCornersShapeRenderer(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }

  public RoundedCornersShapeRenderer(XElement xelement, IXContext context)
    : base(xelement, context)
  {
  }

  /// <summary>
  /// Handles are disabled: HandleContains never reports a hit and GetHandlePoints returns none, so
  /// there is nothing to move here.
  /// </summary>
  protected override void SetHandlePos(RectangleF r, PointF p)
  {
  }

  protected override bool HandleContains(int x, int y)
  {
    return false;
  }

  public override PointF[] GetHandlePoints(RectangleF r)
  {
    return [];
  }

  public override void OnPaintAppearance(PaintLayerEventArgs e)
  {
    GraphicsPath path = new GraphicsPath();
    // Bounds are normalized before AddToPath, so fill, outline and path use a positive-size
    // rectangle; TransformPath still gets the raw bounds.
    RectangleF r = e.Bounds.NormalizeRectangle();
    AddToPath(path, r);
    FillAndOutlinePath(e, path, r);
    TransformPath(path, e.Bounds);
    SetPath(path);
  }

  public override void AddToPath(GraphicsPath path, RectangleF bounds)
  {
    RoundedCorners roundedCorners = Shape.RoundedCorners;
    if (roundedCorners is null)
    {
      base.AddToPath(path, bounds);
      return;
    }

    RectangleF r = bounds.NormalizeRectangle();

    AddRoundedRectanglePath(path, r, roundedCorners);
    return;
  }

  internal static void AddRoundedRectanglePath(GraphicsPath path, RectangleF normalizedRectangle, RoundedCorners roundedCorners)
  {
    // RadiusAll decides the branch, but RadiusAllPixels sizes the path. An empty result path is
    // not added.
    if (roundedCorners.RadiusAll > 0)
    {
      using GraphicsPath roundedPath = normalizedRectangle.CreateRoundedRectanglePath(roundedCorners.RadiusAllPixels);
      if (roundedPath.PointCount > 0)
      {
        path.AddPath(roundedPath, connect: true);
      }
      return;
    }

    // Arcs go clockwise from top-right so consecutive arcs join into one figure, which
    // CloseAllFigures then closes.
    AddTopRightArc(path, normalizedRectangle, roundedCorners);
    AddBottomRightArc(path, normalizedRectangle, roundedCorners);
    AddBottomLeftArc(path, normalizedRectangle, roundedCorners);
    AddTopLeftArc(path, normalizedRectangle, roundedCorners);
    path.CloseAllFigures();
  }

  internal static void AddTopRightArc(GraphicsPath path, RectangleF normalizedRectangle, RoundedCorners roundedCorners, float? maxRadius = null)
  {
    float diameter = GetDiameter(normalizedRectangle, roundedCorners.RadiusTopRightPixels, maxRadius);
    AddArc(path, GetArcX(normalizedRectangle, diameter), normalizedRectangle.Top, diameter, 270f, 90f);
  }

  /// <summary>
  /// extraHeight moves only the bottom arcs down, lengthening the sides without changing the corner
  /// size.
  /// </summary>
  internal static void AddBottomRightArc(GraphicsPath path, RectangleF normalizedRectangle, RoundedCorners roundedCorners, float extraHeight = 0f, float? maxRadius = null)
  {
    float diameter = GetDiameter(normalizedRectangle, roundedCorners.RadiusBottomRightPixels, maxRadius);
    AddArc(path, GetArcX(normalizedRectangle, diameter), GetArcY(normalizedRectangle, diameter) + extraHeight, diameter, 360f, 90f);
  }

  internal static void AddBottomLeftArc(GraphicsPath path, RectangleF normalizedRectangle, RoundedCorners roundedCorners, float extraHeight = 0f, float? maxRadius = null)
  {
    float diameter = GetDiameter(normalizedRectangle, roundedCorners.RadiusBottomLeftPixels, maxRadius);
    AddArc(path, normalizedRectangle.Left, GetArcY(normalizedRectangle, diameter) + extraHeight, diameter, 90f, 90f);
  }

  internal static void AddTopLeftArc(GraphicsPath path, RectangleF normalizedRectangle, RoundedCorners roundedCorners, float? maxRadius = null)
  {
    float diameter = GetDiameter(normalizedRectangle, roundedCorners.RadiusTopLeftPixels, maxRadius);
    AddArc(path, normalizedRectangle.Left, normalizedRectangle.Top, diameter, 180f, 90f);
  }

  /// <summary>
  /// Left edge of the arc's bounding box for a right-side corner, chosen so the box's right edge
  /// lies on the rectangle's right edge.
  /// </summary>
  private static float GetArcX(RectangleF normalizedRectangle, float diameter)
  {
    return normalizedRectangle.Left + (normalizedRectangle.Width - diameter);
  }

  private static float GetArcY(RectangleF normalizedRectangle, float diameter)
  {
    return normalizedRectangle.Top + (normalizedRectangle.Height - diameter);
  }

  /// <summary>
  /// Caps the radius by maxRadius, floors it at 0, doubles it and limits the diameter to the
  /// shorter side. For an 80x40 rectangle, a radius of 30 gives 60, capped to 40; with maxRadius 10
  /// it gives 20; a negative radius gives 0.
  /// </summary>
  private static float GetDiameter(RectangleF normalizedRectangle, float radiusValue, float? maxRadius)
  {
    float radiusLimited = Math.Min(radiusValue, maxRadius ?? float.MaxValue);
    float radius = Math.Max(radiusLimited, 0f);
    float diameter = radius * 2f;
    float minDimension = Math.Min(normalizedRectangle.Width, normalizedRectangle.Height);
    return Math.Min(diameter, minDimension);
  }

  private static void AddArc(GraphicsPath path, float x, float y, float diameter, float startAngle, float sweepAngle)
  {
    // A corner smaller than a pixel becomes a zero-length line at the arc box's origin, which
    // keeps a point in the outline; at diameter 0 that point is exactly the rectangle's corner.
    if (diameter < 1f)
    {
      path.AddLine(x, y, x, y);
      return;
    }

    path.AddArc(x, y, diameter, diameter, startAngle, sweepAngle);
  }
}
