/*
 * A caption close button built on the panel collapse button. It hides the drop arrow, uses the
 * close tooltip and fills its background with the window title colour. When no image is supplied,
 * it draws its own X glyph.
 */
using System.Drawing;
using Zaldaren.Windows.Forms.Properties;

namespace Zaldaren.Windows.Forms.Metro {
    public class MetroPanelCloseButton : MetroPanelCollapseButton {

        public MetroPanelCloseButton() {
            ShowDropArrow = false;
            Tooltip = Properties.Resources.CloseButtonTooltip;
        }

        protected override void PaintBackground(Graphics graphics, Rectangle bounds) {
            graphics.Clear(MetroTheme.ColorTable.WindowTitleColor);
        }

        protected override void PaintImage(Graphics graphics, Rectangle bounds, Image image) {
            if (image != null) { 
                base.PaintImage(graphics, bounds, image);
                return;
            }
            // The X is two 2-pixel diagonals inset by 20% of the width and height on each side. A
            // 20×20 bounds gives lines from (4,4) to (16,16) and from (16,4) to (4,16), relative
            // to the bounds origin.
            using (var pen = new Pen(this.DropArrowColor, 2f) { Alignment = System.Drawing.Drawing2D.PenAlignment.Center }) {
                int width = bounds.Width;
                int height = bounds.Height;
                var whiteSpace = width * 0.2f;
                var vertSpace = height * 0.2f;
                graphics.DrawLine(pen, bounds.Left + whiteSpace, bounds.Top + vertSpace, bounds.Right - whiteSpace, bounds.Bottom - vertSpace);
                graphics.DrawLine(pen, bounds.Right - whiteSpace, bounds.Top + vertSpace, bounds.Left + whiteSpace, bounds.Bottom - vertSpace);
            }
        }
    }
}
