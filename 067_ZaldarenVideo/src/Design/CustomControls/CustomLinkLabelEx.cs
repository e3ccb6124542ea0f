/*
 * Shows a link-styled label: an optional image at the left edge and one line of text after
 * LeftMargin, drawn through GDI in a colour and underline chosen from the enabled and hover state.
 * It can be bound to an ICommand, whose Updated event copies Enabled, Visible and Text onto the
 * control and whose Execute runs on a click or on Space and Enter. Hover is decided by
 * IsMouseInControl, which is used both for the cursor change in WndProc and by DrawText. With
 * AutoSize on, the width follows the measured text.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;

namespace Zaldaren.Video.Design.CustomControls
{
    [ToolboxItem(false)]
    public sealed class CustomLinkLabelEx : Panel, ICommandControl
    {
        private int leftmargin = 23;
        private bool autosize = true;
        private string text = string.Empty;
        private LinkBehavior linkbehaviour = LinkBehavior.HoverUnderline;

        private ICommand command;
        private Image image;


        [Browsable(false)]
        public ICommand Command
        {
            get
            {
                return command;
            }
            // Moves the Updated subscription from the old command to the new one and syncs at once
            // by calling the handler, so the control shows the command's state before its first
            // Updated event. Assigning the same command does nothing.
            set
            {
                if (command != value)
                {
                    if (!ReferenceEquals(command, null))
                    {
                        command.Updated -= command_Updated;
                    }

                    command = value;

                    if (!ReferenceEquals(command, null))
                    {
                        command.Updated += command_Updated;
                        command_Updated(command, new CommandEventArgs(command));
                    }
                }
            }
        }

        [Category("Appearance")]
        public Image Image
        {
            get
            {
                // An image set on the control takes priority; otherwise the command's image is
                // shown.
                if ((image == null) && (command != null))
                {
                    return this.Command.Image;
                }
                else
                {
                    return image;
                }
            }
            set
            {
                if (image != value)
                {
                    if (!ReferenceEquals(image, null))
                        image.Dispose();

                    // Stores a private copy so the caller may dispose its image; the previous copy
                    // is disposed here. A null value clears the image.
                    image = value == null ? null : new Bitmap(value);
                    Invalidate();
                }
            }
        }

        [Category("Layout")]
        public int LeftMargin
        {
            get
            {
                return leftmargin;
            }
            set
            {
                if (leftmargin != value)
                {
                    leftmargin = value;
                    RecalcWidth();
                    Invalidate();
                }
            }
        }

        public Color TextColor
        {
            get;
            set;
        }

        public Color HoverTextColor
        {
            get;
            set;
        }

        public Color DisabledTextColor
        {
            get;
            set;
        }

        [Browsable(true)]
        public bool AutoSize
        {
            get
            {
                return autosize;
            }
            set
            {
                if (autosize != value)
                {
                    autosize = value;
                    RecalcWidth();
                    Invalidate();
                }
            }
        }

        public bool DrawDisabledImage
        {
            get;
            set;
        }

        protected override Size DefaultSize
        {
            get
            {
                return new Size(80, 24);
            }
        }

        /// <summary>
        /// Setting Command to null removes the Updated subscription; only the private image copy is
        /// disposed, never the command's image.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Command = null;

                if (!ReferenceEquals(image, null))
                {
                    image.Dispose();
                    image = null;
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The getter always reports Transparent, whatever was assigned; the setter still passes
        /// the value to the base control.
        /// </summary>
        public override Color BackColor
        {
            get
            {
                return Color.Transparent;
            }
            set
            {
                base.BackColor = value;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            if (Image != null)
            {
                using (ImageAttributes imageAttributes = new ImageAttributes())
                {
                    // grayscale image if disabled
                    if (!Enabled && DrawDisabledImage)
                    {

                        ColorMatrix matrix = new ColorMatrix(new float[][] 
                        {
                            new float[]{0.3f,0.3f,0.3f,0.0f,0.0f},
                            new float[]{0.59f,0.59f,0.59f,0.0f,0.0f},
                            new float[]{0.11f,0.11f,0.11f,0.0f,0.0f},
                            new float[]{0.0f,0.0f,0.0f,1.0f,0.0f,0.0f},
                            new float[]{0.0f,0.0f,0.0f,0.0f,1.0f,0.0f},
                            new float[]{0.0f,0.0f,0.0f,0.0f,0.0f,1.0f}
                        });

                        imageAttributes.SetColorMatrix(matrix);
                    }
                    // The image is drawn at its own size at x 0 and centred vertically, so a
                    // 16-pixel image in a 24-pixel control starts at y 4. Without a matrix set,
                    // the ImageAttributes leave the colours unchanged.
                    e.Graphics.DrawImage(Image, new Rectangle(0, (Height - Image.Height)/2, Image.Width, Image.Height), 0, 0, Image.Width, Image.Height, GraphicsUnit.Pixel, imageAttributes);
                }
            }

            // The text rectangle starts after LeftMargin: at the default width 80 and margin 23,
            // the text gets x 23 and width 57.
            Rectangle textRect = ClientRectangle;
            textRect.X += LeftMargin;
            textRect.Width -= LeftMargin;
            DrawText(e.Graphics, textRect);
        }

        [Browsable(true)]
        public override string Text
        {
            get
            {
                if ((!ReferenceEquals(command, null)))
                {
                    return Command.Text;
                }
                else
                {
                    return text;
                }
            }
            set
            {
                if (text != value)
                {
                    text = value;
                    RecalcWidth();
                    Invalidate();
                }
            }
        }

        [Browsable(true)]
        public LinkBehavior LinkBehavior
        {
            get
            {
                return linkbehaviour;
            }
            set
            {
                if (linkbehaviour != value)
                {
                    linkbehaviour = value;
                    Invalidate();
                }
            }
        }

        public CustomLinkLabelEx()
        {
            DisabledTextColor = SystemColors.GrayText;
            HoverTextColor = ZaldarenColors.LinkColor;
            TextColor = ZaldarenColors.LinkColor;
            DrawDisabledImage = true;

            // SupportsTransparentBackColor allows the Transparent back colour, and Selectable lets
            // the control take focus, so key handling and the focus rectangle apply.
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.DoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            SetStyle(ControlStyles.Selectable, true);

            BackColor = Color.Transparent;
        }

        /// <summary>
        /// Space or Enter without modifiers raise a click, which runs the bound command through
        /// OnClick, and returning true ends processing of the key. Other keys, including
        /// Shift+Enter, go to the base handler.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Space || keyData == Keys.Enter)
            {
                InvokeOnClick(this, EventArgs.Empty);
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Assigns the cursor only when it differs from the one needed.
        /// </summary>
        private void UpdateCursor()
        {
            bool containsCursor = IsMouseInControl;

            if (containsCursor && this.Cursor != Cursors.Hand)
                this.Cursor = Cursors.Hand;

            if (!containsCursor && this.Cursor != Cursors.Default)
                this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Width is the measured text width plus LeftMargin plus 6, never below LeftMargin + 6, and
        /// capped so the control ends at the parent's client right edge. Example: text 50 and
        /// margin 23 give 79; with the parent's right edge at 300 and Left at 250 the cap is 50, so
        /// Width becomes 50.
        /// </summary>
        private void RecalcWidth()
        {
            if (!autosize)
                return;

            SizeF size = TextSize;

            int width = size.ToSize().Width + LeftMargin + 6;

            if (!ReferenceEquals(Parent, null))
            {
                int maxWidth = Parent.ClientRectangle.Right - Left;
                int desiredMaxWidth = Math.Max(width, LeftMargin + 6);
                Width = Math.Min(desiredMaxWidth, maxWidth);
            }
            else
            {
                Width = Math.Max(width, LeftMargin + 6);
            }
        }

        /// <summary>
        /// Returning 1 for WM_ERASEBKGND reports the background as erased, so no erase pass paints
        /// between buffered frames. Focus and mouse move or leave messages refresh the cursor and
        /// repaint for the hover state, then still reach the base procedure.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch ((Zaldaren.Runtime.InteropServices.Messages)m.Msg)
            {
                case Zaldaren.Runtime.InteropServices.Messages.WM_ERASEBKGND:
                    m.Result = new IntPtr(1);
                    return;

                case Zaldaren.Runtime.InteropServices.Messages.WM_SETFOCUS:
                case Zaldaren.Runtime.InteropServices.Messages.WM_KILLFOCUS:
                case Zaldaren.Runtime.InteropServices.Messages.WM_MOUSEMOVE:
                case Zaldaren.Runtime.InteropServices.Messages.WM_MOUSELEAVE:
                    UpdateCursor();
                    Invalidate();
                    break;
            }

            base.WndProc(ref m);
        }

        private void DrawText(Graphics g, Rectangle rect)
        {
            // Colour priority: disabled first, then hover, then the normal text colour.
            Color color;

            if (!Enabled)
                color = DisabledTextColor;
            else
            {
                if (IsMouseInControl)
                    color = HoverTextColor;
                else
                    color = TextColor;
            }

            if (((IsMouseInControl && this.LinkBehavior == LinkBehavior.HoverUnderline)) || this.LinkBehavior == LinkBehavior.AlwaysUnderline)
            {
                // An underlined copy of the font is built for each such paint and disposed
                // afterwards.
                using (Font font = new Font(this.Font.Name, this.Font.Size, FontStyle.Underline))
                {
                    // The Graphics cannot be used while its HDC is held; ReleaseHdc in finally
                    // hands it back even if DrawText throws.
                    IntPtr hdc = g.GetHdc();

                    try
                    {
                        gdi32.DrawText(hdc, this.Text, font, color,
                            rect, DrawTextFlags.VerticalCenter | DrawTextFlags.SingleLine | DrawTextFlags.EndEllipsis);
                    }
                    finally
                    {
                        g.ReleaseHdc(hdc);
                    }
                }
            }
            else
            {
                IntPtr hdc = g.GetHdc();

                try
                {
                    gdi32.DrawText(hdc, this.Text, this.Font, color,
                        rect, DrawTextFlags.VerticalCenter | DrawTextFlags.SingleLine | DrawTextFlags.EndEllipsis);
                }
                finally
                {
                    g.ReleaseHdc(hdc);
                }
            }

            // The focus rectangle is sized from the measured text, shifted 4 pixels left of the
            // text rectangle and placed 1 pixel above the vertically centred text top.
            if (this.Focused && this.ShowFocusCues)
            {
                SizeF size = TextRenderer.MeasureText(this.Text, this.Font);

                Rectangle focusRect = rect;
                focusRect.X -= 4;
                focusRect.Width = size.ToSize().Width - 4;
                focusRect.Height = size.ToSize().Height + 2;
                focusRect.Y = ((rect.Height - size.ToSize().Height) / 2) - 1;

                ControlPaint.DrawFocusRectangle(g, focusRect);
            }
        }

        private SizeF TextSize
        {
            get
            {
                return TextRenderer.MeasureText(this.Text, this.Font);
            }
        }

        /// <summary>
        /// The mouse counts as inside only when the window under the cursor is this control's own
        /// window and a 5×5 square at the cursor touches an area at text height, centred
        /// vertically, covering the margin, the text and 3 more pixels. Most of the blank area
        /// right of, above or below the text therefore does not count.
        /// </summary>
        public bool IsMouseInControl
        {
            get
            {
                POINT mousePositionRelativeToScreen = new POINT(Control.MousePosition);
                if (user32.WindowFromPoint(mousePositionRelativeToScreen) != this.Handle)
                    return false;
                Size textSize = TextSize.ToSize();
                Rectangle controlRect = new Rectangle(ClientRectangle.Left, ClientRectangle.Top + ((ClientRectangle.Height - textSize.Height) / 2), (textSize.Width + 3 + LeftMargin), textSize.Height);
                Point mousePointInControl = PointToClient((Point)mousePositionRelativeToScreen);
                return controlRect.IntersectsWith(new Rectangle(mousePointInControl.X, mousePointInControl.Y, 5, 5));
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // The command runs with this control as its only argument before Click subscribers are
            // raised.
            if ((!ReferenceEquals(Command, null)))
            {
                Command.Execute(new object[] { this });
            }
            base.OnClick(e);
        }

        private void command_Updated(object sender, CommandEventArgs e)
        {
            // Copies the command's state onto the control; setting Text also resizes it when
            // AutoSize is on.
            Enabled = e.Command.Enabled;
            Visible = e.Command.Visible;
            Text = e.Command.Text;

            //
            // Set up command ToolTip if one is providers
            //
            if (command.ToolTipProvider != null)
                e.Command.SetToolTip(this);

            Invalidate();
        }
    }
}
