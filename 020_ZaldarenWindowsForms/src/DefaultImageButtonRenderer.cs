/*
 * Paints an image button from a set of state bitmaps and decides which of its pixels accept the
 * mouse. The constructor stores the bitmaps, and the drawing, sizing and hit-test code reads them
 * only through the protected virtual properties, so a subclass can swap images by overriding a
 * property. DrawButton and HitTest pick a bitmap from the same enabled, hovered and pressed flags.
 * ButtonDimensions sizes the button to the largest of the up, hover and down images.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

public class DefaultImageButtonRenderer : IImageButtonRenderer
{
    private readonly Bitmap buttonImageUp;
    private readonly Bitmap buttonImageHover;
    private readonly Bitmap buttonImageDown;
    private readonly Bitmap buttonImageDisabled;
    private readonly Bitmap buttonImageFocusUp;
    private readonly Bitmap buttonImageFocusHover;
    protected virtual Bitmap ButtonImageUp => buttonImageUp;
    protected virtual Bitmap ButtonImageHover => buttonImageHover;
    protected virtual Bitmap ButtonImageDown => buttonImageDown;
    protected virtual Bitmap ButtonImageDisabled => buttonImageDisabled;
    protected virtual Bitmap ButtonImageFocusUp => buttonImageFocusUp;
    protected virtual Bitmap ButtonImageFocusHover => buttonImageFocusHover;

    /// <summary>
    /// Takes the largest width and the largest height separately, so a 40x20 up image and a 30x25
    /// hover image give 40x25. Null images are skipped. If the up, hover and down images are all
    /// null, the list is empty and Max throws InvalidOperationException.
    /// </summary>
    public Size ButtonDimensions
    {
        get
        {
            var images = new List<Image>();

            if (ButtonImageUp != null)
            {
                images.Add(ButtonImageUp);
            }

            if (ButtonImageHover != null)
            {
                images.Add(ButtonImageHover);
            }

            if (ButtonImageDown != null)
            {
                images.Add(ButtonImageDown);
            }

            return new Size(images.Max(image => image.Size.Width), images.Max(image => image.Size.Height));
        }
    }

    public DefaultImageButtonRenderer(Bitmap buttonImageUp, Bitmap buttonImageHover, Bitmap buttonImageDown, Bitmap buttonImageDisabled, Bitmap buttonImageFocusUp, Bitmap buttonImageFocusHover)
    {
        this.buttonImageUp = buttonImageUp;
        this.buttonImageHover = buttonImageHover;
        this.buttonImageDown = buttonImageDown;
        this.buttonImageDisabled = buttonImageDisabled;
        this.buttonImageFocusUp = buttonImageFocusUp;
        this.buttonImageFocusHover = buttonImageFocusHover;
    }

    /// <summary>
    /// Clears bounds with backColor, then draws one bitmap at its natural size with its top-left
    /// corner at (1, 1); the bitmap is not scaled to bounds. The order of preference is disabled,
    /// pressed, hovered, then up, and a state whose image is null falls through to the next. A
    /// disabled button without a disabled image gets the up image, because the pressed and hover
    /// branches require isEnabled.
    /// </summary>
    public virtual void DrawButton(Graphics graphics, Control control, Rectangle bounds, Color backColor, bool isEnabled, bool isHovered, bool isMouseDown, object state = null)
    {
        using (Brush brush = new SolidBrush(backColor))
        {
            graphics.FillRectangle(brush, bounds);
        }

        if (!isEnabled && ButtonImageDisabled != null)
        {
            graphics.DrawImage(ButtonImageDisabled, new Rectangle(1, 1, ButtonImageDisabled.Width, ButtonImageDisabled.Height), new Rectangle(0, 0, ButtonImageDisabled.Width, ButtonImageDisabled.Height), GraphicsUnit.Pixel);
        }
        else if (isEnabled & isMouseDown && ButtonImageDown != null)
        {
            graphics.DrawImage(ButtonImageDown, new Rectangle(1, 1, ButtonImageDown.Width, ButtonImageDown.Height), new Rectangle(0, 0, ButtonImageDown.Width, ButtonImageDown.Height), GraphicsUnit.Pixel);
        }
        else if (isEnabled & isHovered && ButtonImageHover != null)
        {
            graphics.DrawImage(ButtonImageHover, new Rectangle(1, 1, ButtonImageHover.Width, ButtonImageHover.Height), new Rectangle(0, 0, ButtonImageHover.Width, ButtonImageHover.Height), GraphicsUnit.Pixel);
        }
        else if (ButtonImageUp != null)
        {
            graphics.DrawImage(ButtonImageUp, new Rectangle(1, 1, ButtonImageUp.Width, ButtonImageUp.Height), new Rectangle(0, 0, ButtonImageUp.Width, ButtonImageUp.Height), GraphicsUnit.Pixel);
        }
    }

    /// <summary>
    /// Shrinks bounds by 4 pixels on each side, so (0, 0, 100, 30) becomes (4, 4, 92, 22). The
    /// state flags are not consulted.
    /// </summary>
    public virtual void DrawFocusOutline(Graphics graphics, Rectangle bounds, bool isEnabled, bool isHovered, bool isMouseDown)
    {
        var focusBounds = bounds;
        focusBounds.Inflate(-4, -4);

        ControlPaint.DrawFocusRectangle(graphics, focusBounds);
    }

    /// <summary>
    /// Reports a hit only where the bitmap for the current state has a pixel with non-zero alpha,
    /// so fully transparent parts of a shaped image don't count. Pressed wins over hovered. When
    /// the chosen image is null there is no fallback to the up image, and the result is false.
    /// </summary>
    public virtual bool HitTest(Point position, bool isHovered, bool isMouseDown)
    {
        Bitmap buffer;

        if (isMouseDown)
        {
            buffer = ButtonImageDown;
        }
        else if (isHovered)
        {
            buffer = ButtonImageHover;
        }
        else
        {
            buffer = ButtonImageUp;
        }

        // Negative coordinates are rejected before GetPixel, which throws for out-of-range
        // positions; the width and height checks below cover the far edges.
        if (position.X < 0 || position.Y < 0)
        {
            return false;
        }

        if (buffer != null && position.X < buffer.Width && position.Y < buffer.Height)
        {
            return buffer.GetPixel(position.X, position.Y).A > 0;
        }

        return false;
    }
}
