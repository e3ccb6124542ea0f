/*
 * Tool window derived from MetroForm that floats over an owner form and takes its size limits from
 * its first child control. Create builds an instance with header heights and an optional callout
 * badge. Show then applies a default size unless the user has already resized the window. It
 * places the window under the cursor or centered on the parent, and falls back to default size and
 * parent-centering when less than 10x10 pixels of it lies on its screen. PaintBorders draws the
 * white body, the header band, the outline, child-supplied borders and a translucent shadow, in
 * that order.
 */
namespace Zaldaren.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Drawing;
  using System.Linq;
  using System.Windows.Forms;
  using Zaldaren.Configuration;
  using Zaldaren.Model;
  using Zaldaren.Windows.Forms.Metro;
  using Autofac;
  using Dialogs;
  using Drawing;

  [ToolboxItem(false)]
  [DialogAnalyticsIgnore]
  public class FloatingWindow : MetroForm
  {
    /// <summary>
    /// Backing field for Callout; the property setter also adds a badge caption button.
    /// </summary>
    private ICallout callout;
    public const string IsFloatingSetting = "IsFloating";
    public const string XSetting = "X";
    public const string YSetting = "Y";
    public const string WidthSetting = "Width";
    public const string HeightSetting = "Height";
    /// <summary>
    /// Side length in pixels of the square that DragRectangle returns.
    /// </summary>
    private const int DragSize = 20;

    protected override Color WindowTitleBackgroundColor
        => MetroTheme.ColorTable.WindowTitleColor;

    /// <summary>
    /// Ties the base form's caption area to the header title bar, so the two heights cannot drift
    /// apart.
    /// </summary>
    protected override int CaptionHeight
        => HeaderTitleHeight;

    protected override bool ShouldPaintCaptionRectangle
        => false;

    protected override CreateParams CreateParams
    {
      get
      {
        var createParams = base.CreateParams;

        // An empty Location means (0,0), so a window set exactly at the origin is created at the
        // default position instead. CreateParams is read when the handle is created, so a Location
        // set before the first Show carries into the native window.
        if (!Location.IsEmpty)
        {
          createParams.X = Location.X;
          createParams.Y = Location.Y;
        }

        // Tool-window style keeps the window out of the taskbar and the Alt+Tab list.
        createParams.ExStyle |= 0x00000080; // WS_EX_TOOLWINDOW

        return createParams;
      }
    }

    public override Size MinimumSize
    {
      get
      {
        var size = Size.Empty;

        // With no child controls the size stays empty, so the base minimum alone applies.
        if (Controls.Count > 0)
        {
          // Calculate the size of the border around the client area
          var borderSize = Controls[0].MinimumSize;
          // Border widths are the non-client difference: for example Width 300 with
          // ClientSize.Width 284 gives 16, so a child minimum width of 200 becomes a form minimum
          // of 216.
          var horizontalBorderWidth = Width - ClientSize.Width;
          var verticalBorderHeight = Height - ClientSize.Height;

          // Add the border size to the client's minimum size
          size = new Size(borderSize.Width + horizontalBorderWidth, borderSize.Height + verticalBorderHeight);
        }

        // Takes the larger value per axis, so the base floor (100x60 from InitializeComponent)
        // still holds when the child allows less.
        return new Size(Math.Max(base.MinimumSize.Width, size.Width), Math.Max(base.MinimumSize.Height, size.Height));
      }

      set => base.MinimumSize = value;
    }

    public override Size MaximumSize
    {
      // A child maximum of Size.Empty means no limit, so the base maximum is used then; unlike
      // MinimumSize, no border is added here.
      get => Controls.Count > 0 && Controls[0].MaximumSize != Size.Empty ? Controls[0].MaximumSize : base.MaximumSize;
      set => base.MaximumSize = value;
    }

    /// <summary>
    /// Becomes true when the user finishes a resize; while true, Show keeps the current size unless
    /// overrideSize is passed.
    /// </summary>
    public bool IsSizeSet { get; set; }

    public int HeaderTitleHeight { get; set; }

    /// <summary>
    /// Height of the painted header band, which PaintBorders extends by 3 pixels; HeaderTitleHeight
    /// only sets the caption height.
    /// </summary>
    public int HeaderTotalHeight { get; set; }

    protected FloatingWindow()
    {
      this.InitializeComponent();
    }

    private void InitializeComponent()
    {
      SuspendLayout();
      AccessibleName = "BaseForm";
      ClientSize = new Size(492, 607);
      DoubleBuffered = true;
      this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
      ControlBox = true;
      this.MinimumSize = new Size(100, 60);
      Name = nameof(FloatingWindow);
      this.Margin = Padding.Empty;
      this.Padding = Padding.Empty;
      this.ShowInTaskbar = false;

      this.ResumeLayout(false);
    }

    /// <summary>
    /// Each step paints over the previous one, so the order sets what stays visible: body, header,
    /// outline, separator, child borders, shadow.
    /// </summary>
    protected override void PaintBorders(Graphics graphics, Rectangle bounds)
    {
      // paint white background
      using (var whiteBrush = new SolidBrush(Color.White))
      {
        graphics.FillRectangle(whiteBrush, bounds);
      }

      // paint header background
      var headerBackgroundRect = bounds;

      // add 3px so we have uniform padding around the header title height bar
      var headerTotalHeightInt = HeaderTotalHeight + 3;
      // With the default HeaderTotalHeight of 42 the band is 45 pixels tall, capped at the form's
      // Bounds height for very short windows.
      headerBackgroundRect.Height = (int)Math.Min(Bounds.Height, headerTotalHeightInt);
   
      using (var brush = new SolidBrush(MetroTheme.ColorTable.WindowTitleColor))
      {
        graphics.FillRectangle(brush, headerBackgroundRect);
      }

      // paint border
      var rectangle = new Rectangle(0, 0, bounds.Right - 1, bounds.Bottom - 1);

      using (var pen = new Pen(MetroTheme.ColorTable.WindowTitleColor))
      {
        graphics.DrawRectangle(pen, rectangle);
      }

      // paint bottom header border
      headerBackgroundRect.Height--;

      using (var pen = new Pen(MetroTheme.ColorTable.StageSplitterColor))
        graphics.DrawLine(pen, headerBackgroundRect.BottomLeft(), headerBackgroundRect.BottomRight());

      // Paint the additional control borders defined in the implementing classes
      var bordersToPaint = Controls.OfType<ICollapsibleControlBorderPainter>();

      foreach (var borderPainter in bordersToPaint)
      {
        borderPainter.PaintBorders(graphics, bounds);
      }

      // paint shadow
      using (var pen = new Pen(Color.FromArgb(30, Color.Black)))
      {
        graphics.DrawRectangle(pen, rectangle);
      }
    }

    public void Show(Form owner, Point mousePosition, Size defaultSize, bool overrideSize = false)
    {
      if (!this.IsSizeSet || overrideSize)
      {
        Size = defaultSize;
      }

      this.Owner = owner;

      //position the floating window if it has a mouse coordinate
      if (!mousePosition.IsEmpty)
      {
        // Center relative to the cursor position.
        mousePosition.Offset(-(Size.Width / 2), -10);

        Location = mousePosition;
      }
      else if (Location.IsEmpty)
      {
        this.CenterToParent();
      }

      Show(owner);

      // The WinForms show will re-position the form, we want to ensure the mouse position
      if (!mousePosition.IsEmpty)
      {
        // The location is applied again after Show because showing the form can move it.
        Location = mousePosition;
      }

      // Recovers a window that opens off-screen, for example after a monitor is removed, by
      // resetting it to the default size and centering it.
      if (!this.IsOnScreen())
      {
        Size = defaultSize;
        this.CenterToParent();
      }
    }

    public bool IsOnScreen()
    {
      var bounds = Screen.GetBounds(this);
      bounds.Intersect(new Rectangle(Location, Size));

      // Intersect leaves an empty rectangle when there is no overlap, so a window must show at
      // least 10x10 pixels on its screen to count as on screen.
      if (bounds.Width >= 10 && bounds.Height >= 10)
      {
        return true;
      }

      return false;
    }

    public void ShowCloseButton(Action collapseAction)
    {
      this.CollapseAction = collapseAction;
    }

    protected override void OnResizeEnd(EventArgs e)
    {
      base.OnResizeEnd(e);
      this.IsSizeSet = true;
    }

    protected override void OnDeactivate(EventArgs e)
    {
      base.OnDeactivate(e);
      // Repaints on losing focus so the painted chrome is refreshed for the inactive state.
      Invalidate();
    }

    public static FloatingWindow Create(Form owner, string windowText, int headerTitleHeight = 42,
        int headerTotalHeight = 42, ICallout callout = null)
    {
      // Size.Empty together with IsSizeSet false makes the first Show apply its defaultSize.
      return new FloatingWindow
      {
        Text = windowText,
        Size = Size.Empty,
        Owner = owner,
        IsSizeSet = false,
        HeaderTitleHeight = headerTitleHeight,
        HeaderTotalHeight = headerTotalHeight,
        Callout = callout
      };
    }

    public ICallout Callout
    {
      get => callout;
      set
      {
        callout = value;

        // Assigning null stores null and adds no button.
        if (callout == null)
        {
          return;
        }

        // Each non-null assignment adds another badge caption button.
        this.AddCustomCaptionButton(new MetroBadgeButton(this, MetroCaptionButtonStyle.Custom, callout.BadgeType));
      }
    }

    protected override void HandleCustomButton()
    {
      if (Callout == null)
      {
        return;
      }

      // The service is resolved from the global container at click time, not when the window is
      // created.
      var inProductContent = ContainerFactoryBase.Container.Resolve<IInProductContent>();
      inProductContent.OpenHelpLink(Callout.InProductContentFeedbackId, null);
    }

    // Creates a rectangle of 20x20 centered around the mouse position, 
    // used as a host rectangle for the object being dragged
    public static Rectangle DragRectangle(Point mousePosition)
    {
      // Example: mouse at (100,50) gives the rectangle (90,40,20,20).
      return new Rectangle(mousePosition.X - (DragSize / 2), mousePosition.Y - (DragSize / 2), DragSize, DragSize);
    }
  }
}
