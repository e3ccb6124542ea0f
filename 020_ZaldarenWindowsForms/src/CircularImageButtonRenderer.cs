/*
 * Extends DefaultImageButtonRenderer for round buttons. After the base drawing, it shades a
 * disabled button with a translucent black ellipse when no disabled image exists. It draws the
 * focus outline as an ellipse, which is faint while the button is pressed. Both shapes take their
 * size from ButtonImageUp and not from the bounds argument.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Drawing;

namespace Zaldaren.Windows.Forms
{
    public class CircularImageButtonRenderer : DefaultImageButtonRenderer
    {
        public override void DrawButton(Graphics graphics, Control control, Rectangle bounds, Color backColor, bool isEnabled, bool isHovered, bool isMouseDown, object state = null)
        {
            // The base renderer always receives null as its state argument, whatever the caller
            // passes.
            base.DrawButton(graphics, control, bounds, backColor, isEnabled, isHovered, isMouseDown, null);
            if (isEnabled == false && this.ButtonImageDisabled == null)
            {
                using (Brush brush = new SolidBrush(Color.FromArgb(AlphaPercent.Convert(0.4), Color.Black)))
                {
                    // The 1 px inset on each side keeps the shade inside the round image; the
                    // shade uses the alpha that AlphaPercent.Convert gives for 0.4.
                    graphics.FillEllipse(brush, 1, 1, ButtonImageUp.Width - 2, ButtonImageUp.Height - 2);
                }
            }
        }
        public override void DrawFocusOutline(Graphics graphics, Rectangle bounds, bool isEnabled, bool isHovered, bool isMouseDown)
        {
            if (isEnabled)
            {
                Color focusOutline = Color.FromArgb(125, 133, 149);
                // A pressed button gets the alpha for 0.1, and any other state gets the alpha for
                // 1.
                using (Pen pen = new Pen(Color.FromArgb((isMouseDown ? AlphaPercent.Convert(0.1) : AlphaPercent.Convert(1)), focusOutline), 1))
                {
                    graphics.DrawEllipse(pen, 2, 3, ButtonImageUp.Width - 2, ButtonImageUp.Height - 3);
                }
            }
        }
        public CircularImageButtonRenderer(Bitmap buttonImageUp, Bitmap buttonImageHover, Bitmap buttonImageDown, Bitmap buttonImageDisabled, Bitmap buttonImageFocusUp, Bitmap buttonImageFocusHover) : base(buttonImageUp, buttonImageHover, buttonImageDown, buttonImageDisabled, buttonImageFocusUp, buttonImageFocusHover)
        {
        }
    }
}
