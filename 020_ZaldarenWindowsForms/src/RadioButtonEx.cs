/*
 * Draws a radio button by hand. A 13-pixel glyph is cut from a shared sprite image by checked,
 * hover, pressed and enabled state, and text is drawn with gdi32.DrawText. OnPaint fills the
 * background first. DoDrawButton then places the glyph by CheckAlign, and DoDrawTextGdi32 lays out
 * the text by TextAlign, shifted right by TextOffset. Hover and pressed state are never stored:
 * they are read from the live cursor and mouse buttons at paint time. For that reason the mouse
 * overrides and the WM_MOUSEMOVE handling only call Invalidate.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;

namespace Zaldaren.Windows.Forms
{
    public sealed class RadioButtonEx : RadioButton
    {
        /// <summary>
        /// Taken once per instance when the control is built, so replacing
        /// ZaldarenApplication.ToolTipProvider later does not reach controls that already exist.
        /// </summary>
        private IToolTipProvider tooltipprovider = ZaldarenApplication.ToolTipProvider;
        private string tooltip = string.Empty;
        /// <summary>
        /// Horizontal shift in pixels applied to the text rectangle whatever CheckAlign is, so by
        /// default the text clears a glyph drawn at the left edge.
        /// </summary>
        private int textOffset = 19;
        /// <summary>
        /// Sprite strip shared by every instance and loaded once for the type; each 13x13 state
        /// cell sits at x = 0, 13, 26, 39, 52 or 65.
        /// </summary>
        private static readonly Image bmp = Image.FromStream(Assembly.GetExecutingAssembly().GetManifestResourceStream("Zaldaren.Windows.Forms.Resources.RadioButton.png"));

        public RadioButtonEx()
        {
            // Double buffering with all painting done in WM_PAINT avoids flicker from the frequent
            // invalidations caused by mouse movement.
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            BackColor = Color.Transparent;
            TabStop = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The background covers the full client rectangle and must come first, because
            // painting it after the glyph or text would cover them.
            using (var pe = new PaintEventArgs(e.Graphics, ClientRectangle))
            {
                InvokePaintBackground(this, pe);
            }

            DoDrawButton(e.Graphics);
            DoDrawTextGdi32(e.Graphics, Text);
        }

        private void DoDrawButton(Graphics g)
        {
            var nWidth = 13;
            var nHeight = 13;
            var nLeft = 0;
            var nTop = 0;
            var imageTop = 0;
            var imageLeft = 0;

            // Later checks override earlier ones, so pressed beats hover and hover beats plain.
            // IsMouseDown implies IsMouseInControl, so a checked button held down ends at 65, not
            // 52.
            if (Checked)
            {
                imageLeft = 39;
            }

            if (Checked && IsMouseInControl)
            {
                imageLeft = 52;
            }

            if (Checked && IsMouseDown)
            {
                imageLeft = 65;
            }

            // NON CHECKED BUTTONS STATES
            if (!Checked && IsMouseInControl)
            {
                imageLeft = 13;
            }

            if (!Checked && IsMouseDown)
            {
                imageLeft = 26;
            }

            // Design mode ignores the live mouse and shows only the plain unchecked (0) or checked
            // (39) cell.
            if (IDE.DesignMode)
            {
                if (Checked)
                {
                    imageLeft = 39;
                }
                else
                {
                    imageLeft = 0;
                }
            }

            //define draw location
            nTop = ClientRectangle.Top + (ClientRectangle.Height - nHeight) / 2;
            // Vertical centring is the default, kept by the Middle cases; at the default 100x22
            // size the glyph top is (22 - 13) / 2 = 4. Right and bottom alignments leave a
            // one-pixel margin, so a 100-pixel-wide control puts the glyph at x = 100 - 13 - 1 =
            // 86.
            switch (CheckAlign)
            {
                case ContentAlignment.TopLeft:
                    nTop = ClientRectangle.Top;
                    nLeft = 0;
                    break;
                case ContentAlignment.TopCenter:
                    nTop = ClientRectangle.Top;
                    nLeft = ClientRectangle.Left + (ClientRectangle.Width - nWidth) / 2;
                    break;
                case ContentAlignment.TopRight:
                    nTop = ClientRectangle.Top;
                    nLeft = ClientRectangle.Width - nWidth - 1;
                    break;
                case ContentAlignment.MiddleLeft:
                    nLeft = 0;
                    break;
                case ContentAlignment.MiddleCenter:
                    nLeft = ClientRectangle.Left + (ClientRectangle.Width - nWidth) / 2;
                    break;
                case ContentAlignment.MiddleRight:
                    nLeft = ClientRectangle.Width - nWidth - 1;
                    break;
                case ContentAlignment.BottomLeft:
                    nLeft = 0;
                    nTop = ClientRectangle.Height - nHeight - 1;
                    break;
                case ContentAlignment.BottomCenter:
                    nLeft = ClientRectangle.Left + (ClientRectangle.Width - nWidth) / 2;
                    nTop = ClientRectangle.Height - nHeight - 1;
                    break;
                case ContentAlignment.BottomRight:
                    nLeft = ClientRectangle.Width - nWidth - 1;
                    nTop = ClientRectangle.Height - nHeight - 1;
                    break;
            }

            if (Enabled)
            {
                g.DrawImage(bmp,
                    new Rectangle(nLeft, nTop, nWidth, nHeight),
                    new Rectangle(imageLeft, imageTop, nWidth, nHeight),
                    GraphicsUnit.Pixel);
            }
            else
            {
                using (var disabledImageAttributes = new ImageAttributes())
                {
                    // Each output colour channel becomes 0.3 R + 0.59 G + 0.11 B of the source,
                    // giving a grey glyph. Alpha is scaled to 60 percent, so the disabled glyph is
                    // also faded.
                    var imageAttributesMatrix = new ColorMatrix(new[]{new[] { 0.3f, 0.3f, 0.3f, 0.000f, 0.000f},
                                            new[] { 0.59f, 0.59f, 0.59f, 0.000f, 0.000f},
                                            new[] { 0.11f, 0.11f, 0.11f, 0.000f, 0.000f},
                                            new[] { 0.000f, 0.000f, 0.000f, 0.600f, 0.000f},
                                            new[] { 0.000f, 0.000f, 0.000f, 0.000f, 1.000f}
                    });

                    //set the image attributes color matrix
                    disabledImageAttributes.SetColorMatrix(imageAttributesMatrix);

                    //disabled the image
                    g.DrawImage(
                        bmp, //original image
                        new Rectangle(nLeft, nTop, nWidth, nHeight),   //destination rectangle
                        imageLeft,
                        imageTop,     //source rectangle x and y location
                        nWidth,    //source rectangle width
                        nHeight,   //source rectangle height
                        GraphicsUnit.Pixel,
                        disabledImageAttributes); //image attributes
                }
            }
        }

        private void DoDrawTextGdi32(Graphics g, string text)
        {
            // use same size rect as used in drawing checkbox
            DrawTextFlags flags = DrawTextFlags.WordBreak;
            // HidePrefix is added only while keyboard cues are hidden, so mnemonic display follows
            // ShowKeyboardCues.
            if (!ShowKeyboardCues)
            {
                flags |= DrawTextFlags.HidePrefix;
            }

            var rect = ClientRectangle;

            if (TextAlign == ContentAlignment.TopCenter || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.BottomCenter)
            {
                flags |= DrawTextFlags.CenterHorizontal;
            }
            else if (TextAlign == ContentAlignment.TopRight || TextAlign == ContentAlignment.MiddleRight || TextAlign == ContentAlignment.BottomRight)
            {
                flags |= DrawTextFlags.Right;
            }

            // The shift applies to every alignment, so centred and right-aligned text are also
            // laid out in a rectangle moved TextOffset pixels to the right.
            rect.Offset(TextOffset, 0);
            if (TextAlign == ContentAlignment.BottomLeft || TextAlign == ContentAlignment.BottomCenter || TextAlign == ContentAlignment.BottomRight)
            {
                flags |= DrawTextFlags.Bottom;
            }
            else if (TextAlign == ContentAlignment.MiddleLeft || TextAlign == ContentAlignment.MiddleCenter || TextAlign == ContentAlignment.MiddleRight)
            {
                // Only middle alignment is centred by hand. The Measure pass returns the text
                // height, so a 22 pixel control with 14 pixel text shifts down by (22-14)/2 = 4.
                rect.Offset(0, (rect.Height - gdi32.DrawText(g, text, Font, ForeColor, rect, (flags | DrawTextFlags.Measure))) / 2);
            }

            if (Enabled)
            {
                // Draw Text
                gdi32.DrawText(g, text, Font, ForeColor, rect, flags);
                // The focus rectangle starts at x = 16 whatever TextOffset or TextAlign is. It
                // begins one pixel above the text rectangle's top after any centring, and is sized
                // from CalcTextSize plus 5 pixels wide and 2 high.
                if (Focused && ShowFocusCues)
                {
                    var size = gdi32.CalcTextSize(g, text, Font);
                    rect = new Rectangle(16, rect.Top - 1, size.Width + 5, size.Height + 2);
                    ControlPaint.DrawFocusRectangle(g, rect);
                }
            }
            else
            {
                // Draw Disabled Text
                gdi32.DrawText(g, text, Font, SystemColors.GrayText, rect, flags);
            }
        }

        /// <summary>
        /// Each mouse override repaints after the base handler, so the glyph picks up the hover or
        /// pressed cell computed from live mouse state; leaving must repaint too, or the hover cell
        /// stays drawn.
        /// </summary>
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

        /// <summary>
        /// Compares the window under the screen cursor with this control's handle. A window
        /// covering the control therefore counts as outside, even when the cursor lies within the
        /// control's bounds.
        /// </summary>
        private bool IsMouseInControl => (IntPtr)user32.WindowFromPoint(new POINT(MousePosition)) == Handle;

        /// <summary>
        /// Pressed means the left button is held while the cursor is over this control; other
        /// buttons never select the pressed cell.
        /// </summary>
        private bool IsMouseDown => IsMouseInControl && MouseButtons == MouseButtons.Left;

        protected override void WndProc(ref Message m)
        {
            // Repaints on every raw WM_MOUSEMOVE before normal processing, in addition to the
            // OnMouseMove override.
            if (m.Msg == 0x0200) //WM_MOUSEMOVE
            {
                Invalidate();
            }

            base.WndProc(ref m);
        }

        protected override void CreateHandle()
        {
            base.CreateHandle();
            // UserPaint routes drawing through OnPaint above, and UserMouse makes the control
            // handle mouse input itself. Both styles are set again each time a handle is created.
            base.SetStyle(ControlStyles.UserMouse | ControlStyles.UserPaint, true);
        }

        protected override Size DefaultSize => new Size(100, 22);

        public IToolTipProvider ToolTipProvider
        {
            get => tooltipprovider;
            set => tooltipprovider = value;
        }

        public string Tooltip
        {
            get => tooltip;
            set
            {
                tooltip = value;

                // Text is forwarded only at run time and only if a provider exists at that moment;
                // assigning ToolTipProvider afterwards does not re-send the stored text.
                if (!IDE.DesignMode && ToolTipProvider != null)
                {
                    ToolTipProvider.SetToolTip(this, value, false);
                }

            }
        }

        /// <summary>
        /// Hidden from the property grid and never written by the designer serializer, so only code
        /// can change it.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int TextOffset
        {
            get => textOffset;
            set => textOffset = value;
        }
    }
}
