/*
 * Draws a custom window frame for a dialog form, with its own caption, borders and caption
 * buttons, by handling the non-client window messages itself. WndProc routes each message to a
 * handler. The size calculation shrinks the client area by the borders and caption and lays out
 * the caption buttons. Hit testing turns a point into a button, resize, caption, border or client
 * code, and the mouse handlers use those codes to change button states and post system commands.
 * Painting is double-buffered: the borders are drawn first, then the caption. A static counter of
 * shown modal dialogs is published through a shared subject.
 */
using Zaldaren.Accessibility;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Drawing.Text;
using static Zaldaren.Instances;
using Zaldaren.Ribbon;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Win32;
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Security.Policy;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using TextBox = System.Windows.Forms.TextBox;

namespace Zaldaren.Windows.Forms.Metro
{
    /// <summary>
    /// Form base that paints its own frame. It needs no particular window style from callers,
    /// because the constructor and CreateParams set up the frame it draws.
    /// </summary>
    public class MetroForm : TrackedForm
    {
        private const int DefaultWidth = 486;
        private const int DefaultHeight = 545;
        /// <summary>
        /// Height of the caption strip in pixels. Frame sizing, hit testing and caption painting
        /// all read it through the overridable CaptionHeight.
        /// </summary>
        public const int DefaultCaptionHeight = 46;

        /// <summary>
        /// Thickness of the top, bottom and (by default) side frame. It is subtracted from the
        /// window rectangle on each side when the client area is computed.
        /// </summary>
        public const int BorderWidth = 3;
        private const int CustomIconOffset = 20;
        /// <summary>
        /// Used in three ways: the length of the corner resize zones in CalcHitTest, the size of
        /// the custom icon, and the base caption text indent.
        /// </summary>
        private const int Cornerwidth = 16;
        /// <summary>
        /// Side of the square zone at the bottom-right corner of a sizeable form that still resizes
        /// diagonally, even though it lies inside the border.
        /// </summary>
        private const int Gripwidth = 18;
        private const int CustomButtonGap = 10;
        private MetroCaptionButton closebutton;
        private MetroCaptionButton dockbutton;
        private MetroCaptionButton maxbutton;
        private MetroCaptionButton minbutton;
        private MetroCaptionButton restorebutton;
        private MetroCaptionButton customButton;
        /// <summary>
        /// Holds every caption button in insertion order: close, dock, maximize, minimize, restore,
        /// then any custom button. Hit testing returns the first visible button containing the
        /// point, so this order decides ties between overlapping buttons.
        /// </summary>
        private readonly System.Collections.Generic.List<MetroCaptionButton> captionbuttons = new System.Collections.Generic.List<MetroCaptionButton>();
        private ToolTipEx tooltip;
        private System.ComponentModel.IContainer components;

        protected virtual int CaptionHeight => DefaultCaptionHeight;
        protected virtual int CustomButtonAutoPopDelay => 5000;
        protected IMetroColorTable ColorTable => MetroTheme.ColorTable;

        protected virtual bool ObserveWhenShown => true;
        /// <summary>
        /// Last activation state reported by WM_NCACTIVATE. It is pushed to the border effect
        /// windows.
        /// </summary>
        bool active = false;

        protected virtual Action CollapseAction { get; set; }

        /// <summary>
        /// Stays null in design mode, so every publish uses the null-conditional call and the
        /// public observable is null there too.
        /// </summary>
        static readonly ISubject<ActiveDialogCount> whenActiveDialogCountChanged = IDE.DesignMode
            ? null
            : new Subject<ActiveDialogCount>();

        public static System.IObservable<ActiveDialogCount> WhenActiveDialogCountChanged =>
            whenActiveDialogCountChanged;

        /// <summary>
        /// Shared by all instances. It counts modal forms that have been shown and not yet closed;
        /// the per-instance shown flag makes sure each form decrements it at most once, and only
        /// after it has incremented it.
        /// </summary>
        static int activeDialogCount;
        bool shown;

        public System.Drawing.Image CustomIcon { get; set; }
        /// <summary>
        /// Counts only modal forms that opt in through ObserveWhenShown. For example, opening a
        /// modal dialog from another modal dialog publishes 1 and then 2, and closing the inner one
        /// publishes 1.
        /// </summary>
        protected override void OnShown(System.EventArgs e)
        {
            base.OnShown(e);
            if (Modal == false || ObserveWhenShown == false)
                return;
            activeDialogCount++;
            shown = true;
            whenActiveDialogCountChanged?.OnNext(ActiveDialogCount.Create(activeDialogCount));
        }

        /// <summary>
        /// Mirrors OnShown with the same conditions, plus the shown flag, so a form that never
        /// counted itself cannot lower the total. The count is clamped at zero before publishing.
        /// </summary>
        protected override void OnClosed(System.EventArgs e)
        {
            base.OnClosed(e);
            if (Modal == false || ObserveWhenShown == false || !shown)
                return;
            activeDialogCount--;
            shown = false;
            if (activeDialogCount < 0)
                activeDialogCount = 0;
            whenActiveDialogCountChanged?.OnNext(ActiveDialogCount.Create(activeDialogCount));
        }

        /// <summary>
        /// Walks down nested container controls to find the innermost active control. It stops and
        /// falls back to this form if the walk reaches another Form. When the focus is on a button
        /// other than AcceptButton, the base default-button update is skipped, so that button keeps
        /// its own default look.
        /// </summary>
        protected override void UpdateDefaultButton()
        {
            ContainerControl containerControl = this;
            while (containerControl.ActiveControl is ContainerControl)
            {
                containerControl = containerControl.ActiveControl as ContainerControl;
                if (containerControl is Form)
                {
                    containerControl = this;
                    break;
                }
            }

            if (containerControl.ActiveControl is System.Windows.Forms.IButtonControl &&
                (containerControl.ActiveControl as System.Windows.Forms.IButtonControl) !=
                AcceptButton)
                return; // IT HANDLE BUTTON
            base.UpdateDefaultButton();
        }

        [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
        protected override bool ProcessDialogKey(System.Windows.Forms.Keys keyData)
        {
            // Handles only Return with the bits under 0x60000 clear and the low 16 bits equal to
            // Return. Every other key goes to the base processing.
            if (((int)keyData & 0x60000) == 0 && ((int)keyData & 0xFFFF) == (int)System.Windows.Forms.Keys.Return)
            {
                // Focus cues are shown: a focused button under the innermost container is clicked
                // and the key is consumed. The key is consumed even when PerformClick is skipped
                // because the button is not a Control.
                if (ShowFocusCues)
                {
                    ContainerControl containerControl = this;
                    while (containerControl.ActiveControl is ContainerControl)
                    {
                        containerControl = containerControl.ActiveControl as ContainerControl;
                        if (containerControl is Form)
                        {
                            containerControl = this;
                            break;
                        }
                    }

                    var focusedControl = containerControl.ActiveControl as System.Windows.Forms.IButtonControl;
                    if (focusedControl != null && containerControl.ActiveControl.Focused)
                    {
                        var clickedControl = focusedControl as System.Windows.Forms.Control;
                        if (clickedControl != null)
                            focusedControl.PerformClick();
                        return true;
                    }
                }

                // With no focused button, Return clicks the accept button if there is one.
                // Otherwise the base dialog key handling runs.
                if (AcceptButton != null)
                {
                    AcceptButton.PerformClick();
                    return true;
                }
            }

            return base.ProcessDialogKey(keyData);
        }

        protected override CreateParams CreateParams
        {
            [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
            get
            {
                CreateParams createParams = base.CreateParams;
                // Clears the WS.DLGFRAME bits from the window style, so Windows does not add its
                // own dialog frame around the frame painted here.
                createParams.Style &= ~WS.DLGFRAME;
                return createParams;
            }
        }

        protected virtual bool RemoveClientHorizontalPadding => false;

        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(DefaultWidth, DefaultHeight);

        /// <summary>
        /// Converts the requested client size into the outer size using this form's frame metrics,
        /// not the system ones. It then reports both sizes to UpdateBounds, so ClientSize matches
        /// what WmNcCalcSize will later produce.
        /// </summary>
        protected override void SetClientSizeCore(int x, int y)
        {
            Size = SizeFromClientSize(x, y);
            UpdateBounds(Location.X, Location.Y, Size.Width, Size.Height, x, y);
        }

        /// <summary>
        /// The outer size adds the side border on both sides, plus the caption and both horizontal
        /// borders. Example: client 480 x 500 gives 486 x 552, or 482 x 552 when
        /// RemoveClientHorizontalPadding is true.
        /// </summary>
        Size SizeFromClientSize(int x, int y)
        {
            return new Size(x + GetHorizontalBorderWidth() * 2, y + (CaptionHeight + BorderWidth * 2));
        }

        /// <summary>
        /// Side border width: 1 pixel when the derived form asks to drop horizontal padding,
        /// otherwise BorderWidth. Sizing, client area calculation and the paint clip all use it.
        /// </summary>
        int GetHorizontalBorderWidth()
        {
            if (RemoveClientHorizontalPadding)
                return 1;
            return BorderWidth;
        }

        protected override Size SizeFromClientSize(Size clientSize)
        {
            return SizeFromClientSize(clientSize.Width, clientSize.Height);
        }

        /// <summary>
        /// Answers WM_NCCALCSIZE by shrinking the proposed window rectangle to the client area,
        /// then positions every caption button from the resulting client width. Example: a 486 x
        /// 545 window at (100,100) gets client LTRB (103,149,583,642), which is 480 x 493.
        /// </summary>
        private void WmNcCalcSize(ref Message m)
        {
            RECT clientRect = new RECT();
            // With wParam FALSE, lParam points to a single RECT that must be replaced in place by
            // the client rectangle.
            if (m.WParam == user32.FALSE)
            {
                Rectangle lpRect = (RECT)m.GetLParam(typeof(RECT));

                if (FormBorderStyle != FormBorderStyle.None)
                {
                    lpRect = Rectangle.FromLTRB(lpRect.Left + GetHorizontalBorderWidth(),
                        lpRect.Top + CaptionHeight + BorderWidth, lpRect.Right - GetHorizontalBorderWidth(),
                        lpRect.Bottom - BorderWidth);
                }

                Marshal.StructureToPtr(clientRect = RECT.FromRectangle(lpRect), m.LParam, false);

            }
            else if (m.WParam == user32.TRUE)
            {
                // With wParam TRUE, lParam holds NCCALCSIZE_PARAMS. The new window position comes
                // from its WINDOWPOS pointer when present, and from rgrc0 otherwise.
                NCCALCSIZE_PARAMS ncCalcSizeParams = (NCCALCSIZE_PARAMS)m.GetLParam(typeof(NCCALCSIZE_PARAMS));

                WINDOWPOS windowPositions = new WINDOWPOS();
                if (ncCalcSizeParams.lppos != IntPtr.Zero)
                    Marshal.PtrToStructure(ncCalcSizeParams.lppos, windowPositions);
                else
                {
                    // Mono's X11 driver hands no WINDOWPOS along; its proposed window rectangle is rgrc0.
                    Rectangle proposed = ncCalcSizeParams.rgrc0;
                    windowPositions = new WINDOWPOS { x = proposed.X, y = proposed.Y, cx = proposed.Width, cy = proposed.Height };
                }

                Rectangle windowRectangle = new Rectangle(windowPositions.x, windowPositions.y, windowPositions.cx,
                    windowPositions.cy);
                if (FormBorderStyle != FormBorderStyle.None)
                {
                    windowRectangle = Rectangle.FromLTRB(windowRectangle.Left + GetHorizontalBorderWidth(),
                        windowRectangle.Top + CaptionHeight + BorderWidth,
                        windowRectangle.Right - GetHorizontalBorderWidth(), windowRectangle.Bottom - BorderWidth);
                }

                // Both rgrc0 and rgrc1 are set to the new client rectangle. The result stays zero,
                // so no client bits are preserved or aligned specially.
                ncCalcSizeParams.rgrc0 = RECT.FromRectangle(windowRectangle);
                ncCalcSizeParams.rgrc1 = ncCalcSizeParams.rgrc0;

                clientRect = ncCalcSizeParams.rgrc0;
                Marshal.StructureToPtr(ncCalcSizeParams, m.LParam, false);
            }

            // Buttons are vertically centred in a strip 2 pixels shorter than the caption. With
            // the default caption and a 30-pixel-high button, the top is (44 - 30) / 2 = 7.
            int captionbuttonsize = CaptionHeight - 2;
            // Places the close button 6 pixels in from the client's right edge. For a 480-wide
            // client and a 40-wide button, Left = 480 - (9 + 40 - 3) = 434.
            closebutton.Left = clientRect.Width - (BorderWidth * 3 + closebutton.Bounds.Width - 3);
            closebutton.Top = (captionbuttonsize - closebutton.Bounds.Height) / 2;

            // The dock button shares the close button's slot; FixDockAndCloseButtonOverlap moves
            // it aside when both can appear.
            dockbutton.Left = closebutton.Left;
            dockbutton.Top = closebutton.Top;

            // Maximize sits directly left of close, restore takes the maximize slot, and minimize
            // sits left of maximize. Positions are set whether or not the buttons are visible.
            maxbutton.Left = closebutton.Bounds.X - maxbutton.Bounds.Width;
            maxbutton.Top = (captionbuttonsize - maxbutton.Bounds.Height) / 2;

            restorebutton.Left = maxbutton.Bounds.X;
            restorebutton.Top = (captionbuttonsize - restorebutton.Bounds.Height) / 2;

            minbutton.Left = maxbutton.Bounds.X - minbutton.Bounds.Width;
            minbutton.Top = (captionbuttonsize - minbutton.Bounds.Height) / 2;

            if (customButton != null)
            {
                if (customButton.LeftAlign)
                {
                    using (Font captionFont = MetroRenderer.CreateHeaderFont())
                    {
                        Size captionSize = TextRenderer.MeasureText(Text, captionFont);
                        // A left-aligned custom button follows the caption text: indent, measured
                        // text width, the icon offset if an icon is set, and 8 pixels. Example: no
                        // window icon, 100-pixel text and no custom icon give Left = 16 + 100 + 0
                        // + 8 = 124.
                        customButton.Left = CaptionTextOffset + captionSize.Width + (CustomIcon == null ? 0 : CustomIconOffset) + 8;
                        customButton.Top = (CaptionHeight - customButton.Bounds.Height) / 2 + 2;
                    }
                }
                else
                {
                    // A right-aligned custom button goes to the left of the left-most visible
                    // standard button. If no other button is visible, it uses the close button's
                    // position.
                    var left = captionbuttons.Where(button => button.Visible && button != customButton)
                        .OrderBy(button => button.Left)
                        .FirstOrDefault()?.Left ?? closebutton.Left;

                    // The button is placed one gap to the left of that position and vertically
                    // centred on the close button.
                    customButton.Left = left - customButton.Bounds.Width - CustomButtonGap;
                    customButton.Top = closebutton.Bounds.CenterPt().Y - customButton.Bounds.Height / 2;
                }
            }

            // A collapse action lets the close button collapse the form, so the dock button must
            // be moved off the close button's slot.
            if (CollapseAction != null)
            {
                FixDockAndCloseButtonOverlap();
            }

            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// Takes the colours for the caption buttons. The order matters: the buttons must exist
        /// before the handle is created, because OnHandleCreated and WmNcCalcSize use them without
        /// null checks.
        /// </summary>
        public MetroForm(ICaptionColors captionColors)
        {
            InitializeComponent();
            FormBorderStyle = FormBorderStyle.FixedSingle;
            StartPosition = FormStartPosition.CenterParent;
            // In design mode a plain 13-point font is used; at run time a 13-pixel
            // DeviceIndependentFont is used. Together with AutoScaleMode.None, this keeps the form
            // from being rescaled by the framework.
            base.Font = IDE.DesignMode
                ? new Font(MetroTheme.Fontname, 13.0f)
                : new DeviceIndependentFont(MetroTheme.Fontname, 13.0f, FontStyle.Regular, GraphicsUnit.Pixel);
            base.ForeColor = ColorTable.WindowTextColor;
            base.BackColor = ColorTable.WindowColor;
            base.AutoScaleMode = AutoScaleMode.None;
            ControlBox = true;
            // Minimize, maximize and the icon are off by default. OnHandleCreated reads
            // MinimizeBox and MaximizeBox to decide which caption buttons to show.
            base.MinimizeBox = false;
            base.MaximizeBox = false;
            base.ShowIcon = false;
            ShowInTaskbar = false;
            base.SizeGripStyle = SizeGripStyle.Hide;
            SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw |
                     ControlStyles.AllPaintingInWmPaint, true);

            CreateCaptionButtons(captionColors);

            // ShowBorderEffects is virtual and is read here in the base constructor. An override
            // runs before the derived constructor body, so it must not depend on fields that body
            // sets.
            CreateBorderEffects();
        }

        /// <summary>
        /// Uses the theme colour table as the caption colours, so the table object must also serve
        /// as ICaptionColors.
        /// </summary>
        public MetroForm() : this(MetroTheme.ColorTable)
        {
        }
        readonly System.Collections.Generic.List<BorderEffectWindow> borderEffectWindows =
            new System.Collections.Generic.List<BorderEffectWindow>();
        /// <summary>
        /// Creates one border effect window per edge, left, top, right and bottom, except in design
        /// mode or when the derived form turns border effects off.
        /// </summary>
        private void CreateBorderEffects()
        {
            void AddBorderEffect(BorderEffectEdge edge)
            {
                borderEffectWindows.Add(new BorderEffectWindow(this, edge, 4));
            }

            if (IDE.DesignMode == false && ShowBorderEffects == true)
            {
                AddBorderEffect(BorderEffectEdge.Left);
                AddBorderEffect(BorderEffectEdge.Top);
                AddBorderEffect(BorderEffectEdge.Right);
                AddBorderEffect(BorderEffectEdge.Bottom);
            }
        }

        protected virtual bool ShowBorderEffects => true;

        /// <summary>
        /// Copies the activation state to every border effect window. The list is empty when no
        /// effects were created.
        /// </summary>
        void UpdateBorderEffects()
        {
            if (IDE.DesignMode == false)
            {
                borderEffectWindows.ForEach(border => { border.Active = active; });
            }
        }

        /// <summary>
        /// Fills captionbuttons in the order that hit testing relies on. The fields keep direct
        /// references for layout and for the mouse handlers.
        /// </summary>
        private void CreateCaptionButtons(ICaptionColors captionColors)
        {
            // Create the caption buttons
            captionbuttons.Add(closebutton =
                new MetroCaptionButton(this, MetroCaptionButtonStyle.Close, captionColors));
            captionbuttons.Add(dockbutton =
                new MetroCaptionButton(this, MetroCaptionButtonStyle.Dock, captionColors));
            captionbuttons.Add(maxbutton =
                new MetroCaptionButton(this, MetroCaptionButtonStyle.Maximize, captionColors));
            captionbuttons.Add(minbutton =
                new MetroCaptionButton(this, MetroCaptionButtonStyle.Minimize, captionColors));
            captionbuttons.Add(restorebutton =
                new MetroCaptionButton(this, MetroCaptionButtonStyle.Restore, captionColors));
        }

        /// <summary>
        /// Stores the button as the custom button and appends it to the list. It subscribes to its
        /// command's Updated event so command changes repaint the button; Dispose removes that
        /// subscription. Each call replaces the field but still appends.
        /// </summary>
        protected void AddCustomCaptionButton(MetroCaptionButton captionButton)
        {
            customButton = captionButton;
            if (customButton.CustomCommand != null)
                customButton.CustomCommand.Updated += CustomCommand_Updated;
            captionbuttons.Add(customButton);
        }

        public bool Aero => OS.WindowStyle == WindowStyle.Aero;

        bool IsToolWindow =>
            FormBorderStyle == FormBorderStyle.FixedToolWindow ||
            FormBorderStyle == FormBorderStyle.SizableToolWindow;


        bool IsSizeable => FormBorderStyle == FormBorderStyle.Sizable ||
                           FormBorderStyle == FormBorderStyle.SizableToolWindow;


        /// <summary>
        /// Once the handle exists, visual style theming is switched off by giving empty theme
        /// names. Then the initial button visibility is set: close always, dock only for tool
        /// windows, minimize and maximize from their properties, and restore hidden until a
        /// maximize command shows it.
        /// </summary>
        protected override void OnHandleCreated(System.EventArgs e)
        {
            base.OnHandleCreated(e);

            if (Theme.ThemesEnabled || Aero)
            {
                UxTheme.SetWindowTheme(this.Handle, "", "");
            }

            // Disable Process Ghosting...
            user32.DisableProcessWindowsGhosting();

            closebutton.Visible = true;
            dockbutton.Visible = IsToolWindow;
            minbutton.Visible = MinimizeBox;
            maxbutton.Visible = MaximizeBox;
            restorebutton.Visible = false;
        }

        /// <summary>
        /// After the base load, fonts are scaled and an accessible name is assigned. Both run once
        /// the child controls exist.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            Fonts.ScaleFonts(this);
            AccessibilityHelper.SetAccessibleName(this);
        }

        #region Appearance categories, Properties

        /// <summary>
        /// Gets or Sets the border style of the Form.
        /// </summary>
        [DefaultValue(FormBorderStyle.FixedSingle)]
        public new FormBorderStyle FormBorderStyle
        {
            get => base.FormBorderStyle;
            set => base.FormBorderStyle = value;
        }

        /// <summary>
        /// Gets or Sets the default position of a Form.
        /// </summary>
        [DefaultValue(FormStartPosition.CenterParent)]
        public new FormStartPosition StartPosition
        {
            get => base.StartPosition;
            set => base.StartPosition = value;
        }

        /// <summary>
        /// Gets Font of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Font Font => base.Font;

        /// <summary>
        /// Gets ForeColor of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color ForeColor => base.ForeColor;

        /// <summary> 
		/// Gets AutoScaleMode of the Form.
		/// </summary>
		[Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new AutoScaleMode AutoScaleMode => base.AutoScaleMode;

        /// <summary>
        /// Gets AutoScaleBaseSize of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Size AutoScaleBaseSize => new Size(5, 14);

        /// <summary>
        /// Gets AutoScaleDimensions of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SizeF AutoScaleDimensions => base.AutoScaleDimensions;

        /// <summary>
        /// Gets BackColor of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Color BackColor => base.BackColor;

        /// <summary>
        /// Gets BackgroundImage of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Image BackgroundImage => base.BackgroundImage;
        /// <summary>
        /// Gets or Sets a value indicating whether a control box is displayed in the caption bar of a Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ControlBox
        {
            get => base.ControlBox;
            set => base.ControlBox = value;
        }

        /// <summary>
        /// Gets a  value indicating whether the control has a Minimize button of a Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool MinimizeBox => base.MinimizeBox;

        /// <summary>
        /// Gets a value indicating whether the control has a Maximum buttion of a Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool MaximizeBox => base.MaximizeBox;

        /// <summary>
        /// Gets ShowIcon of the Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ShowIcon => base.ShowIcon;

        /// <summary>
        /// Gets or Sets ShowInTaskbar property of a Form.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new bool ShowInTaskbar
        {
            get => base.ShowInTaskbar;
            set => base.ShowInTaskbar = value;
        }

        /// <summary>
        /// The SizeGripStyle property is no longer useful, since there is an built-in functionality to resize the form by dragging the borders.
        /// </summary>
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new SizeGripStyle SizeGripStyle => base.SizeGripStyle;

        #endregion

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="m">The Windows <see cref="Message"/> to process.</param>
        protected override void WndProc(ref Message m)
        {
            switch ((Messages)m.Msg)
            {
                case Messages.WM_NCHITTEST:
                    WmNcHitTest(ref m);
                    break;

                case Messages.WM_NCCALCSIZE:
                    WmNcCalcSize(ref m);
                    break;

                case Messages.WM_NCPAINT:
                    WmNcPaint(ref m);
                    break;

                case Messages.WM_NCACTIVATE:
                    WmNcActivate(ref m);
                    break;

                case Messages.WM_NCRBUTTONUP:
                    WmNcRButtonUp(ref m);
                    break;

                case Messages.WM_NCLBUTTONDOWN:
                    WmNcLButtonDown(ref m);
                    break;

                case Messages.WM_NCLBUTTONUP:
                    WmNcLButtonUp(ref m);
                    break;

                case Messages.WM_NCMOUSEMOVE:
                    WmNcMouseMove(ref m);
                    break;

                case Messages.WM_NCMOUSELEAVE:
                    WmNcMouseLeave(ref m);
                    break;

                case Messages.WM_SYSCOMMAND:
                    WmSysCommand(ref m);
                    break;
                default:
                    base.WndProc(ref m);
                    break;
            }
        }
        /// <summary>
        /// Acts only when the dock button still shares the close button's position. It moves the
        /// dock button one width to the left, and then moves any custom button one gap to the left
        /// of the dock button.
        /// </summary>
        void FixDockAndCloseButtonOverlap()
        {
            if (dockbutton == null || closebutton == null || dockbutton.Left != closebutton.Left)
                return;
            dockbutton.Left = closebutton.Left - dockbutton.Bounds.Width;
            if (customButton == null)
                return;
            customButton.Left =
                dockbutton.Left - customButton.Bounds.Width - CustomButtonGap;
        }

        /// <summary>
        /// Invalidates only the button's rectangle and repaints it at once. The bounds are in
        /// window coordinates, so they are shifted by the left border and by caption plus top
        /// border into client coordinates; for example (434, 7) becomes (431, -42). The frame flag
        /// makes the area above the client repaint through WM_NCPAINT.
        /// </summary>
        protected void DrawButton(MetroCaptionButton button)
        {
            RECT rectangle = (RECT)button.Bounds;
            rectangle.Offset(-BorderWidth, -(CaptionHeight + BorderWidth));

            user32.RedrawWindow(
                Handle,
                ref rectangle,
                IntPtr.Zero,
                (RedrawWindowFlag)(RedrawWindowFlag.Invalidate | RedrawWindowFlag.Frame |
                                                     RedrawWindowFlag.NoErase | RedrawWindowFlag.UpdateNow));
        }

        /// <summary>
        /// A right-button release over the caption or system menu area opens the system menu at the
        /// cursor by forwarding the same screen-coordinate lParam. This is skipped when the form
        /// has no border or is minimized.
        /// </summary>
        private void WmNcRButtonUp(ref Message m)
        {
            long wParam = ((IntPtr)m.WParam).ToInt64();
            if ((wParam == (long)HitTestCode.HTCAPTION || wParam == (long)HitTestCode.HTSYSMENU) &&
                FormBorderStyle != FormBorderStyle.None &&
                WindowState != FormWindowState.Minimized)
            {
                user32.SendMessage(new HandleRef(this, Handle), Messages.WM_POPUPSYSTEMMENU, IntPtr.Zero, m.LParam);
                m.Result = IntPtr.Zero;
            }
            else
                base.WndProc(ref m);
        }

        /// <summary>
        /// The hit codes come from each button's HitTestCode through CalcHitTest. The local
        /// constants shadow the field names, so the fields are reached through this. Pressed
        /// buttons consume the message with TRUE; any other code takes the default non-client
        /// handling.
        /// </summary>
        private void WmNcLButtonDown(ref Message m)
        {
            const long minimizeButton = (long)HitTestCode.HTMINBUTTON;
            const long maximizeButton = (long)HitTestCode.HTMAXBUTTON;
            const long closeButton = (long)HitTestCode.HTCLOSE;
            const long dockbutton = (long)HitTestCode.HTZOOM;
            const long customButton = (long)HitTestCode.HTRUNNINGMAN;

            switch (((IntPtr)m.WParam).ToInt64())
            {
                case minimizeButton:
                    PushButton(minbutton);
                    break;
                case maximizeButton:
                    // Maximize and restore share one hit code, so the current window state picks
                    // which button looks pressed.
                    PushButton(WindowState == FormWindowState.Maximized ? restorebutton : maxbutton);
                    break;
                case closeButton:
                    PushButton(closebutton);
                    break;
                case dockbutton:
                    PushButton(this.dockbutton);
                    break;
                case customButton:
                    PushButton(this.customButton);
                    break;
                default:
                    base.WndProc(ref m);
                    return; // Do not set m.Result at bottom of method
            }

            m.Result = user32.TRUE;
        }

        /// <summary>
        /// On release, the button is redrawn as normal and its action is posted unless in design
        /// mode. The actions are posted, not sent, so the window state changes after this handler
        /// returns.
        /// </summary>
        private void WmNcLButtonUp(ref Message m)
        {
            const long minimizeButton = (long)HitTestCode.HTMINBUTTON;
            const long maximizeButton = (long)HitTestCode.HTMAXBUTTON;
            const long closeButton = (long)HitTestCode.HTCLOSE;
            const long dockbutton = (long)HitTestCode.HTZOOM;
            const long customButton = (long)HitTestCode.HTRUNNINGMAN;

            switch (((IntPtr)m.WParam).ToInt64())
            {
                case minimizeButton:
                    ReleaseButton(minbutton);
                    if (!IDE.DesignMode)
                    {
                        user32.PostMessage(Handle, Messages.WM_SYSCOMMAND, (IntPtr)SystemCommands.SC_MINIMIZE,
                            (IntPtr)0);
                    }

                    break;

                case maximizeButton:
                    if (WindowState == FormWindowState.Maximized)
                    {
                        ReleaseButton(restorebutton);
                        if (!IDE.DesignMode)
                            HandleRestoreButton();
                    }
                    else
                    {
                        ReleaseButton(maxbutton);
                        if (!IDE.DesignMode)
                            HandleMaximizeButton();
                    }

                    break;

                case closeButton:
                    ReleaseButton(closebutton);
                    if (!IDE.DesignMode)
                        HandleCloseButton();
                    break;

                case dockbutton:
                    ReleaseButton(this.dockbutton);
                    if (!IDE.DesignMode)
                        HandleDockButton();
                    break;

                case customButton:
                    ReleaseButton(this.customButton);
                    if (!IDE.DesignMode)
                    {
                        HandleCustomButton();
                        // The custom button is redrawn after its handler, so a state change made
                        // by the handler shows at once.
                        DrawButton(this.customButton);
                    }
                    break;

                default:
                    base.WndProc(ref m);
                    return; // Do not set m.Result at bottom of method
            }

            m.Result = user32.TRUE;
        }

        /// <summary>
        /// Posts a close command; the dock button has no separate command.
        /// </summary>
        void HandleDockButton()
        {
            user32.PostMessage(Handle, Messages.WM_SYSCOMMAND, (IntPtr)SystemCommands.SC_CLOSE,
                (IntPtr)0);
        }

        protected virtual void HandleMaximizeButton()
        {
            user32.PostMessage(Handle, Messages.WM_SYSCOMMAND, (IntPtr)SystemCommands.SC_MAXIMIZE,
                (IntPtr)0);
        }

        protected virtual void HandleRestoreButton()
        {
            user32.PostMessage(Handle, Messages.WM_SYSCOMMAND, (IntPtr)SystemCommands.SC_RESTORE,
                (IntPtr)0);
        }

        /// <summary>
        /// When a collapse action is set, SC_COLLAPSE is posted instead of SC_CLOSE. WmSysCommand
        /// turns that command into a call to CollapseAction.
        /// </summary>
        protected virtual void HandleCloseButton()
        {
            user32.PostMessage(Handle, Messages.WM_SYSCOMMAND, CollapseAction != null
                ? (IntPtr)SystemCommands.SC_COLLAPSE
                : (IntPtr)SystemCommands.SC_CLOSE, (IntPtr)0);
        }

        /// <summary>
        /// Empty hook for derived forms; it is called on a custom button release outside design
        /// mode.
        /// </summary>
        protected virtual void HandleCustomButton()
        {
        }

        /// <summary>
        /// Updates the maximize and restore buttons to match the command before the base runs it,
        /// so the caption shows the right one. Every command, including SC_COLLAPSE, is still
        /// passed to the base.
        /// </summary>
        private void WmSysCommand(ref Message m)
        {
            long wParam = ((IntPtr)m.WParam).ToInt64();

            // 0xF032 and 0xF122 are sent when the caption is double-clicked
            if (wParam == (long)SystemCommands.SC_MAXIMIZE || wParam == 0xF032)
            {
                maxbutton.Visible = false;
                restorebutton.Visible = true;
            }
            else if (wParam == (long)SystemCommands.SC_RESTORE || wParam == 0xF122)
            {
                maxbutton.Visible = true;
                restorebutton.Visible = false;
            }
            else if (wParam == (long)SystemCommands.SC_COLLAPSE)
            {
                CollapseAction();
            }
            base.WndProc(ref m);
        }


        /// <summary>
        /// Repaints the whole frame, passing 1 as the region, so the caption redraws when
        /// activation changes. It returns TRUE to allow the change, stores the new state, and
        /// forwards it to the border effects.
        /// </summary>
        private void WmNcActivate(ref Message m)
        {
            PaintNonClient(m.HWnd, (IntPtr)1);
            m.Result = user32.TRUE;
            active = m.WParam == user32.TRUE;
            UpdateBorderEffects();
        }

        /// <summary>
        /// wParam is either 1, meaning the whole frame, or the update region. PaintNonClient
        /// handles both cases.
        /// </summary>
        private void WmNcPaint(ref Message m)
        {
            PaintNonClient(m.HWnd, m.WParam);
            m.Result = user32.TRUE;
        }

        /// <summary>
        /// Turns a screen point into coordinates relative to the window's top-left corner, the
        /// space used by button bounds and hit testing. Example: screen (510,120) with the form at
        /// (500,100) gives (10,20).
        /// </summary>
        private Point PointToWindow(Point p)
        {
            return new Point(p.X - Location.X, p.Y - Location.Y);
        }

        /// <summary>
        /// Created on first use with a 500 ms automatic delay. Dispose releases it.
        /// </summary>
        ToolTipEx ToolTip
        {
            get
            {
                if (tooltip == null)
                {
                    tooltip = new ToolTipEx
                    {
                        AutomaticDelay = 500
                    };
                }

                return tooltip;
            }
        }
        /// <summary>
        /// An empty text deactivates the tooltip, so it stops showing when the pointer is over no
        /// button.
        /// </summary>
        private void SetToolTip(string toolTipText)
        {
            ToolTip.SetToolTip(this, toolTipText);
            ToolTip.Active = !string.IsNullOrEmpty(toolTipText);
        }

        /// <summary>
        /// Tracks hover over the caption buttons from the screen-coordinate lParam. A button under
        /// the pointer becomes Hover unless it is already Hover or Pressed, so a held button stays
        /// pressed. Every other button returns to Normal, which also clears the pressed look when
        /// the pointer is dragged off.
        /// </summary>
        private void WmNcMouseMove(ref Message m)
        {
            Point p = PointToWindow(MessageParameter.ToPoint(m.LParam));
            bool hoveringAnyButton = false;
            bool handCursor = false;

            foreach (MetroCaptionButton button in captionbuttons)
            {
                if (button.Visible == true && button.Bounds.Contains(p) == true)
                {
                    if (button.State != MetroCaptionButtonState.Hover &&
                       button.State != MetroCaptionButtonState.Pressed)
                    {
                        button.State = MetroCaptionButtonState.Hover;
                        DrawButton(button);

                        // The custom button uses the overridable pop delay; the others use a fixed
                        // 5000 ms.
                        ToolTip.AutoPopDelay = button == customButton ? CustomButtonAutoPopDelay : 5000;
                        SetToolTip(button.ToolTip);
                    }
                    hoveringAnyButton = true;

                    if (button.HandCursor == true)
                    {
                        Cursor.Current = Cursors.Hand;
                        handCursor = true;
                    }
                }
                else
                {
                    if (button.State != MetroCaptionButtonState.Normal)
                    {
                        button.State = MetroCaptionButtonState.Normal;
                        DrawButton(button);
                    }
                }
            }

            if (hoveringAnyButton == false)
                SetToolTip(string.Empty);

            // The hand cursor is reset only when no button under the pointer asked for it and the
            // hand is still current.
            if (handCursor == false && Cursor.Current == Cursors.Hand)
                Cursor.Current = Cursors.Default;

            m.Result = IntPtr.Zero;
        }

        /// <summary>
        /// When the pointer leaves the frame, every button that is not Normal is reset and redrawn.
        /// The message does not reach the base procedure.
        /// </summary>
        private void WmNcMouseLeave(ref Message m)
        {
            foreach (
                MetroCaptionButton button in captionbuttons.Where(button => button.State != MetroCaptionButtonState.Normal))
            {
                button.State = MetroCaptionButtonState.Normal;
                DrawButton(button);
            }
        }

        /// <summary>
        /// Sets the button to Normal and repaints it. It always returns true; the callers ignore
        /// the result.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool ReleaseButton(MetroCaptionButton button)
        {
            bool result;

            button.State = MetroCaptionButtonState.Normal;
            DrawButton(button);
            result = true;

            return result;
        }

        /// <summary>
        /// Sets the button to Pressed and repaints it. It always returns true; the callers ignore
        /// the result.
        /// </summary>
        [SecurityPermission(SecurityAction.LinkDemand, Flags = SecurityPermissionFlag.UnmanagedCode)]
        private bool PushButton(MetroCaptionButton button)
        {
            bool result;

            button.State = MetroCaptionButtonState.Pressed;
            DrawButton(button);

            result = true;

            return result;
        }



        /// <summary>
        /// Paints the frame outside the client area into a buffer the size of the window. Nothing
        /// is painted when the form has no border, the window rectangle cannot be read, or either
        /// dimension is zero.
        /// </summary>
        private void PaintNonClient(IntPtr hwnd, IntPtr hrgn)
        {
            if (FormBorderStyle == FormBorderStyle.None)
                return;

            RECT rectAdjusted;
            rectAdjusted = new RECT();

            if (!user32.GetWindowRect(hwnd, ref rectAdjusted))
                return;

            Rectangle bounds = new Rectangle(0, 0, rectAdjusted.Width, rectAdjusted.Height);
            if (bounds.Width == 0 || bounds.Height == 0)
                return;

            int left = rectAdjusted.Left;
            int top = rectAdjusted.Top;

            // A region covering the client area in screen coordinates, using the same insets as
            // WmNcCalcSize.
            IntPtr hRgn = gdi32.CreateRectRgn(left + GetHorizontalBorderWidth(), top + CaptionHeight + BorderWidth,
                left + bounds.Right - GetHorizontalBorderWidth(), top + bounds.Bottom - BorderWidth);
            IntPtr hdc = IntPtr.Zero;

            // A region value of 1 means the whole frame, and the client region is passed as is.
            // Otherwise the client area is subtracted from the given update region, so that only
            // frame pixels are drawn through the device context.
            if (hrgn == (IntPtr)1)
            {
                hdc = user32.GetDCEx(hwnd, hRgn, 0x10053);
            }
            else
            {
                gdi32.CombineRgn(hRgn, hrgn, hRgn, RegionCombineMode.RGN_DIFF);
                hdc = user32.GetDCEx(hwnd, hRgn, 0x10093);
            }

            // The region is deleted here only on the path where no device context was obtained.
            if (hdc == IntPtr.Zero)
            {
                if (hRgn != IntPtr.Zero)
                    gdi32.DeleteObject(hRgn);
            }
            else
            {
                try
                {
                    using (Graphics hdcGraphics = Graphics.FromHdc(hdc))
                    {
                        // Painting targets a buffer at origin (0,0) with the window's size.
                        // Borders are drawn first and the caption over them, then Render copies
                        // the result in one step, which avoids flicker.
                        using (Zaldaren.Drawing.BufferedGraphics context = Zaldaren.Drawing.BufferedGraphicsManager.Current.Allocate(hdcGraphics, bounds))
                        {
                            Graphics graphics = context.Graphics;
                            PaintBorders(graphics, bounds);
                            PaintCaption(graphics, bounds);
                            context.Render();
                        }

                        hdcGraphics.Flush();
                    }
                }
                finally
                {
                    if (hdc != IntPtr.Zero)
                        user32.ReleaseDC(hwnd, hdc);
                }
            }
        }

        /// <summary>
        /// Fills the whole window with the window colour, then draws one-pixel lines. Width and
        /// height are reduced by one so that Right and Bottom fall on the last pixel row and
        /// column. The side lines skip the corner pixels, and the accent lines sit one pixel inside
        /// the sides.
        /// </summary>
        protected virtual void PaintBorders(Graphics graphics, Rectangle bounds)
        {
            // Draw backgorund
            using (SolidBrush backBrush = new SolidBrush(ColorTable.WindowColor))
                graphics.FillRectangle(backBrush, bounds);

            // Borders
            bounds.Width -= 1;
            bounds.Height -= 1;

            using (Pen pen = new Pen(MetroTheme.ColorTable.FormTopBorderColor))
                graphics.DrawLine(pen, bounds.Left, bounds.Top, bounds.Right, bounds.Top);

            using (Pen pen = new Pen(MetroTheme.ColorTable.FormBottomBorderColor))
                graphics.DrawLine(pen, bounds.Left, bounds.Bottom, bounds.Right, bounds.Bottom);

            using (Pen pen = new Pen(MetroTheme.ColorTable.FormSideBorderColor))
            {
                graphics.DrawLine(pen, bounds.Left, bounds.Top + 1, bounds.Left, bounds.Bottom - 1);
                graphics.DrawLine(pen, bounds.Right, bounds.Top + 1, bounds.Right, bounds.Bottom - 1);
            }

            using (Pen pen = new Pen(MetroTheme.ColorTable.FormLeftBorderAccentColor))
                graphics.DrawLine(pen, bounds.Left + 1, bounds.Top + 1, bounds.Left + 1, bounds.Bottom - 1);

            using (Pen pen = new Pen(MetroTheme.ColorTable.FormRightBorderAccentColor))
                graphics.DrawLine(pen, bounds.Right - 1, bounds.Top + 1, bounds.Right - 1, bounds.Bottom - 1);
        }

        /// <summary>
        /// The caption strip starts one pixel inside the window, and its height is the caption
        /// height minus the border plus one. For a 486-wide window this gives (1, 1, 484, 44).
        /// </summary>
        protected virtual Rectangle CaptionRectangle(Rectangle bounds)
        {
            Rectangle r = bounds;

            r.Inflate(-1, -1);
            r.Height = CaptionHeight - BorderWidth + 1;

            return r;
        }

        protected virtual Color WindowBorderColor => ColorTable.WindowBorderColor;

        protected virtual Color WindowTitleBackgroundColor => ColorTable.WindowTitleBackgroundColor;

        /// <summary>
        /// Fills the caption, optionally draws a line along its bottom edge, and then shrinks it by
        /// one pixel. With a custom icon, the icon is drawn at 16 x 16, 12 pixels in and vertically
        /// centred: (43 - 16) / 2 = 13 below the top. The text and buttons are then shifted right
        /// by 20.
        /// </summary>
        private void PaintCaption(Graphics graphics, Rectangle bounds)
        {
            Rectangle r = CaptionRectangle(bounds);

            using (SolidBrush titleBackBrush = new SolidBrush(WindowTitleBackgroundColor))
                graphics.FillRectangle(titleBackBrush, r);

            if (ShouldPaintCaptionRectangle)
            {
                using (Pen borderPen = new Pen(WindowBorderColor))
                    graphics.DrawLine(borderPen, r.Left, r.Bottom, r.Right - 1, r.Bottom);
            }

            r.Height--;

            if (CustomIcon != null)
            {
                graphics.DrawImage(CustomIcon, r.Left + 12, r.Top + (r.Height - Cornerwidth) / 2, Cornerwidth, Cornerwidth);
                r.X += CustomIconOffset;
                r.Width -= CustomIconOffset;
            }

            PaintText(graphics, r);
            PaintCaptionButtons(graphics, r);
        }

        /// <summary>
        /// Compares the application's active form with this one. The caption text uses it to choose
        /// its active or inactive look.
        /// </summary>
        private bool IsActive => ActiveForm == this;

        /// <summary>
        /// Caption text indent: 16, plus 16 more when the window icon is shown, plus 4 more when
        /// the form is also maximized.
        /// </summary>
        int CaptionTextOffset
        {
            get
            {
                int result = Cornerwidth;
                if (ShowIcon)
                {
                    result += Cornerwidth;
                    if (WindowState == FormWindowState.Maximized)
                    {
                        result += 4;
                    }
                }

                return result;

            }
        }

        public Rectangle CaptionTextBounds { get; private set; }

        /// <summary>
        /// The text may run from its indent up to the left-most visible button, or up to the
        /// strip's right edge if no button is visible. Example: strip X 1 and nearest button at 380
        /// give X 17 and width 363.
        /// </summary>
        private void PaintText(Graphics graphics, Rectangle bounds)
        {
            int buttonOffset = captionbuttons.Where(button => button.Visible).Select(button => button.Bounds.X)
                .Concat(new[] { bounds.Right }).Min();

            bounds.X += CaptionTextOffset;
            bounds.Width = buttonOffset - bounds.X;

            Rectangle textRect = bounds;

            using(Font font = MetroRenderer.CreateHeaderFont())
            {
                var captionOptions = new MetroRendererTextOptions { ShowEllipsis = true, UseMnemonic = false, ShowKeyboardCues = false };
                
                // Measured with ellipsis and without mnemonics inside the allowed width. The width
                // is shrunk to the text and the rectangle is centred vertically. It is then
                // shifted by (3, -51) from frame coordinates toward client coordinates and stored
                // in CaptionTextBounds.
                Size textSize = TextRenderer.MeasureText(graphics, Text, font, textRect.Size, MetroRenderer.CreateTextFormatFlags(ContentAlignment.MiddleLeft, captionOptions));
                textRect.Width = textSize.Width;
                textRect.Y += (textRect.Height - textSize.Height) / 2;
                textRect.Offset(BorderWidth, -(CaptionHeight + BorderWidth + 2));
            }

            CaptionTextBounds = textRect;

            // Drawing uses the full allowed width, not the measured rectangle, so the renderer can
            // add an ellipsis.
            DrawCaptionText(graphics, bounds);
        }

        /// <summary>
        /// Overridable; the default draws the header text styled for the current active state.
        /// </summary>
        protected virtual void DrawCaptionText(Graphics graphics, Rectangle bounds)
        {
            MetroRenderer.DrawHeaderText(graphics, Text, bounds, IsActive);
        }

        /// <summary>
        /// Hides the close button when the system menu's close item has either of its two low state
        /// bits set, or when the query returns 0xFFFFFFFF. It runs on every caption paint, so
        /// changes to the system menu show up on the next paint.
        /// </summary>
        private void CheckCloseButton()
        {
            if (closebutton != null)
            {
                uint menuState = user32.GetMenuState(user32.GetSystemMenu(new HandleRef(this, Handle), false),
                    SystemCommands.SC_CLOSE, MenuFlags.MF_BYCOMMAND);
                closebutton.Visible = ((menuState & 0x00000002) == 0) && (menuState & 0x00000001) == 0 &&
                                      !(menuState == 0xFFFFFFFF);
            }
        }

        /// <summary>
        /// Refreshes close button visibility first, then lets each button paint itself in list
        /// order.
        /// </summary>
        private void PaintCaptionButtons(Graphics graphics, Rectangle bounds)
        {
            CheckCloseButton();

            foreach (MetroCaptionButton button in captionbuttons)
                button.Paint(graphics);
        }

        /// <summary>
        /// The coordinates are read as signed words, because screen positions can be negative on
        /// monitors left of or above the primary one. They are then made relative to the window
        /// before hit testing.
        /// </summary>
        private void WmNcHitTest(ref Message m)
        {
            int x = kernel32.SignedLOWORD(m.LParam);
            int y = kernel32.SignedHIWORD(m.LParam);

            Point p = PointToWindow(new Point(x, y));

            m.Result = new IntPtr((int)CalcHitTest(p));
        }

        [SuppressMessage("Microsoft.Usage", "CA2214:DoNotCallOverridableMethodsInConstructors")]
        private HitTestCode CalcHitTest(Point p)
        {
            MetroCaptionButton button =
               (from b in captionbuttons where b.Visible == true && b.Bounds.Contains(p) == true select b)
                   .FirstOrDefault();

            if (button != null)
                return button.HitTestCode;

            if (IsSizeable == true)
            {
                // On the left or right edge, the first 16 pixels from the top or bottom count as
                // corners.
                if (p.X <= BorderWidth)
                {
                    if (p.Y <= Cornerwidth)
                        return HitTestCode.HTTOPLEFT;
                    else if (p.Y >= base.Height - Cornerwidth)
                        return HitTestCode.HTBOTTOMLEFT;
                    else
                        return HitTestCode.HTLEFT;
                }
                else if (p.X >= Width - BorderWidth)
                {
                    if (p.Y <= Cornerwidth)
                        return HitTestCode.HTTOPRIGHT;
                    else if (p.Y >= base.Height - Cornerwidth)
                        return HitTestCode.HTBOTTOMRIGHT;
                    else
                        return HitTestCode.HTRIGHT;
                }
                else if (p.Y <= BorderWidth)
                {
                    if (p.X <= Cornerwidth)
                        return HitTestCode.HTTOPLEFT;
                    else if (p.X >= base.Width - Cornerwidth)
                        return HitTestCode.HTTOPRIGHT;
                    else
                        return HitTestCode.HTTOP;
                }
                else if (p.Y >= base.Height - BorderWidth)
                {
                    if (p.X <= Cornerwidth)
                        return HitTestCode.HTBOTTOMLEFT;
                    else if (p.X >= base.Width - Cornerwidth)
                        return HitTestCode.HTBOTTOMRIGHT;
                    else
                        return HitTestCode.HTBOTTOM;
                }
                else if ((p.X >= Width - Gripwidth) && (p.Y >= base.Height - Gripwidth))
                    return HitTestCode.HTBOTTOMRIGHT;
            }

            // Any point up to the caption height that is not a button or resize zone lets the
            // window be dragged by its caption.
            if (p.Y <= CaptionHeight)
                return HitTestCode.HTCAPTION;

            if (p.X <= BorderWidth || p.X >= Width - BorderWidth || p.Y >= base.Height - BorderWidth)
                return HitTestCode.HTBORDER;

            return HitTestCode.HTCLIENT;
        }

        protected virtual InProductContentId? InProductContentId => null;

        /// <summary>
        /// Opens in-product help only when no mouse button is held. Handled becomes whatever
        /// OpenHelpLink returns, and the base handler still runs.
        /// </summary>
        protected override void OnHelpRequested(HelpEventArgs helpEventArgs)
        {
            if (Control.MouseButtons == MouseButtons.None)
            {
                helpEventArgs.Handled = InProductContent.OpenHelpLink(InProductContentId);
            }

            base.OnHelpRequested(helpEventArgs);
        }

        protected virtual bool ShouldPaintCaptionRectangle => true;

        /// <summary>
        /// Repaints the custom button when its command changes, but only while the form is visible.
        /// </summary>
        void CustomCommand_Updated(object sender, CommandEventArgs e)
        {
            if (Visible)
                DrawButton(customButton);
        }

        /// <summary>
        /// Disposes the designer container and the tooltip, and removes the command subscription
        /// added in AddCustomCaptionButton. The custom button field is cleared only when it had a
        /// command.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            if (disposing && tooltip != null)
            {
                tooltip.Dispose();
                tooltip = null;
            }

            if (disposing && customButton?.CustomCommand != null)
            {
                customButton.CustomCommand.Updated -= CustomCommand_Updated;
                customButton = null;
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.Text = "MetroForm";
        }
        #endregion
    }
}
