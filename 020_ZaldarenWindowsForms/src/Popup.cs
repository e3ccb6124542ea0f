/*
 * Gives a borderless top-level window a hand-drawn frame (title row, close button, corner gripper
 * or bottom resize strip, per PopupBorderStyle) and dismisses it on Escape, Alt, outside clicks,
 * deactivation or an application switch. The static Show overloads position the window, attach an
 * owner and make it visible. WndProc routes non-client messages to handlers that size, paint and
 * hit-test the frame. SizeFromClientSize, WMNCCalcSize and PaintNC repeat the same row heights and
 * must change together. Dismissal goes through CancelPopup, which raises PopupCancel and, unless
 * vetoed, lets ClosePopup hide the window and raise PopupClosed.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Zaldaren.Dialogs;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using Gdi32 = Zaldaren.Runtime.InteropServices.gdi32;
using Marshal = System.Runtime.InteropServices.Marshal;
using User32 = Zaldaren.Runtime.InteropServices.user32;
using UxTheme = Zaldaren.Runtime.InteropServices.UxTheme;

namespace Zaldaren.Windows.Forms
{
    [DialogAnalyticsIgnore]
    public class Popup : Form, IMessageFilter
    {
        /// <summary>
        /// The top bit is set, so the value only fits in an int through an unchecked cast;
        /// CreateParams assigns it as the whole window style, replacing every other style bit.
        /// </summary>
        protected const int WS_POPUP = unchecked((int)0x80000000);
        /// <summary>
        /// ORed into the window class style by CreateParams, and only outside design mode.
        /// </summary>
        protected const int CS_DROPSHADOW = 0x20000;

        private readonly Container components;
        /// <summary>
        /// The close button is not a child control: it is painted into the non-client area and
        /// driven by the hit-test and mouse handlers, and its State picks which image frame is
        /// drawn.
        /// </summary>
        private readonly PopupCloseButton closebutton = new PopupCloseButton(CaptionButtonStyle.Close);
        private bool showtitle = true;
        private bool showclosebutton;
        private PopupBorderStyle popupborderstyle = PopupBorderStyle.Sizeable;

        /// <summary>
        /// AutoHide is set before InitializeComponent, so a new popup dismisses itself on
        /// deactivation or outside clicks unless a caller turns it off.
        /// </summary>
        public Popup()
        {
            this.AutoHide = true;
            InitializeComponent();

            // These styles make the client area paint only in WM_PAINT through a back buffer; the
            // frame is painted separately by PaintNC.
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
        }

        /// <summary>
        /// Hidden from the property grid but otherwise passes straight through; InitializeComponent
        /// sets None because the frame is drawn by hand.
        /// </summary>
        [Browsable(false)]
        public new FormBorderStyle FormBorderStyle
        {
            get
            {
                return base.FormBorderStyle;
            }

            set
            {
                base.FormBorderStyle = value;
            }
        }

        /// <summary>
        /// Runs base first, then covers the clipped area with the theme window colour, so that
        /// colour wins over BackColor.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
            base.OnPaintBackground(pevent);

            using (SolidBrush backgroundBrush = new SolidBrush(MetroTheme.ColorTable.WindowColor))
            {
                pevent.Graphics.FillRectangle(backgroundBrush, pevent.ClipRectangle);
            }
        }

        public event PopupClosedEventHandler PopupClosed;
        public event PopupCancelEventHandler PopupCancel;

        /// <summary>
        /// Reads the static showing flag, which is shared by every Popup rather than tracking one
        /// instance.
        /// </summary>
        public static bool Showing => showing;

        public bool ShowTitle
        {
            get { return showtitle; }
            set
            {
                if (showtitle != value)
                {
                    showtitle = value;
                    FrameChanged();
                }
            }
        }

        public bool ShowCloseButton
        {
            get
            {
                return showclosebutton;
            }

            set
            {
                if (showclosebutton != value)
                {
                    showclosebutton = value;

                    closebutton.Visible = showclosebutton;

                    FrameChanged();
                }
            }
        }

        public PopupBorderStyle PopupBorderStyle
        {
            get { return popupborderstyle; }
            set
            {
                if (popupborderstyle != value)
                {
                    popupborderstyle = value;
                    FrameChanged();
                }
            }
        }

        /// <summary>
        /// Re-applying the current client size makes SetClientSizeCore recompute the outer size
        /// with the new row heights; before the handle exists there is nothing to resize.
        /// </summary>
        private void FrameChanged()
        {
            if (this.IsHandleCreated)
            {
                SetClientSizeCore(this.ClientSize.Width, this.ClientSize.Height);
            }
        }

        /// <summary>
        /// When true, WMNCActivate cancels the popup on deactivation and PreFilterMessage cancels
        /// it on any mouse press outside its window rectangle.
        /// </summary>
        public bool AutoHide
        {
            get;
            set;
        }
        
        protected virtual void OnPopupClosed(PopupClosedEventArgs e)
        {
            if (this.PopupClosed != null)
            {
                this.PopupClosed(this, e);
            }
        }

        protected virtual void OnPopupCancel(PopupCancelEventArgs e)
        {
            if (this.PopupCancel != null)
            {
                this.PopupCancel(this, e);
            }
        }

        /// <summary>
        /// Places the popup at a screen location and shows it without activation logic of its own.
        /// The popup must not already be disposed, and owner must have a usable handle.
        /// </summary>
        public static void Show(Popup popup, Form owner, Point location)
        {
            popup.StartPosition = FormStartPosition.Manual;

            popup.Location = location;

            showing = true;

            // Reading popup.Handle creates the native window if it does not exist yet, so
            // OnHandleCreated and its message filter registration run before the window is shown.
            User32.SetWindowLongPtr(popup.Handle, -8, owner.Handle);
            User32.ShowWindow(popup.Handle, ShowWindow.SW_SHOWNORMAL);

            // Each call adds the static handler again; it only clears showing, so repeated
            // subscriptions just repeat that assignment.
            popup.Closed += popup_Closed;

            ZaldarenApplication.ToolTipProvider.Hide();
        }

        /// <summary>
        /// Opens the popup under a control, flipping it above when it would run off the bottom of
        /// the control's screen. Example: a control at screen Y 900 that is 20 tall and a 300-high
        /// popup on a screen ending at 1080 gives Y 920; 920+300 &gt; 1080, so Y becomes 920-320 =
        /// 600 and the popup's bottom meets the control's top.
        /// </summary>
        public static void Show(Popup popup, Form owner, Control control)
        {
            Screen s = Screen.FromControl(control);
            Point pos = control.PointToScreen(new Point(0, control.Height));

            if (pos.Y + popup.Height > s.Bounds.Bottom)
            {
                pos.Y -= control.Height + popup.Height;
            }

            // The right edge is clamped rather than flipped, so the popup's right side lines up
            // with the screen edge.
            if (pos.X + popup.Width > s.Bounds.Right)
            {
                pos.X = s.Bounds.Right - popup.Width;
            }

            Popup.Show(popup, owner, pos);
        }

        /// <summary>
        /// The type needs a public parameterless constructor and must derive from Popup; otherwise
        /// Activator or the cast throws.
        /// </summary>
        public static void Show(Type popupType, Form owner, Point location)
        {
            Popup popup = (Popup)Activator.CreateInstance(popupType);
            Popup.Show(popup, owner, location);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }

                closebutton.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            AutoScaleMode = AutoScaleMode.None;
            AutoScaleBaseSize = new Size(5, 14);
            BackColor = Color.FromArgb(250, 250, 250);
            ClientSize = new Size(345, 266);
            ControlBox = false;
            Font = new DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Regular, GraphicsUnit.Pixel, 1);
            FormBorderStyle = FormBorderStyle.None;
            MinimumSize = new Size(345, 119);
            Name = "Popup";
            ShowInTaskbar = false;
            Text = "Popup";
            TopLevel = false;
        }

        /// <summary>
        /// Runs each time a native handle is made. The message filter added here is removed in
        /// OnHandleDestroyed, so a recreated handle registers it again.
        /// </summary>
        protected override void OnHandleCreated(EventArgs e)
        {
            if (VisualStyles.Theme.ThemesEnabled)
            {
                UxTheme.SetWindowTheme(Handle, "", "");
            }

            // The ghosting switch applies to the whole process, not only to this window.
            User32.DisableProcessWindowsGhosting();

            base.OnHandleCreated(e);

            if (!Zaldaren.Configuration.IDE.DesignMode)
            {
                Application.AddMessageFilter(this);
            }

            // ShowCloseButton may have been set before the handle existed, so the button's
            // visibility is synced here.
            closebutton.Visible = this.ShowCloseButton;
        }

        /// <summary>
        /// Any key combination that includes Alt cancels the popup, and the key is still handed on
        /// to base processing.
        /// </summary>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            if ((keyData & Keys.Alt) > 0)
            {
                CancelPopup();
            }

            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Escape is consumed (true is returned) after cancelling, so it does not reach other
        /// handlers.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                CancelPopup();
                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnHandleDestroyed(EventArgs e)
        {
            if (!Zaldaren.Configuration.IDE.DesignMode)
            {
                Application.RemoveMessageFilter(this);
            }

            base.OnHandleDestroyed(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);

            this.Invalidate();
        }

        /// <summary>
        /// Base sizing knows nothing about the custom title and bottom rows, so the outer size is
        /// recomputed and both sizes are recorded together through UpdateBounds.
        /// </summary>
        protected override void SetClientSizeCore(int x, int y)
        {
            base.SetClientSizeCore(x, y);
            Size = SizeFromClientSize(x, y);

            base.UpdateBounds(
                Location.X, Location.Y, Size.Width, Size.Height, x, y);
        }

        /// <summary>
        /// Mirrors the frame that WMNCCalcSize carves out: 2 pixels per side, a 20-pixel title row
        /// for Sizeable or Fixed when ShowTitle is set, and a bottom row of 11 for Sizeable or 10
        /// for Vertical. None adds only the border.
        /// </summary>
        private Size SizeFromClientSize(int x, int y)
        {
            const int titlePaddingHeight = 20;
            const int bottomPaddingHeight = 11;
            int titleRowHeight = 0;
            int bottomRowHeight = 0;

            if (this.PopupBorderStyle == PopupBorderStyle.Sizeable)
            {
                if (this.ShowTitle)
                {
                    titleRowHeight = titlePaddingHeight;
                }

                bottomRowHeight = bottomPaddingHeight;
            }
            else
            {
                if (this.PopupBorderStyle == PopupBorderStyle.Fixed)
                {
                    if (this.ShowTitle)
                    {
                        titleRowHeight = titlePaddingHeight;
                    }
                }
                else
                {
                    if (this.PopupBorderStyle == PopupBorderStyle.Vertical)
                    {
                        bottomRowHeight = 10;
                    }
                }
            }

            // Example: the default 345x266 client with a Sizeable, titled frame gives 349 x
            // (266+4+20+11) = 349x301.
            return new Size(x + 4, y + 4 + titleRowHeight + bottomRowHeight);
        }

        public virtual void ClosePopup()
        {
            this.ClosePopup(false);
        }

        /// <summary>
        /// Hide keeps the form alive for reuse, and since Hide raises no Closed event, showing is
        /// cleared here by hand.
        /// </summary>
        public virtual void ClosePopup(bool cancelled)
        {
            this.Hide();

            showing = false;

            OnPopupClosed(new PopupClosedEventArgs(this, cancelled));
        }

        /// <summary>
        /// A PopupCancel handler can set Cancel to keep the popup open; otherwise it closes with
        /// Cancelled set to true.
        /// </summary>
        public virtual void CancelPopup()
        {
            PopupCancelEventArgs e = new PopupCancelEventArgs(this);

            OnPopupCancel(e);

            if (!e.Cancel)
            {
                ClosePopup(true);
            }
        }

        /// <summary>
        /// Set by Show and cleared by ClosePopup, WMActivateApp and the Closed handler.
        /// </summary>
        private static bool showing;

        /// <summary>
        /// A 13x13 square in the window's bottom-right corner, in window-relative coordinates.
        /// Example: a 349x301 window gives (336, 288, 13, 13).
        /// </summary>
        private Rectangle GripperRect
        {
            get
            {
                RECT wRect = RECT.Empty;
                user32.GetWindowRect(this.Handle, ref wRect);

                return new Rectangle(wRect.Width - 13, wRect.Height - 13, 13, 13);
            }
        }

        /// <summary>
        /// Default processing runs first, then its result is replaced. Checks go in priority order:
        /// close button, title row (the top 20 window pixels, which drag the window), Sizeable
        /// corner gripper, Vertical bottom strip. Everything else, and every point when the style
        /// is None, reports client area.
        /// </summary>
        private void WMNCHitTest(ref Message m)
        {
            this.DefWndProc(ref m);

            // The message carries screen coordinates; PointToWindow makes them relative to the
            // window's top-left corner, the same space as the button bounds and the gripper.
            Point location = this.PointToWindow(MessageParameter.ToPoint(m.LParam));

            HitTestCode code = HitTestCode.HTCLIENT;

            if (this.PopupBorderStyle == PopupBorderStyle.None)
            {
                code = HitTestCode.HTCLIENT;
            }
            else
            {
                if (this.ShowTitle && closebutton.Visible && closebutton.Bounds.Contains(location))
                {
                    code = closebutton.HitTestCode;
                }
                else
                {
                    if (this.ShowTitle && location.Y <= 20)
                    {
                        code = HitTestCode.HTCAPTION;
                    }
                    else
                    {
                        if (this.PopupBorderStyle == PopupBorderStyle.Sizeable && GripperRect.Contains(location))
                        {
                            code = HitTestCode.HTBOTTOMRIGHT;
                        }
                        else
                        {
                            // Example: in a 300-high Vertical window, points with Y above 290
                            // report the bottom edge, so only vertical resizing is offered.
                            if (this.PopupBorderStyle == PopupBorderStyle.Vertical && location.Y > this.Height - 10)
                            {
                                code = HitTestCode.HTBOTTOM;
                            }
                        }
                    }
                }
            }

            m.Result = new IntPtr((int)code);
        }

        /// <summary>
        /// Repaints just the button straight onto the window DC, without a full frame repaint. If
        /// no DC is returned, nothing is drawn.
        /// </summary>
        private void DrawButton(PopupCloseButton button)
        {
            IntPtr hdc = User32.GetDCEx(this.Handle, new IntPtr(1), (DeviceContextValues.Window | DeviceContextValues.Cache | DeviceContextValues.ClipSiblings | DeviceContextValues.IntersectRgn));

            if (hdc != IntPtr.Zero)
            {
                using (Graphics g = Graphics.FromHdc(hdc))
                {
                    button.Paint(g);
                }

                user32.ReleaseDC(this.Handle, hdc);
            }
        }

        /// <summary>
        /// Repaints only when the state actually changes, so moving within the button does not
        /// redraw it each time. A Pressed button stays pressed while the pointer remains over it.
        /// </summary>
        private void WMNCMouseMove(ref Message m)
        {
            this.DefWndProc(ref m);
            Point location = this.PointToWindow(MessageParameter.ToPoint(m.LParam));

            if (closebutton.Visible && closebutton.Bounds.Contains(location))
            {
                if (closebutton.State != CaptionButtonState.Hover && closebutton.State != CaptionButtonState.Pressed)
                {
                    closebutton.State = CaptionButtonState.Hover;
                    DrawButton(closebutton);
                }
            }
            else
            {
                // No hovering going on, so reset
                if (closebutton.State != CaptionButtonState.Normal)
                {
                    closebutton.State = CaptionButtonState.Normal;
                    DrawButton(closebutton);
                }
            }
        }

        private void WMNCMouseLeave(ref Message m)
        {
            this.DefWndProc(ref m);

            // No hovering going on, so reset
            if (closebutton.State != CaptionButtonState.Normal)
            {
                closebutton.State = CaptionButtonState.Normal;
                DrawButton(closebutton);
            }
        }

        private bool ReleaseButton(PopupCloseButton button)
        {
            button.State = CaptionButtonState.Normal;
            DrawButton(button);

            return true;
        }

        private bool PushButton(PopupCloseButton button)
        {
            button.State = CaptionButtonState.Pressed;
            DrawButton(button);

            return true;
        }

        /// <summary>
        /// A press on the close area marks the button pressed and skips default processing; any
        /// other press goes to default processing, which handles caption drags and resizing.
        /// </summary>
        private void WMNCLButtonDown(ref Message m)
        {
            Point location = this.PointToWindow(MessageParameter.ToPoint(m.LParam));

            if ((long)m.WParam.ToInt64() == (long)HitTestCode.HTCLOSE)
            {
                this.PushButton(closebutton);
            }
            else
            {
                this.DefWndProc(ref m);
            }

            m.Result = User32.TRUE;
        }

        private Point PointToWindow(Point p)
        {
            RECT wrect = RECT.Empty;
            user32.GetWindowRect(this.Handle, ref wrect);

            p.Offset(-wrect.Left, -wrect.Top);

            return p;
        }

        /// <summary>
        /// Releasing over the close area restores the button's look and then goes through
        /// CancelPopup, so PopupCancel handlers can still keep the popup open.
        /// </summary>
        private void WMNCLButtonUp(ref Message m)
        {
            this.DefWndProc(ref m);
            Point location = this.PointToWindow(MessageParameter.ToPoint(m.LParam));

            if ((long)m.WParam.ToInt64() == (long)HitTestCode.HTCLOSE)
            {
                if (this.ReleaseButton(closebutton))
                {
                    if (!Zaldaren.Configuration.IDE.DesignMode)
                    {
                        CancelPopup();
                    }
                }
            }
            else
            {
                this.DefWndProc(ref m);
            }
        }

        /// <summary>
        /// On activation the owner is told to stay drawn as active, so the owner's caption does not
        /// look inactive while the popup has focus. The frame is then repainted in full.
        /// </summary>
        protected virtual void WMNCActivate(ref Message m)
        {
            this.DefWndProc(ref m);

            if (m.WParam == new IntPtr(1))
            {
                if (this.Owner != null)
                {
                    user32.SendMessage(this.Owner.Handle, Messages.WM_NCACTIVATE, (IntPtr)1, IntPtr.Zero);
                }
            }

            PaintNC(m.HWnd, new IntPtr(1));
            m.Result = User32.TRUE;

            // Deactivation with AutoHide set dismisses the popup. This is the path taken when
            // focus moves to another window in the same application.
            if (this.AutoHide && m.WParam == IntPtr.Zero)
            {
                this.CancelPopup();
            }
        }

        private void WMSetText(ref Message m)
        {
            this.DefWndProc(ref m);

            PaintNC(m.HWnd, new IntPtr(1));
        }

        /// <summary>
        /// When the application loses activation, the owner is drawn as inactive and the popup is
        /// cancelled. This only happens for popups that have an owner.
        /// </summary>
        private void WMActivateApp(ref Message m)
        {
            this.DefWndProc(ref m);

            if (m.WParam == IntPtr.Zero && this.Owner != null)
            {
                showing = false;

                user32.SendMessage(this.Owner.Handle, Messages.WM_NCACTIVATE, IntPtr.Zero, IntPtr.Zero);

                this.CancelPopup();
            }
        }

        /// <summary>
        /// Shrinks the proposed window rectangle to the client rectangle using the same row heights
        /// as SizeFromClientSize. It then moves the close button to the right end of the title row.
        /// </summary>
        private void WMNCCalcSize(ref Message m)
        {
            const int titlePaddingHeight = 20;
            const int bottomPaddingHeight = 11;
            int titleRowHeight = 0;
            int bottomRowHeight = 0;

            int width = this.Width;

            if (this.PopupBorderStyle == PopupBorderStyle.Sizeable)
            {
                if (this.ShowTitle)
                {
                    titleRowHeight = titlePaddingHeight;
                }

                bottomRowHeight = bottomPaddingHeight;
            }
            else
            {
                if (this.PopupBorderStyle == PopupBorderStyle.Fixed)
                {
                    if (this.ShowTitle)
                    {
                        titleRowHeight = titlePaddingHeight;
                    }
                }
                else
                {
                    if (this.PopupBorderStyle == PopupBorderStyle.Vertical)
                    {
                        bottomRowHeight = 10;
                    }
                }
            }

            // With wParam FALSE, lParam points to one RECT, which is edited in place.
            if (m.WParam == User32.FALSE)
            {
                RECT rectangle = (RECT)m.GetLParam(typeof(RECT));
                rectangle.Inflate(-2, -2);
                rectangle.Top = rectangle.Top + titleRowHeight;
                rectangle.Bottom = rectangle.Bottom - bottomRowHeight;
                width = rectangle.Width;

                Marshal.StructureToPtr(rectangle, m.LParam, false);
            }
            else
            {
                // With wParam TRUE, lParam points to the NCCALCSIZE_PARAMS block, and only its
                // first rectangle is adjusted.
                if (m.WParam == User32.TRUE)
                {
                    NCCALCSIZE_PARAMS calc_size = (NCCALCSIZE_PARAMS)m.GetLParam(typeof(NCCALCSIZE_PARAMS));
                    calc_size.rgrc0.Inflate(-2, -2);
                    calc_size.rgrc0.Top = calc_size.rgrc0.Top + titleRowHeight;
                    calc_size.rgrc0.Bottom = calc_size.rgrc0.Bottom - bottomRowHeight;

                    width = calc_size.rgrc0.Width;
                    Marshal.StructureToPtr(calc_size, m.LParam, false);
                }
            }

            // Example: a 349-wide window leaves a client width of 345, so the 17-wide button gets
            // X = 345 - (6+17-2) = 324. With any other wParam the width is this.Width instead.
            if (this.closebutton != null)
            {
                this.closebutton.Bounds.X = width - (6 + this.closebutton.Bounds.Width - 2);
            }

            // Zero tells the system to keep the client area at the top-left of the new rectangle.
            m.Result = IntPtr.Zero;
        }

        private void WMNCPaint(ref Message m)
        {
            this.PaintNC(m.HWnd, m.WParam);

            m.Result = User32.TRUE;
        }

        /// <summary>
        /// Draws the whole frame into a memory bitmap and copies it to a window DC whose clip
        /// region leaves out the client rectangle. The client content is therefore never painted
        /// over.
        /// </summary>
        private void PaintNC(IntPtr hwnd, IntPtr hrgn)
        {
            RECT windowRect = RECT.Empty;
            if (!user32.GetWindowRect(hwnd, ref windowRect))
            {
                return;
            }

            // The rectangle is rebuilt at the origin because drawing happens in window-relative
            // coordinates. A zero width or height ends the call before any DC is fetched.
            Rectangle window = new Rectangle(0, 0, windowRect.Width, windowRect.Height);
            if (window.Width == 0 || window.Height == 0)
            {
                return;
            }

            const int titlePaddingHeight = 20;
            const int bottomPaddingHeight = 11;
            int titleRowHeight = 0;
            int bottomRowHeight = 0;

            if (this.PopupBorderStyle == PopupBorderStyle.Sizeable)
            {
                if (this.ShowTitle)
                {
                    titleRowHeight = titlePaddingHeight;
                }

                bottomRowHeight = bottomPaddingHeight;
            }
            else
            {
                if (this.PopupBorderStyle == PopupBorderStyle.Fixed)
                {
                    if (this.ShowTitle)
                    {
                        titleRowHeight = titlePaddingHeight;
                    }
                }
                else
                {
                    if (this.PopupBorderStyle == PopupBorderStyle.Vertical)
                    {
                        bottomRowHeight = 10;
                    }
                }
            }

            Bitmap image = null;

            if (this.PopupBorderStyle == PopupBorderStyle.None)
            {
                image = (Bitmap)Resources.GetSharedImage("PopupNoBorder.png");
            }
            else
            {
                if (this.PopupBorderStyle == PopupBorderStyle.Vertical)
                {
                    image = (Bitmap)Resources.GetSharedImage("PopupVertical.png");
                }
                else
                {
                    if (this.ShowTitle)
                    {
                        image = (Bitmap)Resources.GetSharedImage("Popup.png");
                    }
                    else
                    {
                        image = (Bitmap)Resources.GetSharedImage("PopupNoTitle.png");
                    }
                }
            }

            // The client rectangle in screen coordinates, using the same 2-pixel border and row
            // heights that WMNCCalcSize subtracted.
            IntPtr region = gdi32.CreateRectRgn(windowRect.Left + 2, windowRect.Top + (2 + titleRowHeight), windowRect.Right - 2, windowRect.Bottom - (2 + bottomRowHeight));
            IntPtr hdc = IntPtr.Zero;

            // A value of 1 means the whole frame is repainted, so the client region is excluded
            // directly. Otherwise the update region minus the client region becomes the clip.
            if (hrgn == new IntPtr(1))
            {
                hdc = user32.GetDCEx(hwnd, region, DeviceContextValues.Window | DeviceContextValues.Cache | DeviceContextValues.ClipSiblings | DeviceContextValues.ExcludeRgn | DeviceContextValues.UseStyle);
            }
            else
            {
                gdi32.CombineRgn(region, hrgn, region, RegionCombineMode.RGN_DIFF);
                hdc = User32.GetDCEx(hwnd, region, DeviceContextValues.Window | DeviceContextValues.Cache | DeviceContextValues.ClipSiblings | DeviceContextValues.IntersectRgn | DeviceContextValues.UseStyle);
            }

            if (hdc == IntPtr.Zero)
            {
                return;
            }

            // The bitmap is the full window size and is first filled from the screen DC, so the
            // final copy back leaves unchanged pixels as they were.
            IntPtr memdc = gdi32.CreateCompatibleDC(new HandleRef(this, hdc));
            IntPtr membmp = gdi32.CreateCompatibleBitmap(new HandleRef(this, hdc), window.Width, window.Height);

            try
            {
                IntPtr oldbmp = gdi32.SelectObject(memdc, membmp);
                gdi32.BitBlt(new HandleRef(this, memdc), 0, 0, window.Width, window.Height, new HandleRef(this, hdc), 0, 0, RasterOp.SRCCOPY);

                using (Graphics g = Graphics.FromHdc(memdc))
                {
                    // One frame image is stretched over the entire window; its choice depends on
                    // the border style and ShowTitle, and the extra pieces below are drawn over
                    // it.
                    ImagingHelper.StretchDraw(g, window, new Rectangle(Point.Empty, image.Size), image);

                    if (this.PopupBorderStyle == PopupBorderStyle.Vertical)
                    {
                        Image gripper = Resources.GetSharedImage("PopupVerticalGripper.png");
                        g.DrawImage(
                            gripper,
                            new Rectangle((window.Width - gripper.Width) / 2, window.Bottom - 6, gripper.Width, gripper.Height),
                            0,
                            0,
                            gripper.Width,
                            gripper.Height,
                            GraphicsUnit.Pixel);
                    }

                    if (this.PopupBorderStyle == PopupBorderStyle.Fixed)
                    {
                        Bitmap imageb = (Bitmap)Resources.GetSharedImage("PopupNoBorder.png");
                        // Fixed frames replace their bottom 13 rows with the bottom 13 rows of the
                        // borderless image.
                        Rectangle bottomdestRect = new Rectangle(window.Left, window.Bottom - 13, window.Width, 13);
                        Rectangle bottomsrcRect = new Rectangle(0, imageb.Height - 13, imageb.Width, 13);

                        ImagingHelper.StretchDraw(g, bottomdestRect, bottomsrcRect, imageb);
                    }

                    if (this.ShowTitle)
                    {
                        using (StringFormat titleFormat = new StringFormat())
                        {
                            titleFormat.Trimming = StringTrimming.EllipsisCharacter;
                            titleFormat.LineAlignment = StringAlignment.Center;
                            titleFormat.Alignment = StringAlignment.Near;
                            titleFormat.FormatFlags |= StringFormatFlags.NoWrap;

                            // The title text starts 10 pixels in and is centred vertically in a
                            // 21-pixel strip on one line, with an ellipsis when it is too long.
                            Rectangle txtRect = new Rectangle(10, 1, window.Width - 10, 21);
                            using (Font titleFont = new DeviceIndependentFont(MetroTheme.Fontname, 8.25f, FontStyle.Bold, GraphicsUnit.Pixel, 1))
                            {
                                g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.ClearTypeGridFit;
                                g.DrawString(Text, titleFont, Brushes.Black, txtRect, titleFormat);
                            }
                        }

                        // Draw the close button.
                        if (this.closebutton.Visible)
                        {
                            closebutton.Paint(g);
                        }
                    }
                }

                // Blt the changes to the screen DC.
                gdi32.BitBlt(new HandleRef(this, hdc), 0, 0, window.Width, window.Height, new HandleRef(this, memdc), 0, 0, RasterOp.SRCCOPY);

                // Cleanup.
                gdi32.SelectObject(new HandleRef(this, memdc), new HandleRef(this, oldbmp));
            }
            finally
            {
                gdi32.DeleteObject(membmp);
                gdi32.DeleteDC(new HandleRef(this, memdc));

                if (region != IntPtr.Zero)
                {
                    gdi32.DeleteObject(region);
                }

                if (hdc != IntPtr.Zero)
                {
                    user32.ReleaseDC(hwnd, hdc);
                }
            }
        }

        /// <summary>
        /// Every message listed here is fully handled and never reaches base.WndProc.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            switch ((Messages)m.Msg)
            {
                case Messages.WM_NCCALCSIZE:
                    this.WMNCCalcSize(ref m);
                    return;
                case Messages.WM_NCPAINT:
                    this.WMNCPaint(ref m);
                    return;
                case Messages.WM_SETTEXT:
                    this.WMSetText(ref m);
                    return;
                // Returning 1 reports the background as erased; painting is done by
                // OnPaintBackground in WM_PAINT.
                case Messages.WM_ERASEBKGND:
                    m.Result = new IntPtr(1);
                    return;
                case Messages.WM_NCHITTEST:
                    this.WMNCHitTest(ref m);
                    return;
                case Messages.WM_NCMOUSEMOVE:
                    this.WMNCMouseMove(ref m);
                    return;
                case Messages.WM_NCMOUSELEAVE:
                    this.WMNCMouseLeave(ref m);
                    return;
                case Messages.WM_NCLBUTTONDOWN:
                    this.WMNCLButtonDown(ref m);
                    return;
                case Messages.WM_NCLBUTTONUP:
                    this.WMNCLButtonUp(ref m);
                    return;
                case Messages.WM_NCACTIVATE:
                    this.WMNCActivate(ref m);
                    return;
                case Messages.WM_ACTIVATEAPP:
                    this.WMActivateApp(ref m);
                    return;
                // These two are answered with zero and not passed on, so default handling never
                // draws over the custom frame.
                case Messages.WM_NCUAHDRAWCAPTION:
                    m.Result = IntPtr.Zero;
                    return;
                case Messages.WM_NCUAHDRAWFRAME:
                    m.Result = IntPtr.Zero;
                    return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Parent is cleared so the window is top-level even though InitializeComponent sets
        /// TopLevel to false. In the designer it becomes a visible child instead.
        /// </summary>
        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams createparams = base.CreateParams;

                createparams.Parent = IntPtr.Zero;
                createparams.ExStyle = 0x0080 | 0x0008;

                if (Zaldaren.Configuration.IDE.DesignMode)
                {
                    createparams.Style = unchecked((int)(WindowStyles.WS_CHILD | WindowStyles.WS_VISIBLE));
                }
                else
                {
                    if (this.ShouldUsePopupStyle)
                    {
                        createparams.Style = WS_POPUP;
                    }
                }

                // set dropshadow flag
                if (!Zaldaren.Configuration.IDE.DesignMode)
                {
                    createparams.ClassStyle |= CS_DROPSHADOW;
                }

                return createparams;
            }
        }

        /// <summary>
        /// Subclasses return false to keep the base window style instead of a plain popup style.
        /// </summary>
        protected virtual bool ShouldUsePopupStyle
        {
            get { return true; }
        }

        /// <summary>
        /// Watches mouse presses across the whole application while the popup is visible. It
        /// returns false on every path, so a click that closes the popup still reaches its target.
        /// </summary>
        public virtual bool PreFilterMessage(ref Message m)
        {
            if (Zaldaren.Configuration.IDE.DesignMode)
            {
                return false;
            }

            if (this.Visible)
            {
                Messages msg = (Messages)m.Msg;

                switch (msg)
                {
                    case Messages.WM_NCLBUTTONDOWN:
                    case Messages.WM_NCRBUTTONDOWN:
                    case Messages.WM_NCMBUTTONDOWN:
                    case Messages.WM_LBUTTONDOWN:
                    case Messages.WM_RBUTTONDOWN:
                    case Messages.WM_MBUTTONDOWN:

                        if (this.AutoHide)
                        {
                            RECT wrect = RECT.Empty;
                            user32.GetWindowRect(new HandleRef(this, this.Handle), ref wrect);
                            Rectangle screen = wrect.ToRectangle();

                            Point pt = MessageParameter.ToPoint(m.LParam);

                            // Non-client presses already carry screen coordinates, but client
                            // presses are relative to the window they target and must be converted
                            // first.
                            if (msg == Messages.WM_LBUTTONDOWN || msg == Messages.WM_RBUTTONDOWN || msg == Messages.WM_MBUTTONDOWN)
                            {
                                ClientToScreen(m.HWnd, ref pt);
                            }

                            if (screen.Contains(pt) == false)
                            {
                                this.CancelPopup();
                            }
                        }

                        break;
                }
            }

            return false;
        }

        [DllImport("user32.dll")]
        private static extern bool ClientToScreen(IntPtr hWnd, ref Point lpPoint);

        /// <summary>
        /// Shared by every popup passed to Show; it only clears the static showing flag.
        /// </summary>
        private static void popup_Closed(object sender, EventArgs e)
        {
            showing = false;
        }
    }
}
