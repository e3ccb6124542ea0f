/*
 * Draws the popup's close button from one image strip of four equal-width frames, picking the
 * frame whose index is the numeric value of the current state. Example: a 68-pixel-wide strip
 * gives 17-pixel frames, and a state value of 2 starts at x 34. The constructor fixes the button
 * at 17x16, 3 pixels from the top; Popup sets its X.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Windows.Forms
{
    internal sealed class PopupCloseButton : CaptionButton
    {
        protected override void Paint(Graphics g, CaptionButtonState state)
        {
            Image img = Resources.GetSharedImage("PopupClose.png");

            int buttonWidth = img.Width / 4;
            int state_offset = (int)state * buttonWidth;

            g.DrawImage(img, this.Bounds, state_offset, 0, buttonWidth, img.Height, GraphicsUnit.Pixel);
        }

        public PopupCloseButton(CaptionButtonStyle style)
            : base(null, style, false)
        {
            this.Bounds.Y = 3;
            this.Bounds.Width = 17;
            this.Bounds.Height = 16;
        }
    }
}
