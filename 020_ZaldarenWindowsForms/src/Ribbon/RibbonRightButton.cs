/*
 * A fixed 39 by 45 pixel button bound to an ICommand and painted in the ribbon tab strip colours.
 * Mouse events set hover and pressed flags, whose setters repaint only when the flag changes.
 * Painting fills a highlight with notched corners when the button is hovered or the command is
 * checked, then centres the command image. A click executes the command if it is visible and
 * enabled. The command's Updated event keeps visibility and enabled state in step until disposal
 * unsubscribes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Windows.Forms.Ribbon
{
    internal sealed class RibbonRightButton : Control
    {
        const int ButtonWidth = 39;
        const int ButtonHeight = 45;


        bool hovered;
        bool Hovered
        {
            get
            {
                return hovered;
            }
            set
            {
                if (hovered != value)
                {
                    hovered = value;

                    Invalidate();
                }
            }
        }

        bool down;
        bool Down
        {
            get
            {
                return down;
            }
            set
            {
                if (down != value)
                {
                    down = value;

                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Checked state comes straight from the command, so a checked command stays highlighted
        /// even without the mouse over it.
        /// </summary>
        bool Selected
        {
            get
            {
                return command.Checked;
            }
        }

        readonly ICommand command;

        readonly ToolTipEx toolTip;

        public RibbonRightButton(ICommand command)
        {
            this.command = command;

            Size = new Size(ButtonWidth, ButtonHeight);

            BackColor = MetroTheme.ColorTable.RibbonTabStripBackground;

            toolTip = new ToolTipEx();
            // The tooltip title is read once here, and later command updates do not change it.
            toolTip.SetToolTip(this, command.ToolTipTitle);

            Visible = command.Visible;

            command.Updated += Command_Updated;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Hovered || Selected)
            {
                // Pressed uses the selected tab colour. A hovered or checked button that is not
                // pressed uses the hover colour.
                using (SolidBrush brush = new SolidBrush(Down ? MetroTheme.ColorTable.TabSelectedColor : MetroTheme.ColorTable.TabHoverColor))
                {
                    Rectangle rectangle = new Rectangle(1, 1, Width - 2, Height - 2);

                    e.Graphics.FillRectangle(brush, rectangle);

                    // Each edge line stops 2 pixels short of the corners, and the fill is inset by
                    // 1, so the four corner pixels stay unpainted.
                    using (Pen pen = new Pen(brush.Color))
                    {
                        e.Graphics.DrawLine(pen, 2, 0, Width - 3, 0);
                        e.Graphics.DrawLine(pen, 2, Height - 1, Width - 3, Height - 1);

                        e.Graphics.DrawLine(pen, 0, 2, 0, Height - 3);
                        e.Graphics.DrawLine(pen, Width - 1, 2, Width - 1, Height - 3);
                    }
                }
            }

            if (command.Image != null)
            {
                // Integer division centres the image and rounds odd leftovers toward the top-left.
                // A 16 pixel image in the 39 pixel width lands at x 11.
                e.Graphics.DrawImage(command.Image, new Point((Width - command.Image.Width) / 2, (Height - command.Image.Height) / 2));
            }
        }


        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);

            if (command.Visible
                && command.Enabled)
            {
                command.Execute();
            }

            // Pressed state is cleared after every click, whether or not the command ran.
            Down = false;
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);

            Hovered = true;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);

            Hovered = false;
            Down = false;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);

            Down = true;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            if (disposing)
            {
                // Unsubscribing stops the command from calling into this disposed control and from
                // keeping it reachable.
                command.Updated -= Command_Updated;
                toolTip.Dispose();
            }
        }



        private void Command_Updated(object sender, CommandEventArgs e)
        {
            Visible = command.Visible;
            Enabled = command.Enabled;

            Invalidate();
        }
    }
}
