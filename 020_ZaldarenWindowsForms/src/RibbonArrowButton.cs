/*
 * Paints one arrow half of a ribbon spin control in MetroTheme colours: a fill chosen by pressed
 * or hover state, a left border, a bottom border on the up button only, and a small triangle drawn
 * from pixel lines pointing up or down.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms
{
    [ToolboxItem(false), Browsable(false)]
    public class RibbonArrowButton : ArrowButton
    {
        public RibbonArrowButton(Control parent, int width, int height, int top, int left, bool up) : base(parent, width, height, top, left, up)
        {
        }

        protected override void PainterAddImage(Graphics g)
        {
            var bounds = ClientRectangle;

            // Pressed takes priority over hover, and hover over the normal button colour.
            using (var bkBrush = new SolidBrush(
                IsMouseDown
                    ? MetroTheme.ColorTable.NumericUpDownButtonDownColor
                    : IsMouseInControl
                        ? MetroTheme.ColorTable.NumericUpDownButtonHoverColor
                        : MetroTheme.ColorTable.NumericUpDownButtonColor))
            {
                g.FillRectangle(bkBrush, bounds);
            }

            // Shrinking by one pixel keeps lines drawn at the right and bottom coordinates inside
            // the client area; a 17-pixel width, for example, gives a last column of 16.
            bounds.Height--;
            bounds.Width--;

            // The border turns to the hover colour while pressed or while the mouse is anywhere
            // over the parent, not just over this half.
            using (var borderPen = new Pen(IsMouseDown || IsMouseInParent() ? MetroTheme.ColorTable.NumericUpDownBorderHoverColor : MetroTheme.ColorTable.NumericUpDownBorderColor))
            {
                g.DrawLine(borderPen, bounds.TopLeft(), bounds.BottomLeft());

                if (isUpButton)
                {
                    g.DrawLine(borderPen, bounds.BottomLeft(), bounds.BottomRight());
                }
            }

            using (var p = new Pen(Enabled ? Color.FromArgb(0x80, 0x80, 0x80) : Color.FromArgb(0xa0, 0xa0, 0xa0)))
            {
                var pt = new Point(bounds.Width / 2, bounds.Height / 2);
                var offset = isUpButton ? 1 : -1;

                g.DrawLine(p, pt.X, pt.Y - offset, pt.X, pt.Y);
                g.DrawLine(p, pt.X - 1, pt.Y, pt.X + 1, pt.Y);
                g.DrawLine(p, pt.X - 2, pt.Y + offset, pt.X + 2, pt.Y + offset);
            }
        }
    }
}
