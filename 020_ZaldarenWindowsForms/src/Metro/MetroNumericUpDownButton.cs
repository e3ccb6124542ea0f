/*
 * Draws one arrow button of MetroNumericUpDown entirely by hand. The background color follows the
 * mouse state, and the border lines and right-edge gradient follow the parent's focus or hover.
 * The arrow is built from four fixed pixel rows. Holding the left button starts a 100 ms timer
 * that raises Click on every tick once the hold passes 800 ms, giving auto-repeat. Hover changes
 * also invalidate the parent, so its border and the sibling button repaint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Utility;

namespace Zaldaren.Windows.Forms.Metro {
    [ToolboxItem(false)]
    [Browsable(false)]
    public class MetroNumericUpDownButton : Button {
        /// <summary>
        /// Milliseconds held in the current press, counted in 100 ms steps.
        /// </summary>
        private int tick;
        private System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
        /// <summary>
        /// Chooses the arrow's direction and the edges its border lines go on.
        /// </summary>
        private readonly bool isupbutton = true;

        public MetroNumericUpDownButton(Control parent, int width, int height, int top, int left, bool up) {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.DoubleBuffer | ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint, true);
            FlatStyle = FlatStyle.Flat;
            Width = width;
            Height = height;
            Top = top;
            Left = left;
            isupbutton = up;
            Parent = parent;

            timer.Interval = 100;
            timer.Enabled = false;
            timer.Tick += timer_Tick;
            // With TabStop off, tabbing reaches only the text box.
            TabStop = false;
        }

        protected override void Dispose(bool disposing) {
            // The timer is disposed after the base and then nulled.
            base.Dispose(disposing);
            if (disposing && timer != null) {
                timer.Dispose();
                timer = null;
            }
        }

        internal bool InControl => IsMouseInControl | IsMouseDown;

        /// <summary>
        /// The hover test compares window handles under the pointer instead of relying on mouse
        /// enter and leave events.
        /// </summary>
        private bool IsMouseInControl => user32.WindowFromPoint(new POINT(MousePosition)) == Handle;

        private bool IsMouseDown => IsMouseInControl && MouseButtons == MouseButtons.Left;

        private bool IsMouseInParent {
            get {
                // The parent-based tests return false when the parent is not a MetroNumericUpDown.
                var parent = Parent as MetroNumericUpDown;
                return parent != null && parent.IsMouseInControl;
            }
        }

        private bool IsParentFocused => Parent != null && Parent.ContainsFocus;

        private bool IsMouseInParentButton {
            get {
                var parent = Parent as MetroNumericUpDown;
                return parent != null && parent.IsMouseInButton;
            }
        }

        #region OnPaint

        protected override void OnPaint(PaintEventArgs e) {
            PaintBackground(e.Graphics);
            PaintBorder(e.Graphics);
            PaintArrow(e.Graphics);
        }

        private void PaintBackground(Graphics g) {
            using (var brush = new SolidBrush(BackGroundColor)) {
                g.FillRectangle(brush, ClientRectangle);
            }
        }

        private Color BackGroundColor {
            get {
                // The pressed state is checked before hover, since pressing requires the pointer
                // to be over the button.
                if (IsMouseDown) {
                    return MetroTheme.ColorTable.NumericUpDownButtonDownColor;
                }

                if (IsMouseInControl) {
                    return MetroTheme.ColorTable.NumericUpDownButtonHoverColor;
                }

                return MetroTheme.ColorTable.NumericUpDownButtonColor;
            }
        }

        private void PaintBorder(Graphics g) {
            var r = ClientRectangle;
            // The up button draws its inner edge on its bottom row and the down button on its top
            // row, so both lines face the other button; topHi and topLo shorten the left line at
            // the corners.
            var topforedge = isupbutton ? r.Bottom - 1 : r.Top;
            var topHi = isupbutton ? 1 : 0;
            var topLo = isupbutton ? 1 : 2;
            Color upper, lower;
            if (IsParentFocused) {
                upper = MetroTheme.ColorTable.TextBoxGradientFocusedEndColor;
                lower = MetroTheme.ColorTable.TextBoxGradientFocusedStartColor;
            } else if (IsMouseInParent) {
                upper = MetroTheme.ColorTable.TextBoxGradientHoverStartColor;
                lower = MetroTheme.ColorTable.TextBoxGradientHoverEndColor;
            } else {
                upper = MetroTheme.ColorTable.TextBoxGradientNormalStartColor;
                lower = MetroTheme.ColorTable.TextBoxGradientNormalEndColor;
            }

            // These two lines use the normal color in every state.
            using (var p = new Pen(MetroTheme.ColorTable.TextBoxGradientNormalStartColor)) {
                g.DrawLine(p, r.Left, topforedge, r.Right - 2, topforedge);
                g.DrawLine(p, r.Left, r.Top + topHi, r.Left, r.Bottom - topLo);
            }

            // The outer edge (top for up, bottom for down) uses the state colors.
            if (isupbutton) {
                using (var p = new Pen(upper)) {
                    g.DrawLine(p, r.Left, r.Top, r.Right, r.Top);
                }
            } else {
                using (var p = new Pen(lower)) {
                    g.DrawLine(p, r.Left, r.Bottom - 1, r.Right, r.Bottom - 1);
                }
            }

            var parentHeight = Parent.Bounds.Height;
            // The gradient spans the parent's height. With a parent 30 high and the down button at
            // Y 14, offset is -15, so the gradient runs from -15 to 16 in button coordinates,
            // which is parent rows -1 to 30; this is the span the up button's 0 to 31 covers, so
            // the two right edges read as one gradient.
            var offset = isupbutton ? 0 : -(parentHeight - Location.Y - 1);
            using (var b = new System.Drawing.Drawing2D.LinearGradientBrush(new Point(r.Right, offset), new Point(r.Right, parentHeight + offset + 1), upper, lower)) {
                using (var p = new Pen(b)) {
                    if (isupbutton) {
                        g.DrawLine(p, r.Right - 1, r.Top + 1, r.Right - 1, r.Bottom - 1);
                    } else {
                        g.DrawLine(p, r.Right - 1, r.Top, r.Right - 1, r.Bottom - 2);
                    }
                }
            }
        }

        #region Draw the arrow

        private void PaintArrow(Graphics g) {
            // The rows are fixed: the up arrow uses rows 4 to 7, widening downward; the down arrow
            // uses rows 10 to 7, widening upward; button height does not change them.
            if (isupbutton) {
                PaintArrowLine1(g, 4);
                PaintArrowLine2(g, 5);
                PaintArrowLine3(g, 6);
                PaintArrowLine4(g, 7);
            } else {
                PaintArrowLine1(g, 10);
                PaintArrowLine2(g, 9);
                PaintArrowLine3(g, 8);
                PaintArrowLine4(g, 7);
            }
        }

        private void PaintArrowLine1(Graphics g, int y) {
            using (var p = new Pen(Color.FromArgb(40, ArrowColor))) {
                // With Width 14, x is 6, so this row covers pixels 6 to 7; each later row widens
                // by one pixel on each side, with fainter outer pixels.
                var x = Width / 2 - 1;
                g.DrawLine(p, x, y, x + 1, y);
            }
        }

        private void PaintArrowLine2(Graphics g, int y) {
            using (var p = new Pen(Color.FromArgb(22, ArrowColor))) {
                var x = Width / 2 - 2;
                g.DrawLine(p, x, y, x + 3, y);
                x = Width / 2 - 1;
                p.Color = Color.FromArgb(98, ArrowColor);
                g.DrawLine(p, x, y, x + 1, y);
            }
        }

        private void PaintArrowLine3(Graphics g, int y) {
            using (var p = new Pen(Color.FromArgb(90, ArrowColor))) {
                var x = Width / 2 - 2;
                g.DrawLine(p, x, y, x + 3, y);
                x = Width / 2 - 1;
                p.Color = ArrowColor;
                g.DrawLine(p, x, y, x + 1, y);
            }
        }

        private void PaintArrowLine4(Graphics g, int y) {
            using (var p = new Pen(Color.FromArgb(61, ArrowColor))) {
                var x = Width / 2 - 3;
                g.DrawLine(p, x, y, x + 5, y);
                x = Width / 2 - 2;
                p.Color = ArrowColor;
                g.DrawLine(p, x, y, x + 3, y);
            }
        }

        private Color ArrowColor => Enabled ? MetroTheme.ColorTable.LabelTextColor : MetroTheme.ColorTable.ButtonDisabledTextColor;

        #endregion

        #endregion

        #region Value Members

        /// <summary>
        ///     This is not the cursor used when the mouse goes over this button.
        ///     It used to keep the cursor as a waiting cursor after Form Loading.
        /// </summary>
        public override Cursor Cursor {
            get {
                // The getter has a side effect: it clears UseWaitCursor on this button whenever
                // the application-wide wait cursor is off.
                if (UseWaitCursor && !Application.UseWaitCursor) {
                    UseWaitCursor = false;
                }

                return Cursors.Default;
            }
            set => base.Cursor = value;
        }

        #endregion

        #region Event Methods

        protected override void OnMouseDown(MouseEventArgs mevent) {
            base.OnMouseDown(mevent);
            // The count restarts with each press.
            tick = 0;
            timer.Enabled = true;
        }

        private void timer_Tick(object? sender, EventArgs e) {
            tick += 100;
            // The timer's first Click comes on the ninth tick (tick 900, about 900 ms), then on
            // every 100 ms tick until OnMouseUp stops the timer.
            if (tick > 800) {
                OnClick(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs mevent) {
            base.OnMouseUp(mevent);
            timer.Enabled = false;
        }

        protected override void OnMouseLeave(EventArgs e) {
            base.OnMouseLeave(e);
            Invalidate();
            if (Parent != null) {
                Parent.Invalidate();
            }
        }

        protected override void OnMouseEnter(EventArgs e) {
            base.OnMouseEnter(e);
            // The two buttons overlap by one pixel row, so the hovered one is brought to the front
            // to keep its border row visible; the parent is invalidated so its hover border
            // updates.
            BringToFront();
            Invalidate();
            if (Parent != null) {
                Parent.Invalidate();
            }
        }

        #endregion
    }
}
