/*
 * Outlines a rectangle whose top-left and bottom-right corners are rounded by the left corner
 * width and whose top-right and bottom-left corners are rounded by the right width. It keeps the
 * parent's handles, storage and serialization. It replaces only AddPolygon and the right corner's
 * default, which is 0, so a new shape starts with one rounded diagonal pair.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.Serialization;
using Zaldaren.Design.Properties;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using System.Xml.Linq;

namespace Zaldaren.Design.Shapes.Simple.Rectangles;

[Serializable]
public sealed class RoundDiagonalCornerShapeRenderer :
  DoubleCornerRectangleShapeRenderer,
  IRoundDiagonalCornerShapeRenderer
{

  public const string LocalName = "roundDiagCorner";

  protected override XName XName
  {
    get
    {
      return LocalName;
    }
  }

  protected override float DefaultRightCorner
  {
    get
    {
      return 0f;
    }
  }

  /// <summary>
  /// Walks clockwise from the top-right corner. Each corner becomes a quarter arc whose diameter is
  /// twice its width, or straight segments through the square corner when the width is zero. For a
  /// 200x100 rectangle with a left fraction of 1/6, the left width is about 16.7, giving arcs in
  /// 33.3-pixel boxes.
  /// </summary>
  protected override void AddPolygon(GraphicsPath path,
    RectangleF r, float lw, float rw)
  {
    // Margin for pixel precision
    r.Width++;
    r.Height++;

    if (rw > 0)
    {
      path.AddArc(r.Right - rw * 2, r.Top, rw * 2, rw * 2, 270, 90);
    }
    else
    {
      PointF[] points =
      {
        new PointF(r.Left+lw, r.Top),
        new PointF(r.Right, r.Top),
        new PointF(r.Right, r.Bottom-lw),
      };
      path.AddLines(points);
    }

    if (lw > 0)
    {
      path.AddArc(r.Right - lw * 2, r.Bottom - lw * 2, lw * 2, lw * 2, 360, 90);
    }
    else
    {
      PointF[] points =
      {
        new PointF(r.Right, r.Top + rw),
        new PointF(r.Right, r.Bottom),
        new PointF(r.Left+rw, r.Bottom)
      };
      path.AddLines(points);
    }

    if (rw > 0)
    {
      path.AddArc(r.Left, r.Bottom - rw * 2, rw * 2, rw * 2, 90, 90);
    }
    else
    {
      PointF[] points =
      {
        new PointF(r.Right-lw, r.Bottom),
        new PointF(r.Left, r.Bottom),
        new PointF(r.Left, r.Top + lw)
      };
      path.AddLines(points);
    }

    if (lw > 0)
    {
      path.AddArc(r.Left, r.Top, lw * 2, lw * 2, 180, 90);
    }
    else
    {
      PointF[] points =
      {
        new PointF(r.Left, r.Bottom-rw),
        new PointF(r.Left, r.Top),
        new PointF(r.Right-rw, r.Top)
      };
      path.AddLines(points);
    }

    // Joins the last segment back to the first to close the outline.
    path.CloseAllFigures();
  }

  public RoundDiagonalCornerShapeRenderer(IShape shape)
    : base(shape)
  {
  }

  public RoundDiagonalCornerShapeRenderer(RoundDiagonalCornerShapeRenderer other, CopyOptions copyOptions)
    : base(other, copyOptions)
  {
  }

  public RoundDiagonalCornerShapeRenderer(XElement xelement, IXContext context)
    : base(xelement, context)
  {
  }

  private RoundDiagonalCornerShapeRenderer(SerializationInfo info, StreamingContext context)
    : base(info, context)
  {
  }
}
