/*
 * Draws a checkbox itself: the glyph comes from a sprite strip of 13×13 cells and the caption is
 * drawn through gdi32 calls. OnPaint paints the parent-facing background, then the glyph, then the
 * text. The glyph cell depends on Checked, CheckState, Enabled, design mode and a live cursor test
 * against the window handle. The mouse overrides call Invalidate so that hover and press changes
 * repaint at once. While base.OnMouseUp runs, the inmouseup flag makes the glyph show the opposite
 * of Checked. Tooltip text is passed to a replaceable IToolTipProvider.
 */
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    public class CheckBoxEx : CheckBox
    {
        /// <summary>
        /// True only while base.OnMouseUp runs; DoDrawButton reads it and inverts Checked for any
        /// paint that happens then.
        /// </summary>
        bool inmouseup = false;

        /// <summary>
        /// UserPaint with double buffering sends all drawing through OnPaint. A transparent
        /// BackColor lets the background paint in OnPaint show what lies behind the control.
        /// </summary>
        public CheckBoxEx()
        {
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.EnableNotifyMessage, true);
            BackColor = Color.Transparent;
            TabStop = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            using (PaintEventArgs args = new PaintEventArgs(e.Graphics, ClientRectangle))
            {
                // The background is painted first over the whole ClientRectangle, because the
                // glyph and text are drawn on top of it without clearing.
                InvokePaintBackground(this, args);
            }
            DoDrawButton(e.Graphics);
            DoDrawTextGdi32(e.Graphics, Text);
        }
        void DoDrawButton(Graphics g)
        {
            bool Checked = this.Checked;

            // Inside OnMouseUp the base class toggles the check state, so the inverted value is
            // what the glyph shows during that call.
            if (inmouseup)
            {
                Checked = !Checked;
            }

            int imageoffsetx = 0;
            int imageoffsety = 0;
            int imagewidth = 13;
            int imageHeight = 13;
            int posX = 0;
            int posY = 0;

            // Later checks override earlier ones, so the priority is design mode, then
            // indeterminate, then pressed, then hover, then checked. Example: checked and hovered
            // but not pressed gives 39; pressing the button changes it to 52.
            if (Enabled)
            {
                if (Checked)
                {
                    imageoffsetx = 13;
                }
                if (Checked && IsMouseInControl)
                {
                    imageoffsetx = 39;
                }
                if (!Checked && IsMouseInControl)
                {
                    imageoffsetx = 26;
                }
                if (IsMouseDown)
                {
                    imageoffsetx = 52;
                }

                if (CheckState == CheckState.Indeterminate)
                {
                    imageoffsetx = 65;
                }

                // In the designer, hover and press are ignored and only the plain checked or
                // unchecked cell is shown.
                if (IDE.DesignMode)
                {
                    if (Checked)
                    {
                        imageoffsetx = 13;
                    }
                    else
                    {
                        imageoffsetx = 0;
                    }
                }
            }
            else
            {
                // Disabled cells start at 78 in the strip; the hover and press states are not used
                // here.
                imageoffsetx = 78;

                if (Checked)
                {
                    imageoffsetx = 91;
                }

                if (CheckState == CheckState.Indeterminate)
                {
                    imageoffsetx = 117;
                }

                if (IDE.DesignMode)
                {
                    if (Checked)
                    {
                        imageoffsetx = 91;
                    }
                    else
                    {
                        imageoffsetx = 78;
                    }
                }
            }

            // Vertical centring is the default, and only the Top and Bottom cases replace it.
            // Example: height 22 gives (22 - 13) / 2 = 4.
            posY = ClientRectangle.Top + (ClientRectangle.Height - imageHeight) / 2;
            switch (CheckAlign)
            {
                case ContentAlignment.TopLeft:
                    posY = ClientRectangle.Top + 2;
                    posX = 0;
                    break;
                case ContentAlignment.TopCenter:
                    posY = ClientRectangle.Top + 2;
                    posX = ClientRectangle.Left + (ClientRectangle.Width - imagewidth) / 2;
                    break;
                case ContentAlignment.TopRight:
                    posY = ClientRectangle.Top + 2;
                    // Right alignment keeps a 1 px gap at the right edge; a width of 100 gives 100
                    // - 13 - 1 = 86.
                    posX = ClientRectangle.Width - imagewidth - 1;
                    break;
                case ContentAlignment.MiddleLeft:
                    posX = 0;
                    break;
                case ContentAlignment.MiddleCenter:
                    posX = ClientRectangle.Left + (ClientRectangle.Width - imagewidth) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    posX = ClientRectangle.Width - imagewidth - 1;
                    break;
                case ContentAlignment.BottomLeft:
                    posX = 0;
                    posY = ClientRectangle.Height - imageHeight - 1;
                    break;
                case ContentAlignment.BottomCenter:
                    posX = ClientRectangle.Left + (ClientRectangle.Width - imagewidth) / 2;
                    posY = ClientRectangle.Height - imageHeight - 1;
                    break;
                case ContentAlignment.BottomRight:
                    posX = ClientRectangle.Width - imagewidth - 1;
                    posY = ClientRectangle.Height - imageHeight - 1;
                    break;
            }
            if (Enabled)
            {
                // If CheckBoxImage is null, no glyph is drawn, but the text is still painted.
                if (CheckBoxImage != null)
                {
                    g.DrawImage(CheckBoxImage, new Rectangle(posX, posY, imagewidth, imageHeight), new Rectangle(imageoffsetx, imageoffsety, imagewidth, imageHeight), GraphicsUnit.Pixel);
                }
            }
            else
            {
                using (ImageAttributes attr = new ImageAttributes())
                {
                    // The first three rows mix red, green and blue with the weights 0.3, 0.59 and
                    // 0.11 into one grey value for each channel. The fourth row scales alpha to
                    // 60%, so the disabled glyph looks grey and faded.
                    ColorMatrix greyMatrix = new ColorMatrix(new float[][]
                        {
                            new float[]{0.3f, 0.3f, 0.3f, 0, 0},
                            new float[]{.59f, .59f, .59f, 0, 0},
                            new float[]{.11f, .11f, .11f, 0, 0},
                            new float[]{0, 0, 0, 0.6f, 0},
                            new float[]{0, 0, 0, 0, 1}
                        });
                    attr.SetColorMatrix(greyMatrix);
                    if (CheckBoxImage != null)
                        g.DrawImage(CheckBoxImage, new Rectangle(posX, posY, imagewidth, imageHeight), imageoffsetx, imageoffsety, imagewidth, imageHeight, GraphicsUnit.Pixel, attr);
                }
            }
        }

        /// <summary>
        /// Loaded once for all instances from a manifest resource in the assembly that defines
        /// Painter.
        /// </summary>
        private static readonly Image bmp =
           Image.FromStream(Assembly.GetAssembly(typeof(Painter)).GetManifestResourceStream("Zaldaren.Drawing.Resources.CheckBox.png"));
        /// <summary>
        /// Subclasses can override this to supply another strip; it must use the same cell layout,
        /// with cells 13 px wide at the offsets chosen in DoDrawButton.
        /// </summary>
        protected virtual Image CheckBoxImage
        {
            get
            {
                return bmp;
            }
        }

        void DoDrawTextGdi32(Graphics g, string text)
        {
            DrawTextFlags flags = DrawTextFlags.DT_WORDBREAK;
            // DT_HIDEPREFIX keeps the ampersand mnemonic unrendered when keyboard cues are off,
            // while the ampersand itself is still not drawn.
            if (!ShowKeyboardCues)
            {
                flags |= DrawTextFlags.DT_HIDEPREFIX;
            }
            Rectangle rc = ClientRectangle;
            if (TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.BottomCenter)
            {
                flags |= DrawTextFlags.DT_CENTER;
            }
            else if (TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.BottomRight)
            {
                flags |= DrawTextFlags.DT_RIGHT;
            }
            // The text area always starts 17 px from the left edge to clear the glyph, whatever
            // CheckAlign is.
            rc.Width -= 17;
            rc.Offset(17, 0);
            if (TextAlign == ContentAlignment.BottomLeft || TextAlign == ContentAlignment.BottomCenter || TextAlign == ContentAlignment.BottomRight)
            {
                flags |= DrawTextFlags.DT_BOTTOM;
            }
            else if (TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.MiddleRight)
            {
                // A DT_CALCRECT pass measures the text without drawing it, and its return value is
                // used as the text height. Example: rc height 22 and a text height of 14 move the
                // text down by 4.
                rc.Offset(0, (rc.Height - gdi32.DrawText(g, text, Font, ForeColor, rc, flags | DrawTextFlags.DT_CALCRECT)) / 2);
            }
            if (Enabled)
            {
                gdi32.DrawText(g, text, Font, ForeColor, rc, flags);
                if (Focused && ShowFocusCues)
                {
                    Size sz = gdi32.CalcTextSize(g, text, Font);
                    // The focus rectangle starts at x = 16 and adds 5 px to the measured text
                    // width and 2 px to its height. It is built from the single-line size from
                    // CalcTextSize, so wrapped text is not fully enclosed.
                    rc = new Rectangle(16, rc.Top - 1, sz.Width + 5, sz.Height + 2);
                    ControlPaint.DrawFocusRectangle(g, rc);
                }
            }
            else
            {
                gdi32.DrawText(g, text, Font, SystemColors.GrayText, rc, flags);
            }

        }

        /// <summary>
        /// The try/finally makes sure the flag is cleared even if base.OnMouseUp throws, so later
        /// paints show the real state.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            inmouseup = true;
            try
            {
                base.OnMouseUp(mevent);
            }
            finally
            {
                inmouseup = false;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Invalidate();
        }
        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            Invalidate();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Invalidate();
        }

        private bool IsMouseInControl
        {
            get
            {
                // This compares the top-level window under the cursor with this control's handle.
                // It is false when another window, including a child window, covers that point.
                return ((IntPtr)user32.WindowFromPoint(new POINT(Control.MousePosition)) == Handle);
            }
        }

        private bool IsMouseDown
        {
            get
            {
                // Only the left button held alone counts; if the left and right buttons are both
                // held, the result is false.
                return IsMouseInControl && (Control.MouseButtons == MouseButtons.Left);
            }
        }
        protected override void CreateHandle()
        {
            base.CreateHandle();
            // The UserMouse and UserPaint styles are set again once the handle exists.
            SetStyle(ControlStyles.UserMouse | ControlStyles.UserPaint, true);
        }
        protected override Size DefaultSize
        {
            get
            {
                return new Size(100, 22);
            }
        }

        /// <summary>
        /// The provider is taken from ZaldarenApplication when each instance is created, and it is
        /// kept out of designer serialization.
        /// </summary>
        IToolTipProvider tooltipprovider = ZaldarenApplication.ToolTipProvider;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public IToolTipProvider ToolTipProvider { get { return tooltipprovider; } set { tooltipprovider = value; } }

        string tooltip = string.Empty;
        /// <summary>
        /// The tooltip to be displayed
        /// </summary>
        [DefaultValue("")]
        public string Tooltip
        {
            get { return tooltip; }
            set
            {
                // The value is always stored. It is passed to the provider only at run time and
                // only when a provider is set, so a provider assigned later does not receive
                // earlier text.
                tooltip = value;
                if (IDE.DesignMode == false)
                {
                    if (ToolTipProvider != null)
                        ToolTipProvider.SetToolTip(this, value, false);
                }
            }
        }
    }
}
