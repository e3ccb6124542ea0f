using System.Drawing;
using System.Drawing.Drawing2D;

namespace Zaldaren.Drawing.Drawing2D
{
  /// <summary>
  /// Implements a linear gradient brush with adjusted height for degenerate rectangles.
  /// </summary>
  public sealed class LinearBrush : DisposableBase
  {
    /// <summary>
    /// Null only after disposal; every public constructor assigns it.
    /// </summary>
    LinearGradientBrush brush;

    /// <summary>
    /// Gets a LinearGradientBrush object.
    /// </summary>
    public LinearGradientBrush Brush => this.brush;

    /// <summary>
    /// Always shrinks the height by 2, and turns a result of exactly 0 into 1. A height of 2
    /// therefore becomes 1, while a height of 1 becomes -1 and is passed on unchanged.
    /// </summary>
    static void AdjustRect(ref Rectangle rect)
    {
      // The following is needed because of the contradiction of LinearGradientBrush .Net docs and the actual implementation.
      // The .Net docs say that for angle gradients the rectangle must be adjusted, for mahor/minor axis it isn't needed.
      // LinearGradientBrush behaves differently on XP/Vista/Windows7 in degenerate cases, Graphics::LinearGradientBrush()
      // constructor calculates the slope as
      // FLOAT dy = (endPoint.Y - startPoint.Y) / 2.0
      // so if we construct linear gradient brush with rectangle which has height of 1, dy will be 0.5, but Vista
      // constructor will return error "Out of memory" due to fact that width is 0, was 1 until we did -2 addjustement, height
      // only cares when dy is less then 1.

      rect.Height -= 2;
      if (rect.Height == 0)
      {
        rect.Height = 1;
      }
    }

    /// <summary>
    /// Float form of the same adjustment. Only an exact 0f result is raised to 1, so a height of
    /// 2.5 becomes 0.5 and is kept as it is.
    /// </summary>
    static void AdjustRect(ref RectangleF rect)
    {
      // The following is needed because of the contradiction of LinearGradientBrush .Net docs and the actual implementation.
      // The .Net docs say that for angle gradients the rectangle must be adjusted, for mahor/minor axis it isn't needed.
      // LinearGradientBrush behaves differently on XP/Vista/Windows7 in degenerate cases, Graphics::LinearGradientBrush()
      // constructor calculates the slope as
      // FLOAT dy = (endPoint.Y - startPoint.Y) / 2.0
      // so if we construct linear gradient brush with rectangle which has height of 1, dy will be 0.5, but Vista
      // constructor will return error "Out of memory" due to fact that width is 0, was 1 until we did -2 addjustement, height
      // only cares when dy is less then 1.

      rect.Height -= 2;
      if (rect.Height == 0f)
      {
        rect.Height = 1f;
      }
    }

    /// <summary>
    /// Every constructor sets TileFlipXY, so areas painted beyond the shrunk rectangle mirror the
    /// gradient rather than leaving a seam.
    /// </summary>
    void InitializeComponent() 
      => this.brush.WrapMode = WrapMode.TileFlipXY;

    /// <summary>
    /// Leaves the brush null; it is private, so callers must use a constructor that creates the
    /// GDI+ brush.
    /// </summary>
    LinearBrush()
    {
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified points and colors.
    /// </summary>
    /// <param name="point1">Point representing the starting point of the linear gradient.</param>
    /// <param name="point2">Point representing the end point of the linear gradient.</param>
    /// <param name="color1">Color at the starting point of the linear gradient.</param>
    /// <param name="color2">Color at the ending point of the linear gradient.</param>
    public LinearBrush(Point point1, Point point2, Color color1, Color color2)
    {
      this.brush = new LinearGradientBrush(point1, point2, color1, color2);
      // Finalization of the inner brush is suppressed, so it is released only by
      // DisposeManagedResources and this wrapper must be disposed.
      System.GC.SuppressFinalize(this.brush);
      // Sets the same wrap mode as InitializeComponent, inline.
      this.brush.WrapMode = System.Drawing.Drawing2D.WrapMode.TileFlipXY;
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified points and colors.
    /// </summary>
    /// <param name="point1">PointF structure that represents the starting point of the linear gradient.</param>
    /// <param name="point2">PointF structure that represents the end point of the linear gradient.</param>
    /// <param name="color1">Color structure that represents the starting color for the gradient.</param>
    /// <param name="color2">Color structure that represents the ending color for the gradient.</param>
    public LinearBrush(PointF point1, PointF point2, Color color1, Color color2)
    {
      // The point-based constructors make no height adjustment, because they take no rectangle.
      this.brush = new LinearGradientBrush(point1, point2, color1, color2);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified rectangle, colors, and orientation mode.
    /// </summary>
    /// <param name="rect">Rectangle structure to fill with a gradient.</param>
    /// <param name="color1">Color structure that represents the starting color for the gradient.</param>
    /// <param name="color2">Color structure that represents the ending color for the gradient.</param>
    /// <param name="linearGradientMode">LinearGradientMode enumeration that specifies the orientation of the gradient.</param>
    /// <remarks>This LinearBrush class only handles degenerate rectangles for all cases.</remarks>
    public LinearBrush(Rectangle rect, Color color1, Color color2, LinearGradientMode linearGradientMode)
    {
      // The rectangle is adjusted for every rectangle overload, whatever the gradient mode or
      // angle; the parameter is a copy, so the caller's rectangle is unchanged.
      AdjustRect(ref rect);
      this.brush = new LinearGradientBrush(rect, color1, color2, linearGradientMode);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified rectangle, colors, and angle.
    /// </summary>
    /// <param name="rect">The rectangle structure to fill with a gradient.</param>
    /// <param name="color1">The Color structure that represents the starting color for the gradient.</param>
    /// <param name="color2">The Color structure that represents the ending color for the gradient.</param>
    /// <param name="angle">The angle, measured in degrees clockwise from the x-axis, of the gradient's orientation line.</param>
    /// <remarks>This LinearBrush class only handles degenerate rectangles for angle gradients.</remarks>
    public LinearBrush(Rectangle rect, Color color1, Color color2, float angle)
    {
      AdjustRect(ref rect);
      this.brush = new LinearGradientBrush(rect, color1, color2, angle);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified rectangle, colors, and orientation mode.
    /// </summary>
    /// <param name="rect">Rectangle structure that specifies the bounds of the linear gradient brush.</param>
    /// <param name="color1">Color structure that specifies the starting color for the gradient.</param>
    /// <param name="color2">Color structure that specifies the ending color for the gradient.</param>
    /// <param name="linearGradientMode">LinearGradientMode enumeration that specifies the orientation of the gradient.</param>
    /// <remarks>This LinearBrush class only handles degenerate rectangles for all cases.</remarks>
    public LinearBrush(RectangleF rect, Color color1, Color color2, LinearGradientMode linearGradientMode)
    {
      AdjustRect(ref rect);
      this.brush = new LinearGradientBrush(rect, color1, color2, linearGradientMode);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified rectangle, colors, and angle.
    /// </summary>
    /// <param name="rect">RectangleF structure to fill with a gradient.</param>
    /// <param name="color1">Color structure that represents the starting color for the gradient.</param>
    /// <param name="color2">Color structure that represents the ending color for the gradient.</param>
    /// <param name="angle">Angle, measured in degrees clockwise from the x-axis, of the gradient's orientation line.</param>
    /// <remarks>This LinearBrush class only handles degenerate rectangles for angle gradients.</remarks>
    public LinearBrush(RectangleF rect, Color color1, Color color2, float angle)
    {
      AdjustRect(ref rect);
      this.brush = new LinearGradientBrush(rect, color1, color2, angle);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified rectangle, colors, and angle. If IsAngleScalable is true, then the angle is unaffected by transformations.
    /// </summary>
    /// <param name="rect">Rectangle structure to fill with a gradient.</param>
    /// <param name="color1">Color structure that represents the starting color for the gradient.</param>
    /// <param name="color2">Color structure that represents the ending color for the gradient.</param>
    /// <param name="angle">Angle, measured in degrees clockwise from the x-axis, of the gradient's orientation line.</param>
    /// <param name="isAngleScaleable">Whether the angle is scalable; passed on to the underlying LinearGradientBrush.</param>
    /// <remarks>This LinearBrush class only handles degenerate rectangles for angle gradients.</remarks>
    public LinearBrush(Rectangle rect, Color color1, Color color2, float angle, bool isAngleScaleable)
    {
      AdjustRect(ref rect);
      this.brush = new LinearGradientBrush(rect, color1, color2, angle, isAngleScaleable);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Initializes a new instance of the LinearBrush class with the specified rectangle, colors, and angle. If IsAngleScalable is true, then the angle is unaffected by transformations.
    /// </summary>
    /// <param name="rect">Rectangle structure to fill with a gradient.</param>
    /// <param name="color1">Color structure that represents the starting color for the gradient.</param>
    /// <param name="color2">Color structure that represents the ending color for the gradient.</param>
    /// <param name="angle">Angle, measured in degrees clockwise from the x-axis, of the gradient's orientation line.</param>
    /// <param name="isAngleScaleable">Whether the angle is scalable; passed on to the underlying LinearGradientBrush.</param>
    /// <remarks>This LinearBrush class only handles degenerate rectangles for angle gradients.</remarks>
    public LinearBrush(RectangleF rect, Color color1, Color color2, float angle, bool isAngleScaleable)
    {
      AdjustRect(ref rect);
      this.brush = new LinearGradientBrush(rect, color1, color2, angle, isAngleScaleable);
      System.GC.SuppressFinalize(this.brush);
      InitializeComponent();
    }

    /// <summary>
    /// Releases managed resources held by this instance.
    /// </summary>
    protected override void DisposeManagedResources()
    {
      if (this.brush != null)
      {
        this.brush.Dispose();
        // Clearing the field makes a repeated dispose a no-op, and makes Brush return null
        // afterwards.
        this.brush = null;
      }
    }

    /// <summary>
    /// Releases unmanaged resources held by this instance.
    /// </summary>
    protected override void DisposeUnmanagedResources()
    {
      // Intentionally left blank as there are no unmanaged resources to dispose.
    }
  }
}
