/*
 * Implements a form whose system caption is removed, whose title area is drawn by a ribbon control
 * and whose thin frame the form paints itself. WndProc takes over the non-client messages:
 * WM_NCCALCSIZE insets the client area by BorderWidth, WM_NCPAINT and WM_NCACTIVATE paint the
 * frame, and mouse and hit-test messages go to the NonClient control. The `active` field is
 * written from the activation messages and read by the ribbon, the frame painter and the four edge
 * effect windows. GetState and SetState save and restore placement as a small XML document. When
 * SetState centres the form, OnLoad re-centres it after DPI scaling, and later DPI changes are
 * rescaled by this form with child painting suspended.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml;
using Zaldaren.Xml;
using Zaldaren.Accessibility;
using Zaldaren.Configuration;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using static Zaldaren.Instances;
using Zaldaren.Runtime.InteropServices;
using DeviceContextFlags = Zaldaren.Runtime.InteropServices.DCX;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms.Metro;
using DpiAwareness = Zaldaren.Configuration.DpiAwareness;
using ResourceManager = System.Resources.ResourceManager;

namespace Zaldaren.Windows.Forms.Ribbon;

public class RibbonForm : TrackedForm
{
    /// <summary>
    /// Width in pixels of the self-drawn frame on each side. It is subtracted in WM_NCCALCSIZE,
    /// added in SizeFromClientSize and kept out of the clip region in PaintNC, so these three must
    /// stay in step.
    /// </summary>
    protected const int BorderWidth = 3;
    private const string DpiAttribute = "dpi";
    private const string CoordinatesAttribute = "coords";
    private const string PhysicalCoordinates = "physical";
    private const string VirtualizedCoordinates = "virtual";

    #region Variables

    /// <summary>
    /// Set on WM_ACTIVATE to the window that lost activation when this form gained it; on WM_CLOSE
    /// activation is handed back to it if it still exists.
    /// </summary>
    private nint lasthwnd = IntPtr.Zero;
    private CustomRibbon ribbon;
    /// <summary>
    /// Activation state shared by the ribbon, the frame painter and the edge effect windows,
    /// written by WM_ACTIVATE and WM_NCACTIVATE.
    /// </summary>
    private bool active;
    private string applicationText = string.Empty;
    private string windowText = string.Empty;
    /// <summary>
    /// One effect window per edge, in the order left, top, right, bottom. The entries stay null in
    /// design mode.
    /// </summary>
    private readonly BorderEffectWindow[] borderEffectWindows = new BorderEffectWindow[4];
    private readonly Container components;

    #endregion

    /// <summary>
    /// AutoScaleMode is set to None first, so scaling is left to DpiScaling in OnLoad and to the
    /// DpiChanged handler rather than to WinForms autoscaling.
    /// </summary>
    public RibbonForm()
    {
        AutoScaleMode = AutoScaleMode.None;

        InitializeComponent();

        SetStyle(
            ControlStyles.ResizeRedraw |
            ControlStyles.AllPaintingInWmPaint |
            ControlStyles.OptimizedDoubleBuffer, true);

        // yes.  this messes up design view, but it's better
        // for dynamic form generation.
        Font = (Font)new DeviceIndependentFont(MetroTheme.Fontname, MetroTheme.DefaultFontSize, FontStyle.Regular, GraphicsUnit.Pixel, 1, null, true);

        CreateBorderEffects();

        MetroTheme.ColorTableChanged += MetroThemeColorTableChanged;

        if (Type.GetType("Mono.Runtime") == null)
        {
            HandleDpiChanged();
        }
    }

    /// <summary>
    /// Setting AdditionalApplicationWindowTitleText here calls UpdateRibbonCaption, which does
    /// nothing while Ribbon is still null.
    /// </summary>
    private void InitializeComponent()
    {
        AdditionalApplicationWindowTitleText = "";
        ClientSize = new Size(300, 278);
        Name = "RibbonForm";
    }

    /// <summary>
    /// Assigning the ribbon gives it the help text and re-applies the caption, so title text set
    /// before the ribbon existed still appears.
    /// </summary>
    [Browsable(false)]
    public CustomRibbon Ribbon
    {
        get => ribbon;
        protected set
        {
            ribbon = value;

            if (ribbon != null) 
            {
                ribbon.HelpText = Zaldaren.Resources.Properties.Resources.RibbonHelpText;
            }

            UpdateRibbonCaption();
        }
    }

    /// <summary>
    /// Write-only parts of the caption; null is stored as empty, and each assignment rebuilds the
    /// ribbon caption at once.
    /// </summary>
    protected string AdditionalApplicationWindowTitleText
    {
        set
        {
            applicationText = value ?? string.Empty;
            UpdateRibbonCaption();
        }
    }

    protected string WindowTitleText
    {
        set
        {
            windowText = value ?? string.Empty;
            UpdateRibbonCaption();
        }
    }

    [Browsable(false)]
    public bool Freeze
    {
        get => false;
        set => _ = value;
    }

    /// <summary>
    /// Drops WS_CAPTION so the ribbon can stand in for the title bar. Without Aero the system menu
    /// is forced on and the dialog frame is removed.
    /// </summary>
    protected override CreateParams CreateParams
    {
        [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
        get
        {
            var result = base.CreateParams;

            result.Style &= ~(int)WindowStyles.WS_CAPTION;

            if (Win32.OS.WindowStyle != Win32.WindowStyle.Aero)
            {
                result.Style |= (int)WindowStyles.WS_SYSMENU; // WS_SYSMENU
                result.Style &= ~(int)WindowStyles.WS_DLGFRAME; // WS_DLGFRAME
            }

            return result;
        }
    }

    /// <summary>
    /// Receives the non-client mouse, hit-test, activation and maximize notifications; it defaults
    /// to the ribbon, and subclasses may supply another control.
    /// </summary>
    protected virtual INonClientControl NonClient => Ribbon;

    protected virtual InProductContentId? InProductContentId => Zaldaren.InProductContentId.ZaldarenDesktop;

    /// <summary>
    /// Re-applies localized resources to the form, under the "$this" key, and to each direct child
    /// control by its Name; controls nested deeper are not visited.
    /// </summary>
    public void ChangeLanguage(string language)
    {
        var cultureInfo = CultureInfoFactory.GetCultureInfo(language, true);
        var componentResourceManager = new ComponentResourceManager(GetType());
        componentResourceManager.ApplyResources(this, "$this", cultureInfo);
        foreach (Control control in Controls)
        {
            componentResourceManager.ApplyResources(control, control.Name, cultureInfo);
        }
    }

    /// <summary>
    /// Wraps the subclass-written state in a root "form" element with no indentation. A normal
    /// window gives, for example, form, then bounds with x, y, w, h, dpi and coords, then
    /// windowstate "Normal", then windowcenter.
    /// </summary>
    public string GetState()
    {
        using var stringWriter = new StringWriter();
        var xmlTextWriter = new XmlTextWriter(stringWriter)
        {
            Formatting = Formatting.None
        };
        xmlTextWriter.WriteStartDocument();
        xmlTextWriter.WriteStartElement("form");
        GetState(xmlTextWriter);
        xmlTextWriter.WriteEndElement();
        xmlTextWriter.WriteEndDocument();
        xmlTextWriter.Flush();
        xmlTextWriter.Close();
        return stringWriter.ToString();
    }

    /// <summary>
    /// Null throws, while an empty string leaves the form unchanged. Malformed XML makes LoadXml
    /// throw before any property is touched.
    /// </summary>
    public void SetState(string state)
    {
        if (state == null)
        {
            throw new ArgumentNullException("state");
        }

        if (state.Length > 0)
        {
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(state);
            SetState(xmlDocument);
        }
    }

    /// <summary>
    /// Descends through nested ContainerControls to the innermost active control, but falls back to
    /// this form on reaching a nested Form. The base only updates the default button when that
    /// control is not a button or is the AcceptButton itself.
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

        if (!(containerControl.ActiveControl is IButtonControl) ||
            containerControl.ActiveControl == AcceptButton)
        {
            base.UpdateDefaultButton();
        }
    }

    /// <summary>
    /// Handles the key when no bit of 0x60000 is set in keyData and its low 16 bits equal 13;
    /// everything else goes to the base.
    /// </summary>
    [UIPermission(SecurityAction.LinkDemand, Window = UIPermissionWindow.AllWindows)]
    protected override bool ProcessDialogKey(Keys keyData)
    {
        if (((int)keyData & 0x60000) == 0 && ((int)keyData & 0xFFFF) == 13)
        {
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

                // While focus cues are shown, a focused button in the innermost container takes
                // priority over AcceptButton, found by the same descent as UpdateDefaultButton.
                var buttonControl = containerControl.ActiveControl as IButtonControl;
                if (buttonControl != null && containerControl.ActiveControl.Focused)
                {
                    // The key counts as handled even when the button is not a Control and no click
                    // is performed.
                    if (buttonControl is Control)
                    {
                        buttonControl.PerformClick();
                    }

                    return true;
                }
            }

            // Reached when focus cues are hidden or no focused button was found; without an
            // AcceptButton the key passes to the base.
            if (AcceptButton != null)
            {
                AcceptButton.PerformClick();
                return true;
            }
        }

        return base.ProcessDialogKey(keyData);
    }

    protected override void OnStyleChanged(EventArgs e)
    {
        base.OnStyleChanged(e);

        if (Ribbon != null)
        {
            Ribbon.UpdateFormStyles();
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            if (components != null)
            {
                components.Dispose();
            }

            // Undone here because the constructor subscribed; without this, theme changes would
            // keep calling back into a disposed form.
            MetroTheme.ColorTableChanged -= MetroThemeColorTableChanged;
        }

        base.Dispose(disposing);
    }

    protected override void OnShown(EventArgs e)
    {
        base.OnShown(e);
    }

    /// <summary>
    /// Set by MarkCenteredBeforeDpiScaling, then read and cleared by OnLoad, so the re-centring
    /// happens at most once per load.
    /// </summary>
    private bool isCenteredBeforeDpiScaling;

    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);

        Fonts.ScaleFonts(this);

        var knownBounds = Bounds; // avoid any potential issues with re-ordering or moving away this call

        // Bounds are captured on the line above, before scaling, because KeepCentered needs the
        // size the form had when it was centred.
        DpiScaling.ScaleToDeviceDpi(this, true);

        // For example, a maximized form that is already visible and has a handle skips
        // re-centring, since its position is not its restored bounds.
        bool requiresScalingAfterHandleCreation =
            WindowState == FormWindowState.Normal || Visible == false || IsHandleCreated == false;

        if (isCenteredBeforeDpiScaling && requiresScalingAfterHandleCreation)
        {
            DpiScaling.KeepCentered(this, knownBounds);
        }

        isCenteredBeforeDpiScaling = false;

        AccessibilityHelper.SetAccessibleName(this);
    }

    /// <summary>
    /// Runs a rescale with painting suspended on the visible direct children that have handles.
    /// Painting is resumed in the finally block even if the rescale throws.
    /// </summary>
    private void RescaleWithoutPainting(Action rescale)
    {
        var visibleChildren = Controls.Cast<Control>().Where(control => control.IsHandleCreated && control.Visible).ToList();

        foreach (var child in visibleChildren)
        {
            child.SuspendPainting();
        }

        try
        {
            rescale.Invoke();
        }
        finally
        {
            foreach (var child in visibleChildren)
            {
                child.ResumePainting();
            }

            // One invalidation of the frame, erase and all children, so the suspended controls
            // repaint once after the layout change.
            user32.RedrawWindow(
                Handle,
                IntPtr.Zero,
                IntPtr.Zero,
                RedrawWindowFlag.RDW_INVALIDATE
                | RedrawWindowFlag.RDW_ALLCHILDREN
                | RedrawWindowFlag.RDW_ERASE
                | RedrawWindowFlag.RDW_FRAME);
        }
    }

    // Mono's Windows Forms has no DpiChangedEventArgs, and a type naming it in an override does not
    // load there; the form takes its DpiChanged event instead, which the base OnDpiChanged raises
    // before it decides on its own rescale.
    private void HandleDpiChanged()
    {
        DpiChanged += (sender, e) =>
        {
            // With DPI awareness on, the default rescale is cancelled and the form rescales
            // itself. In design mode it is still cancelled, but no rescale runs.
            e.Cancel = DpiAwareness.IsEnabled;

            if (e.Cancel && !IDE.DesignMode)
            {
                RescaleWithoutPainting(() => DpiScaling.HandleDpiChanged(this, e));
            }
        };
    }

    /// <summary>
    /// The first switch handles messages before the default procedure, and a return there skips it
    /// entirely. The second switch adjusts results after the base has run.
    /// </summary>
    protected override void WndProc(ref Message m)
    {
        switch ((Messages)m.Msg)
        {
            case Messages.WM_ACTIVATE:
                // The low word of wParam is zero only on deactivation; on activation lParam holds
                // the window losing activation.
                if (gdi32.LoWord(m.WParam) != 0)
                {
                    lasthwnd = m.LParam;
                }
                active = gdi32.LoWord(m.WParam) != 0;

                if (Ribbon != null)
                {
                    NonClient.IsActive = active;
                }

                break;

            // While the form is disabled and the application-wide wait cursor is on, the wait
            // cursor is shown and default cursor handling is skipped.
            case Messages.WM_SETCURSOR:
                if (!Enabled && Application.UseWaitCursor)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    return;
                }
                break;

            case Messages.WM_GETMINMAXINFO:
                WmGetMinMaxInfo(ref m);
                return;

            case Messages.WM_NCCALCSIZE:
                WmNcCalcSize(ref m);
                return;

            // The whole frame is painted here and the default painting is skipped, so Windows
            // draws no frame of its own.
            case Messages.WM_NCPAINT:
                PaintNC(m.HWnd, m.WParam, active);
                m.Result = user32.TRUE;
                return;

            // The base is never called, so Windows does not repaint its own active or inactive
            // frame. The value 1 asks PaintNC for the whole frame.
            case Messages.WM_NCACTIVATE:
                active = m.WParam == user32.TRUE;

                if (Ribbon != null)
                {
                    NonClient.IsActive = active;
                }

                PaintNC(m.HWnd, (IntPtr)1, active);
                m.Result = user32.TRUE;
                UpdateBorderEffects();
                return;

            // Mouse moves are forwarded and still reach the default procedure. For the button
            // messages below, the base is skipped only when NonClient reports it handled the
            // click.
            case Messages.WM_NCMOUSEMOVE:
                if (NonClient != null)
                {
                    NonClient.NcMouseMove(MessageParameter.ToPoint(m.LParam));
                }
                break;

            case Messages.WM_NCLBUTTONDOWN:
                if (NonClient != null && NonClient.NcLButtonDown(MessageParameter.ToPoint(m.LParam), (HitTestCode)m.WParam.ToInt32()))
                {
                    return;
                }
                break;

            case Messages.WM_NCLBUTTONUP:
                if (NonClient != null && NonClient.NcLButtonUp(MessageParameter.ToPoint(m.LParam), (HitTestCode)m.WParam.ToInt32()))
                {
                    return;
                }
                break;

            case Messages.WM_NCRBUTTONUP:
                if (NonClient != null && NonClient.NcRButtonUp(m.LParam, (HitTestCode)(int)m.WParam.ToInt64()))
                {
                    return;
                }
                break;
        }

        base.WndProc(ref m);

        switch ((Messages)m.Msg)
        {
            // When the point lies over the NonClient control, that control overrides the hit-test
            // result the base produced.
            case Messages.WM_NCHITTEST:
                if (NonClient != null && NonClient.Contains(PointToClient(MessageParameter.ToPoint(m.LParam))))
                {
                    NonClient.ParentNcHitTest(ref m);
                    return;
                }
                break;

            case Messages.WM_CLOSE:
                if (lasthwnd != IntPtr.Zero && user32.IsWindow(lasthwnd))
                {
                    user32.SetActiveWindow(lasthwnd);
                    return;
                }
                break;

            // The listed commands force the non-client maximized flag on, while the second group
            // re-reads it from WindowState after the base has applied the command.
            case Messages.WM_SYSCOMMAND:
                var command = m.WParam.ToInt64();
                if (Ribbon != null)
                {
                    if (command == 0xF030 || command == 0xF032)
                    {
                        NonClient.Maximized = true;
                    }
                    else if (command == 0xF120 || command == 0xF122 || command == 0xF012)
                    {
                        NonClient.Maximized = WindowState == FormWindowState.Maximized;
                    }
                }
                break;
        }
    }


    /// <summary>
    /// The window size is derived from the requested client size, and UpdateBounds then records x
    /// and y as the client size. For example, 300 by 278 gives a 306 by 284 window.
    /// </summary>
    protected override void SetClientSizeCore(int x, int y)
    {
        Size = SizeFromClientSize(x, y);
        UpdateBounds(Location.X, Location.Y, Size.Width, Size.Height, x, y);
    }

    protected override Size SizeFromClientSize(Size clientSize) =>
        SizeFromClientSize(clientSize.Width, clientSize.Height);

    /// <summary>
    /// Adds BorderWidth on each side, matching the inset applied by WmNcCalcSize.
    /// </summary>
    private static Size SizeFromClientSize(int x, int y) =>
        new(x + BorderWidth + BorderWidth, y + BorderWidth + BorderWidth);

    protected override void OnCreateControl()
    {
        base.OnCreateControl();

        if (!IsDisposed && !Disposing)
        {
            int pvAttribute = 1;
            // The final 4 is the byte size of the int passed by reference.
            DwmApi.DwmSetWindowAttribute(Handle, DWMWindowAttribute.DWMWA_NCRENDERING_POLICY, ref pvAttribute, 4);
        }

        // Outside design mode Ribbon must already be set here, as it is dereferenced without a
        // null check.
        if (!IDE.DesignMode)
        {
            Ribbon.Maximized = WindowState == FormWindowState.Maximized;
        }
    }

    protected override void OnHelpRequested(HelpEventArgs helpEventArgs)
    {
        // Help links are only opened while no mouse button is held. Handled comes from
        // OpenHelpLink's result, and the base still runs afterwards.
        if (MouseButtons == MouseButtons.None)
        {
            helpEventArgs.Handled = InProductContent.OpenHelpLink(InProductContentId, null);
        }

        base.OnHelpRequested(helpEventArgs);
    }

    /// <summary>
    /// Draws the whole window area in window-relative coordinates into the buffered context PaintNC
    /// provides, in order: background, border, status bar.
    /// </summary>
    protected virtual void OnPaintNonClient(Graphics graphics, Rectangle bounds)
    {
        // Fill background
        using (var br = new SolidBrush(MetroTheme.ColorTable.WindowColor))
            graphics.FillRectangle(br, bounds);

        PaintBorder(graphics, bounds);
        PaintStatusBar(graphics, bounds);
    }

    /// <summary>
    /// Fills a 32-pixel strip along the bottom edge of the given bounds.
    /// </summary>
    protected virtual void PaintStatusBar(Graphics graphics, Rectangle bounds)
    {
        using (var brush = new SolidBrush(MetroTheme.ColorTable.StatusBarBackgroundColor))
            graphics.FillRectangle(brush, new Rectangle(bounds.Left, bounds.Bottom - 32, bounds.Width, 32));
    }

    /// <summary>
    /// The bounds element is written only in the normal state, with its DPI and coordinate kind as
    /// returned by SavedWindowBounds.Capture. Window state and centre are written unless the form
    /// is minimized, so a minimized form adds nothing.
    /// </summary>
    protected virtual void GetState(XmlTextWriter writer)
    {
        if (writer == null)
        {
            throw new ArgumentNullException("writer");
        }
        if (WindowState == FormWindowState.Normal)
        {
            SavedWindowBounds savedBounds = SavedWindowBounds.Capture(Bounds, DeviceDpi, DpiAwareness.IsEnabled);
            writer.WriteStartElement("bounds");
            writer.WriteAttributeString("x", Convert.ToString(savedBounds.Bounds.X));
            writer.WriteAttributeString("y", Convert.ToString(savedBounds.Bounds.Y));
            writer.WriteAttributeString("w", Convert.ToString(savedBounds.Bounds.Width));
            writer.WriteAttributeString("h", Convert.ToString(savedBounds.Bounds.Height));
            writer.WriteAttributeString(DpiAttribute, Convert.ToString(savedBounds.Dpi));
            WriteCoordinates(writer, savedBounds.IsPhysical);
            writer.WriteEndElement();
        }
        if (WindowState != FormWindowState.Minimized)
        {
            writer.WriteElementString("windowstate", Enum.GetName(typeof(FormWindowState), WindowState));
            writer.WriteStartElement("windowcenter");
            writer.WriteAttributeString("x", Convert.ToString(Bounds.Center().X));
            writer.WriteAttributeString("y", Convert.ToString(Bounds.Center().Y));
            WriteCoordinates(writer, DpiAwareness.IsEnabled);
            writer.WriteEndElement();
        }
    }

    /// <summary>
    /// Has an effect only with DPI awareness on: StartPosition becomes Manual so WinForms keeps the
    /// position already chosen, and OnLoad re-centres after scaling.
    /// </summary>
    protected void MarkCenteredBeforeDpiScaling()
    {
        if (DpiAwareness.IsEnabled)
        {
            StartPosition = FormStartPosition.Manual;
            isCenteredBeforeDpiScaling = true;
        }
    }

    private static void WriteCoordinates(XmlTextWriter writer, bool isPhysical)
    {
        writer.WriteAttributeString(CoordinatesAttribute, isPhysical ? PhysicalCoordinates : VirtualizedCoordinates);
    }

    /// <summary>
    /// A non-empty coords attribute decides alone, with "physical" meaning physical coordinates.
    /// Without it, the presence of a dpi attribute marks the node as physical.
    /// </summary>
    private static bool HasPhysicalCoordinates(XmlNode node)
    {
        string coordinatesSystem = node.GetAttribute(CoordinatesAttribute);
        return coordinatesSystem.Length > 0 ? coordinatesSystem == PhysicalCoordinates : node.Attributes?[DpiAttribute] != null;
    }

    /// <summary>
    /// Restores saved bounds when they fit on the virtual screen; otherwise the form is centred on
    /// the screen holding the saved centre, or on the default screen. Window state is applied last.
    /// </summary>
    protected virtual void SetState(XmlDocument xd)
    {
        if (xd == null)
        {
            throw new ArgumentNullException("xd");
        }

        Rectangle bounds = Rectangle.Empty;
        // Taken once, so that the bounds and the centre are both restored against the same monitor
        // layout.
        MonitorLayout cachedLayout = MonitorLayout.Current();
        XmlNode? boundsNode = xd.DocumentElement!.SelectSingleNode("bounds");
        if (boundsNode != null)
        {
            int x = Convert.ToInt32(boundsNode.GetAttribute("x", 0));
            int y = Convert.ToInt32(boundsNode.GetAttribute("y", 0));
            int width = Convert.ToInt32(boundsNode.GetAttribute("w", 0));
            int height = Convert.ToInt32(boundsNode.GetAttribute("h", 0));
            int dpi = Convert.ToInt32(boundsNode.GetAttribute(DpiAttribute, 96));
            SavedWindowBounds saved = new SavedWindowBounds(new Rectangle(x, y, width, height), dpi, HasPhysicalCoordinates(boundsNode));
            // Missing x, y, w and h default to 0 and dpi to 96. Size minus ClientSize is the
            // current frame size passed to the restore.
            bounds = saved.Restore(Size - ClientSize, DpiAwareness.IsEnabled, cachedLayout);
            // A rectangle reaching even partly outside the virtual screen is discarded, so the
            // form falls back to centring.
            if (!SystemInformation.VirtualScreen.Contains(bounds))
            {
                bounds = Rectangle.Empty;
            }
            // Manual is set whenever a bounds element exists, even if its rectangle was just
            // discarded.
            StartPosition = FormStartPosition.Manual;
        }
        if (bounds.IsEmpty)
        {
            // In the fallback, a non-empty MinimumSize becomes the starting size before centring.
            if (!MinimumSize.IsEmpty)
            {
                Size = MinimumSize;
            }
            XmlNode? centerNode = xd.DocumentElement.SelectSingleNode("windowcenter");
            if (centerNode != null)
            {
                Point prevMaximizedCenter = SavedWindowBounds.RestoreLocation(new Point(
                    Convert.ToInt32(centerNode.GetAttribute("x", 0)),
                    Convert.ToInt32(centerNode.GetAttribute("y", 0))
                ),
                    HasPhysicalCoordinates(centerNode),
                    DpiAwareness.IsEnabled,
                    cachedLayout);
                // The saved centre only picks the monitor; the form is then centred in that
                // monitor's full bounds.
                if (Screen.AllScreens.Any(screen => screen.Bounds.Contains(prevMaximizedCenter)))
                {
                    var maximizedScreenBounds = Screen.FromPoint(prevMaximizedCenter).Bounds;
                    // For example, a monitor at X = 1920 that is 1920 wide and a form 800 wide
                    // give X = 1920 + (1920 - 800) / 2 = 2480.
                    Location = new Point(maximizedScreenBounds.X + (maximizedScreenBounds.Width - Size.Width) / 2,
                        maximizedScreenBounds.Y + (maximizedScreenBounds.Height - Size.Height) / 2);
                }
                else
                {
                    CenterToScreen();
                }
            }
            else
            {
                CenterToScreen();
            }
            MarkCenteredBeforeDpiScaling();
        }
        else
        {
            Bounds = bounds;
        }

        // Without a windowstate element the environment default applies. An unknown name makes
        // Enum.Parse throw after the bounds have already been applied.
        var state = Zaldaren.Windows.Forms.Instances.EnvironmentSettings.DefaultWindowState;
        var stateNode = xd.DocumentElement.SelectSingleNode("windowstate");
        if (stateNode != null)
        {
            state = (FormWindowState)Enum.Parse(typeof(FormWindowState), stateNode.FirstChild!.Value!);
        }

        WindowState = state;
    }

    private void UpdateRibbonCaption()
    {
        if (Ribbon != null)
        {
            // The separator appears only when both parts are non-empty; for example "Doc" and
            // "App" give "Doc - App", while "Doc" and "" give "Doc".
            string separator = !string.IsNullOrEmpty(applicationText) && !string.IsNullOrEmpty(windowText) ? " - " : string.Empty;
            Ribbon.FormCaption = windowText + separator + applicationText;
            Ribbon.Invalidate(false);
        }
    }

    /// <summary>
    /// Creates one 8-pixel effect window per edge, except in design mode.
    /// </summary>
    private void CreateBorderEffects()
    {
        if (!IDE.DesignMode)
        {
            const int size = 8;
            borderEffectWindows[0] = new BorderEffectWindow(this, BorderEffectEdge.Left, size);
            borderEffectWindows[1] = new BorderEffectWindow(this, BorderEffectEdge.Top, size);
            borderEffectWindows[2] = new BorderEffectWindow(this, BorderEffectEdge.Right, size);
            borderEffectWindows[3] = new BorderEffectWindow(this, BorderEffectEdge.Bottom, size);
        }
    }

    private void UpdateBorderEffects()
    {
        // The design-mode check guards the loop, since no windows were created in design mode.
        if (!IDE.DesignMode)
        {
            foreach (var window in borderEffectWindows)
            {
                window.Active = active;
            }
        }
    }

    /// <summary>
    /// The base fills in the defaults first; their maximized size and position are then fitted to
    /// the working area of the monitor holding most of the form.
    /// </summary>
    private void WmGetMinMaxInfo(ref Message m)
    {
        base.WndProc(ref m);

        Screen screen = Screen.FromRectangle(Bounds);

        var mmi = (MINMAXINFO)m.GetLParam(typeof(MINMAXINFO));
        // The largest tracking size is the working area less the default maximized offset, so a
        // maximized window covers only the working area.
        mmi.ptMaxTrackSize.X = screen.WorkingArea.Width - mmi.ptMaxPosition.X;
        mmi.ptMaxTrackSize.Y = screen.WorkingArea.Height - mmi.ptMaxPosition.Y;
        // This moves the maximized position by the working area's offset within the monitor; for
        // example, a working area starting at X = 60 on a monitor starting at 0 adds 60.
        mmi.ptMaxPosition.X += screen.WorkingArea.X - screen.Bounds.X;
        mmi.ptMaxPosition.Y += screen.WorkingArea.Y - screen.Bounds.Y;
        // The edited structure is written back over the caller's buffer, and zero tells Windows
        // the message was processed.
        Marshal.StructureToPtr(mmi, m.LParam, true);
        m.Result = IntPtr.Zero;
    }

    /// <summary>
    /// Turns the proposed window rectangle into the client rectangle by removing BorderWidth from
    /// each side, unless the border style is None.
    /// </summary>
    private void WmNcCalcSize(ref Message m)
    {
        // With wParam FALSE, lParam points at a single RECT, which is rewritten in place. For
        // example, a window from (100,100) to (900,700) gets the client area (103,103) to
        // (897,697).
        if (m.WParam == user32.FALSE)
        {
            var bounds = (Rectangle)(RECT)m.GetLParam(typeof(RECT));
            if (FormBorderStyle != FormBorderStyle.None)
            {
                bounds = Rectangle.FromLTRB(bounds.Left + BorderWidth, bounds.Top + BorderWidth, bounds.Right - BorderWidth, bounds.Bottom - BorderWidth);
            }

            Marshal.StructureToPtr(RECT.FromRectangle(bounds), m.LParam, false);
        }
        else if (m.WParam == user32.TRUE)
        {
            // With wParam TRUE, lParam points at NCCALCSIZE_PARAMS, and the new window position
            // comes from its WINDOWPOS.
            var nccalcsizeParams = (NCCALCSIZE_PARAMS)m.GetLParam(typeof(NCCALCSIZE_PARAMS));
            var windowpos = new WINDOWPOS();
            if (nccalcsizeParams.lppos != IntPtr.Zero)
                Marshal.PtrToStructure(nccalcsizeParams.lppos, windowpos);
            else
            {
                // Mono's X11 driver hands no WINDOWPOS along; its proposed window rectangle is rgrc0.
                Rectangle proposed = nccalcsizeParams.rgrc0;
                windowpos = new WINDOWPOS { x = proposed.X, y = proposed.Y, cx = proposed.Width, cy = proposed.Height };
            }

            var rect = new Rectangle(windowpos.x, windowpos.y, windowpos.cx, windowpos.cy);
            if (FormBorderStyle != FormBorderStyle.None)
            {
                rect = Rectangle.FromLTRB(rect.Left + BorderWidth, rect.Top + BorderWidth, rect.Right - BorderWidth, rect.Bottom - BorderWidth);
            }

            nccalcsizeParams.rgrc0 = RECT.FromRectangle(rect);
            // The computed client rectangle is written into both rgrc0 and rgrc1.
            nccalcsizeParams.rgrc1 = nccalcsizeParams.rgrc0;
            Marshal.StructureToPtr(nccalcsizeParams, m.LParam, false);
        }
        m.Result = IntPtr.Zero;
    }

    /// <summary>
    /// hrgn is the update region of WM_NCPAINT, or 1 when WM_NCACTIVATE wants the whole frame.
    /// Paints nothing for borderless forms, a failed GetWindowRect or a zero-sized window.
    /// </summary>
    private void PaintNC(IntPtr hwnd, IntPtr hrgn, bool active)
    {
        if (FormBorderStyle == FormBorderStyle.None)
        {
            return;
        }

        var windowRect = new RECT();
        if (!user32.GetWindowRect(hwnd, ref windowRect))
        {
            return;
        }

        var windowBounds = new Rectangle(0, 0, windowRect.Width, windowRect.Height);
        if (windowBounds.Width == 0 || windowBounds.Height == 0)
        {
            return;
        }

        // GetWindowRect's origin is added to the inner region, because the device-context clip
        // region uses screen coordinates.
        int ox = windowRect.Left;
        int oy = windowRect.Top;

        // Exclude inner bounds from clip region
        IntPtr innerRegion = gdi32.CreateRectRgn(ox + BorderWidth, oy + BorderWidth,
            ox + windowBounds.Right - BorderWidth, oy + windowBounds.Bottom - BorderWidth);

        // Retrieve window DC for processing
        IntPtr hdc = IntPtr.Zero;

        // For the whole frame, the inner rectangle is excluded so only the border strip can be
        // drawn.
        if (hrgn == (IntPtr)1)
        {
            // Visible region
            hdc = user32.GetDCEx(hwnd, innerRegion, (uint)(DeviceContextFlags.DCX_WINDOW | DeviceContextFlags.DCX_CACHE | DeviceContextFlags.DCX_CLIPSIBLINGS | DeviceContextFlags.DCX_EXCLUDERGN | DeviceContextFlags.DCX_USESTYLE));
        }
        else
        {
            // Mixed region, need to determine which parts are visible
            _ = gdi32.CombineRgn(innerRegion, hrgn, innerRegion, RegionCombineMode.DIFF);
            // For a partial update, the inner rectangle is first removed from the update region,
            // and drawing is then limited to what remains.
            hdc = user32.GetDCEx(hwnd, innerRegion, (uint)(DeviceContextFlags.DCX_WINDOW | DeviceContextFlags.DCX_CACHE | DeviceContextFlags.DCX_CLIPSIBLINGS | DeviceContextFlags.DCX_INTERSECTRGN | DeviceContextFlags.DCX_USESTYLE));
        }

        // GetDCEx takes ownership of the clip region once it returns a DC, so the region is
        // deleted here only when that call fails.
        if (hdc == IntPtr.Zero)
        {
            if (innerRegion != IntPtr.Zero)
            {
                gdi32.DeleteObject(innerRegion);
            }

            return;
        }

        try
        {
            // The Graphics is disposed at the end of the try block, before ReleaseDC runs in
            // finally.
            using var graphics = Graphics.FromHdc(hdc);
            Painter.BufferedPaintWithDefaultContext(graphics, windowBounds, OnPaintNonClient);
            graphics.Flush(FlushIntention.Flush);
        }
        catch (ExternalException)
        {
            // See .NET CLR source:
            // ThrowIfFailed does not actually perform anything, it just returns a failed HRESULT if any.
            // The method throws an exception only when SafeNativeMethods.Gdip.ThrowOnUnmanagedResourceErrors is true, but this flag is always false.
            // The only way to directly set that flag seems to be in a .config file, and this is undesirable.
        }
        finally
        {
            if (hdc != IntPtr.Zero)
            {
                user32.ReleaseDC(hwnd, hdc);
            }
        }
    }

    private void PaintBorder(Graphics graphics, Rectangle bounds)
    {
        using var pen = new Pen(MetroTheme.ColorTable.WindowBorderColor);
        // A one-pixel pen draws the right and bottom lines at X + Width and Y + Height, so
        // shrinking by one keeps them inside; an 806-wide window gets lines at 0 and 805.
        bounds.Width--;
        bounds.Height--;
        graphics.DrawRectangle(pen, bounds);
    }

    /// <summary>
    /// Invalidates the frame and all children when a handle exists, then Update paints the pending
    /// areas synchronously.
    /// </summary>
    private void MetroThemeColorTableChanged(object sender, EventArgs args)
    {
        if (IsHandleCreated)
        {
            user32.RedrawWindow(
                Handle,
                IntPtr.Zero,
                IntPtr.Zero,
                RedrawWindowFlag.RDW_INVALIDATE
                | RedrawWindowFlag.RDW_ALLCHILDREN
                | RedrawWindowFlag.RDW_ERASE
                | RedrawWindowFlag.RDW_FRAME);
        }

        Update();
    }
}
