/*
 * Gallery button that draws an arrow for one entrance direction inside a light gray frame, with
 * text drawing suppressed. Selecting it writes its direction to the owning popup's
 * CurrentDirection. A button with Direction.None draws nothing.
 */
using Zaldaren.Design.UI.Ribbon.Widgets;
using Zaldaren.Enums;
using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Rendering;
using Zaldaren.Windows.Forms.Ribbon;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace ElbeLia.Ribbon.Popups;

public sealed class MouseEntranceDirectionGalleryButton : RibbonGalleryButton
{
  private Direction direction;
  private readonly MouseEntranceDirectionPopup popup;

  public Direction Direction
  {
    get { return direction; }
    set { direction = value; }
  }

  protected override Size MeasureCore(RenderingContext context)
  {
    // Measured as 30 minus padding, while InitializeComponent sets a 30 by 30 minimum size.
    return new Size(30 - Padding.Horizontal, 30 - Padding.Vertical);
  }

  protected override void DrawText(RenderingContext context, Rectangle bounds, string text, Font font, TextFormattingInformation textFormat, DrawState state, Color color)
  {
     //Avoid drawing text
  }

  protected override void DrawContent(RenderingContext context, DrawState state)
  {
    if (direction != Direction.None)
    {
      var graphics = context.Graphics;
      Rectangle bounds = BoundsWithoutPadding;

      // The frame uses the full Bounds, while the arrow is positioned inside BoundsWithoutPadding.
      graphics.DrawRectangle(Pens.LightGray, Bounds);

      using (var pen = new Pen(Color.Black, 2))
      {
        using (var customCap = new AdjustableArrowCap(4, 4, true))
        {
          // The line is 16 long and vertically centered. For example, a top of 5 and a height of
          // 26 give a centerHeight of 10, a line from 10 to 26, and a pivot at 18.
          var centerWidth = bounds.Left + bounds.Width / 2;
          var centerHeight = bounds.Top + (bounds.Height - 16) / 2;
          var rotation = 0f;

          // The arrowhead is the start cap, placed at the top end (centerHeight), so an unrotated
          // line points up.
          pen.StartCap = LineCap.Custom;
          pen.CustomStartCap = customCap;

          // Base angles for each direction, clockwise from up; unlisted values keep 0, the same
          // angle as Up.
          switch (direction)
          {
            case Direction.UpLeft:
              rotation = 315;
              break;
            case Direction.Up:
              rotation = 0;
              break;
            case Direction.UpRight:
              rotation = 45;
              break;
            case Direction.Left:
              rotation = 270;
              break;
            case Direction.Right:
              rotation = 90;
              break;
            case Direction.DownLeft:
              rotation = 225;
              break;
            case Direction.Down:
              rotation = 180;
              break;
            case Direction.DownRight:
              rotation = 135;
              break;
          }
          // The extra 180 degrees flips every angle, so the arrow points the way the pointer
          // enters. For example, Left becomes 450, which equals 90 and points right.
          rotation += 180;

          // Saving and restoring the state stops the rotation and antialiasing from leaking into
          // later drawing, even if drawing throws.
          var graphicsState = graphics.Save();

          try
          {
            // The Transform getter returns a copy, so the copy is rotated about the line's
            // midpoint, assigned back, and then disposed.
            using (var matrix = graphics.Transform)
            {
              matrix.RotateAt(rotation, new PointF(centerWidth, centerHeight + 8));
              graphics.Transform = matrix;
            }

            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            graphics.DrawLine(pen, centerWidth, centerHeight, centerWidth, centerHeight + 16);
          }
          finally
          {
            graphics.Restore(graphicsState);
          }
        }
      }
    }
  }

  private void InitializeComponent()
  {
    MinimumSize = new Size(30, 30);
  }

  public MouseEntranceDirectionGalleryButton(MouseEntranceDirectionPopup popup)
  {
    this.popup = popup;
    InitializeComponent();
  }

  public MouseEntranceDirectionGalleryButton(MouseEntranceDirectionPopup popup, Direction direction)
    : this(popup)
  {
    this.direction = direction;
    // Text is still set, for example for accessibility or tooltips, even though DrawText draws
    // nothing.
    Text = AnimationDirectionComboBox.GetDirectionText(direction);
  }

  protected override bool OnSelected(ActivateEventArgs e)
  {
    // The popup is updated before the base selection handling runs.
    popup.CurrentDirection = Direction;
    return base.OnSelected(e);
  }
}
