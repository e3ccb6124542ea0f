using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Drawing2D
{
  /// <summary>
  /// Rounded rectangle path.
  /// </summary>
  public sealed class RoundedRectanglePath : DisposableBase
  {
    readonly GraphicsPath graphicsPath;

    /// <summary>
    /// Returns a GraphicsPath for the rounded rectangle.
    /// </summary>
    public GraphicsPath GraphicsPath => this.graphicsPath;

    /// <summary>
    /// Initializes a new instance of the RoundedRectanglePath class.
    /// </summary>
    public RoundedRectanglePath(RectangleF bounds, float radius, RoundedCorner roundedCorner)
    {
      this.graphicsPath = CreateGraphicsPath(bounds, radius, roundedCorner);
    }

    /// <summary>
    /// Gets the GraphicsPath for the rounded rectangle.
    /// </summary>
    public static GraphicsPath GetRoundedRectanglePath(RectangleF bounds, float radius, RoundedCorner roundedCorner)
    {
      RoundedRectanglePath roundedRectanglePath = new RoundedRectanglePath(bounds, radius, roundedCorner);
      return roundedRectanglePath.GraphicsPath;
    }

    /// <summary>
    /// Releases managed resources held by this instance.
    /// </summary>
    protected override void DisposeManagedResources()
    {
      // This disposes the same path object that GraphicsPath returns, so callers must not use it
      // after disposing.
      this.graphicsPath.Dispose();
    }

    /// <summary>
    /// Releases unmanaged resources held by this instance.
    /// </summary>
    protected override void DisposeUnmanagedResources()
    {
      // Intentionally left blank as there are no unmanaged resources to dispose.
    }

    /// <summary>
    /// Builds a clockwise outline from the top-left corner, with an arc for each flagged corner and
    /// straight edges between. Right and bottom are pulled in by 1 so the outline stays inside
    /// bounds when stroked with a one-pixel pen.
    /// </summary>
    static GraphicsPath CreateGraphicsPath(RectangleF bounds, float radius, RoundedCorner roundedCorner)
    {
      GraphicsPath path = new GraphicsPath();
      // Each arc uses a square of side 2 * radius; for example radius 4 on a 20-wide rectangle
      // leaves a straight top edge from left + 8 to right - 8.
      float diameter = 2f * radius;
      
      float left = bounds.Left;
      float top = bounds.Top;
      float right = bounds.Right - 1f;
      float bottom = bounds.Bottom - 1f;

      if ((roundedCorner & RoundedCorner.TopLeft) > 0)
      {
        path.AddArc(left, top, diameter, diameter, 180, 90);
      }
      // Each straight edge starts and ends where the neighbouring arcs start and end, and a square
      // corner falls back to the bounding edge.
      path.AddLine((roundedCorner & RoundedCorner.TopLeft) > 0 ? left + diameter : left, top, (roundedCorner & RoundedCorner.TopRight) > 0 ? right - diameter : right, top);
      if ((roundedCorner & RoundedCorner.TopRight) > 0)
      {
        path.AddArc(right - diameter, top, diameter, diameter, 270, 90);
      }
      path.AddLine(right, (roundedCorner & RoundedCorner.TopRight) > 0 ? top + diameter : top, right, (roundedCorner & RoundedCorner.BottomRight) > 0 ? bottom - diameter : bottom);
      if ((roundedCorner & RoundedCorner.BottomRight) > 0)
      {
        // The start angle of 360 is the same as 0, and the 90-degree sweep draws the bottom-right
        // quarter.
        path.AddArc(right - diameter, bottom - diameter, diameter, diameter, 360, 90);
      }
      path.AddLine((roundedCorner & RoundedCorner.BottomRight) > 0 ? right - diameter : right, bottom, (roundedCorner & RoundedCorner.BottomLeft) > 0 ? left + diameter : left, bottom);
      if ((roundedCorner & RoundedCorner.BottomLeft) > 0)
      {
        path.AddArc(left, bottom - diameter, diameter, diameter, 90, 90);
      }
      path.AddLine(left, (roundedCorner & RoundedCorner.BottomLeft) > 0 ? bottom - diameter : bottom, left, (roundedCorner & RoundedCorner.TopLeft) > 0 ? top + diameter : top);
      // Closes the outline, adding the join back to the starting point.
      path.CloseAllFigures();
      return path;
    }
  }
}
