using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// One of the two small up/down buttons of a spin control. It places itself on its parent at
    /// the given bounds, does not take the focus, and draws a small triangle pointing up or down.
    /// </summary>
    [ToolboxItem(false), Browsable(false)]
    public class ArrowButton : BaseButton
    {
        protected readonly bool isUpButton;

        public ArrowButton(Control parent, int width, int height, int top, int left, bool up)
        {
            isUpButton = up;
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
            SetBounds(left, top, width, height);
            parent.Controls.Add(this);
        }

        /// <summary>Whether the mouse is over this button.</summary>
        [Browsable(false)]
        public bool InControl => IsMouseInControl;

        /// <summary>Whether the mouse is over the button's parent.</summary>
        protected bool IsMouseInParent() =>
            Parent != null && Parent.ClientRectangle.Contains(Parent.PointToClient(Cursor.Position));

        protected override void DoDraw(Graphics g)
        {
            PainterAddImage(g);
        }

        /// <summary>Draws the button: its background by state and the triangle.</summary>
        protected virtual void PainterAddImage(Graphics g)
        {
            Rectangle bounds = ClientRectangle;
            Color back = IsMouseDown ? SystemColors.ControlDark : IsMouseInControl ? SystemColors.ControlLight : SystemColors.Control;
            using (var brush = new SolidBrush(back))
                g.FillRectangle(brush, bounds);

            var pt = new Point(bounds.Width / 2, bounds.Height / 2);
            int offset = isUpButton ? 1 : -1;
            using (var pen = new Pen(Enabled ? SystemColors.ControlText : SystemColors.GrayText))
            {
                g.DrawLine(pen, pt.X, pt.Y - offset, pt.X, pt.Y);
                g.DrawLine(pen, pt.X - 1, pt.Y, pt.X + 1, pt.Y);
                g.DrawLine(pen, pt.X - 2, pt.Y + offset, pt.X + 2, pt.Y + offset);
            }
        }
    }
}
