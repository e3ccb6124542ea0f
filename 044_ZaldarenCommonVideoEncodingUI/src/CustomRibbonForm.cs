/*
 * Base form for ribbon-style application windows. The constructor builds a ribbon and a status bar
 * that share one RibbonManager, then asks overridable PopulateRibbon methods to fill them, with
 * XML helpers that turn element trees into chunks, nested layouts and controls. On load it
 * restores the saved window bounds and state from the registry, then runs the licensing check,
 * which can exit the application; on close it writes the bounds and state back. Window messages
 * are intercepted so WM_GETMINMAXINFO supplies the minimum, maximum and maximized sizes, and on
 * pre-Vista systems a clipping region is applied while maximized. Licensing, activation and update
 * checks go through Fireball.Instance, with subclasses supplying keys, trial status and the update
 * version through virtual members.
 */
using System;
using System.Drawing;
using System.Text;
using System.Collections;
using System.Windows.Forms;
using System.ComponentModel;
using System.Security.Permissions;

using Zaldaren.Ribbon;
using Zaldaren.Ribbon.Controls;
using Zaldaren.Ribbon.Items;
using Zaldaren.Ribbon.Items.Containers;
using Zaldaren.Ribbon.Items.Containers.Strips;
using System.Runtime.InteropServices;
using System.Xml;
using Zaldaren;
using Zaldaren.Windows.Forms;
using Zaldaren.Xml;
using Zaldaren.Resources;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.FireballClient;
using Zaldaren.Configuration;
using Zaldaren.Design;
using Zaldaren.Design.UI.Ribbon;

namespace Zaldaren.Common.Video.Encoding.UI {
  public class CustomRibbonForm : Zaldaren.Ribbon.Controls.RibbonForm {

    /// <summary>
    /// Shared by the ribbon and the status bar, so both use the same CustomRibbonRenderer and owner
    /// form.
    /// </summary>
    protected Zaldaren.Ribbon.Controls.RibbonManager ribbonManager;
    protected Zaldaren.Ribbon.Controls.StatusBar statusbar;
    protected Zaldaren.Windows.Forms.Ribbon.CustomRibbon ribbon;

    /// <summary>
    /// Backing field for Current; it is static, so one value is shared by every CustomRibbonForm in
    /// the process.
    /// </summary>
    static CustomRibbonForm current = null;
    private System.ComponentModel.IContainer components;
    ArrayList tabs = new ArrayList();

    public CustomRibbonForm() {
      // The application icon is only assigned at run time, not when the designer hosts the form.
      if (!IDE.DesignMode) Icon = Zaldaren.Windows.Forms.ZaldarenApplication.Icon;

      InitializeComponent();

      // Layout stays suspended across the whole build, so adding the ribbon, the status bar and
      // the populated items leads to one layout pass at ResumeLayout.
      SuspendLayout();
      AutoScaleMode = AutoScaleMode.None;
      // Only the first form constructed registers itself as Current; later forms leave it
      // unchanged unless the setter is called.
      if (Current == null) Current = this;

      ribbon = new Zaldaren.Windows.Forms.Ribbon.CustomRibbon();
      ribbon.SuspendLayout();
      ribbon.ApplicationImage = StockResources.GetSharedImage(StockImages.Ribbon_ApplicationButton);

      // With Segoe UI installed, the form uses 9pt and the ribbon 8.25pt; without it, both use
      // 8.25pt Tahoma. The status bar copies the ribbon font below.
      if (Fonts.IsInstalled("Segoe UI")) {
        Font = new Font("Segoe UI", 9, FontStyle.Regular, GraphicsUnit.Point, 0);
        ribbon.Font = new Font("Segoe UI", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      }
      else {
        Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
        ribbon.Font = new Font("Tahoma", 8.25F, FontStyle.Regular, GraphicsUnit.Point, 0);
      }

      ribbonManager = new RibbonManager();
      ribbonManager.OwnerForm = this;
      ribbonManager.Renderer = new Zaldaren.Windows.Forms.Ribbon.CustomRibbonRenderer();
      ribbon.Manager = ribbonManager;

      statusbar = new Zaldaren.Ribbon.Controls.StatusBar();
      statusbar.MainStrip = new Zaldaren.Ribbon.Items.Containers.Strips.StatusBarStrip();
      statusbar.ExtendedStrip = new StatusBarStrip();
      statusbar.Manager = ribbonManager;
      statusbar.Font = ribbon.Font;

      this.Controls.Add(ribbon);
      this.Controls.Add(statusbar);

      // PopulateRibbon is virtual and runs inside this base constructor, so a subclass override
      // executes before the subclass constructor body and cannot rely on fields that body assigns.
      PopulateRibbon();

      ribbon.ResumeLayout();
      ResumeLayout();
    }

    protected override void OnLoad(EventArgs e) {
      // LoadState sets StartPosition to Manual and applies the saved bounds and window state
      // before the base load handling runs.
      LoadState();
      
      // The bounds are captured and reapplied so that anything the base OnLoad does to position or
      // size cannot undo what LoadState restored.
      Rectangle temp = Bounds;
      base.OnLoad(e);
      Bounds = temp;

      // Runs after the window is positioned. With the default GetLicenseKeys returning an empty
      // array, this check ends in Application.Exit.
      CheckLicensing();
    }

    protected override void OnClosed(EventArgs e) {
      base.OnClosed(e);
      // State is saved after the base close handling, while WindowState and the bounds still
      // reflect the form as the user left it.
      SaveState();
    }

    protected override CreateParams CreateParams {
      [SecurityPermission(SecurityAction.LinkDemand, UnmanagedCode = true)]
      get {
        // On Vista or later with the Aero style, the base parameters are returned unchanged.
        CreateParams cp = base.CreateParams;

        // enable a window animation when the form opens
        if (!Zaldaren.Win32.OS.IsWinVistaOrAbove || Zaldaren.Win32.OS.WindowStyle != Zaldaren.Win32.WindowStyle.Aero) {
          cp.Style |= 0x80000;
          cp.Style = cp.Style & ~0x400000;
        }

        return cp;
      }
    }

    /// <summary>
    /// Edits the MINMAXINFO block that LParam points to and writes it back in place. The minimum
    /// track size is clamped to the screen bounds: for example, a 2000x900 MinimumSize on a
    /// 1920x1080 screen becomes 1920x900.
    /// </summary>
    void WMGetMinMaxInfo(ref Message m) {
      Size minTrackSize = MinimumSize;
      Size maxTrackSize = MaximumSize;

      Screen scr = Screen.FromControl(this);

      Rectangle wa = scr.WorkingArea;
      
      if (!minTrackSize.IsEmpty || !maxTrackSize.IsEmpty || !wa.IsEmpty || IsRestrictedWindow) {

        // Change the properties of the MINMAXINFO structure.
        Zaldaren.Runtime.InteropServices.MINMAXINFO mmInfo = (Zaldaren.Runtime.InteropServices.MINMAXINFO)m.GetLParam(typeof(Zaldaren.Runtime.InteropServices.MINMAXINFO));

        if (!minTrackSize.IsEmpty) {
          if (minTrackSize.Width > scr.Bounds.Width) minTrackSize.Width = scr.Bounds.Width;
          if (minTrackSize.Height > scr.Bounds.Height) minTrackSize.Height = scr.Bounds.Height;

          mmInfo.ptMinTrackSize.X = minTrackSize.Width;
          mmInfo.ptMinTrackSize.Y = minTrackSize.Height;
        }

        if (!maxTrackSize.IsEmpty) {
          mmInfo.ptMaxTrackSize.X = maxTrackSize.Width;
          mmInfo.ptMaxTrackSize.Y = maxTrackSize.Height;
        }

        // The maximized rectangle is the working area grown by one frame border on each side,
        // positioned relative to the screen's own origin. Example: screen bounds at (1920,0),
        // working area (1920,0,1920,1040) and a 4x4 border give left 0 and top 0, so ptMaxPosition
        // is (-4,-4) and ptMaxSize is 1928x1048. The frame then sits just outside the working
        // area.
        if (!wa.IsEmpty && !IsRestrictedWindow) {

          Size border = SystemInformation.FrameBorderSize;

          int left = wa.X - scr.Bounds.Left;
          int top = wa.Y - scr.Bounds.Top;

          mmInfo.ptMaxPosition.X = left - border.Width;
          mmInfo.ptMaxPosition.Y = top - border.Height;
          mmInfo.ptMaxSize.X = wa.Width + border.Width * 2;
          mmInfo.ptMaxSize.Y = wa.Height + border.Height * 2;
        }

        // Restricted windows get a minimum track size of at least 100 pixels wide and three
        // caption-button heights tall.
        if (IsRestrictedWindow) {
          mmInfo.ptMinTrackSize.X = Math.Max(mmInfo.ptMinTrackSize.X, 100);
          mmInfo.ptMinTrackSize.Y = Math.Max(mmInfo.ptMinTrackSize.Y, SystemInformation.CaptionButtonSize.Height * 3);
        }

        // Copy the structure back into the Message.
        Marshal.StructureToPtr(mmInfo, m.LParam, true);
        // A zero result tells Windows the message was processed, with the edited structure as the
        // answer.
        m.Result = IntPtr.Zero;
      }
      // Only MDI children pass the message on to the base handler; for any other form the message
      // goes no further, even when the block above changed nothing.
      if (IsMdiChild) {
        base.WndProc(ref m);
      }
    }

    protected override void WndProc(ref Message m) {
      Zaldaren.Runtime.InteropServices.Messages msg = (Zaldaren.Runtime.InteropServices.Messages)m.Msg;
      // WM_GETMINMAXINFO never reaches base.WndProc from here; WMGetMinMaxInfo decides whether to
      // forward it.
      if (msg == Zaldaren.Runtime.InteropServices.Messages.WM_GETMINMAXINFO) {
        WMGetMinMaxInfo(ref m);
        return;
      }
      base.WndProc(ref m);
    }

    protected override void OnResize(EventArgs e) {
      base.OnResize(e);
      // Runs on every resize, so the clipping region follows the new size and is removed once the
      // window leaves the maximized state.
      UpdateRegion();
    }

    protected void UpdateRegion() {
      // Example: a maximized 1288x1048 window gets the region (4,4,1280,1040), which trims 4
      // pixels from every edge. The previous region is disposed only after the new one is
      // assigned.
      if (!IDE.DesignMode && WindowState == FormWindowState.Maximized && !Zaldaren.Win32.OS.IsWinVistaOrAbove) {   // leave some space for the autohide
        Region old = Region;
        Region = new Region(new Rectangle(4, 4, Width - 8, Height - 8));
        if (old != null) old.Dispose();
      }
      else if (!IDE.DesignMode && !Zaldaren.Win32.OS.IsWinVistaOrAbove && Region != null) {
        Region old = Region;
        Region = null;
        old.Dispose();
      }
    }

    /// <summary>
    /// The default delegates to PopulateRibbonTabs with no XML node. Both are empty in this class,
    /// so the ribbon stays empty unless a subclass overrides one of them.
    /// </summary>
    protected virtual void PopulateRibbon() {
      PopulateRibbonTabs(null);
    }

    /// <summary>
    /// Empty hook for subclasses that build the ribbon from an XML string.
    /// </summary>
    protected virtual void PopulateRibbon(string xml) {
    }

    protected virtual void PopulateRibbon(XmlNode node) {
    }

    /// <summary>
    /// Every nested layout and buttongroup element recurses through this virtual method, so an
    /// override applies at every nesting depth.
    /// </summary>
    protected virtual void PopulateRibbonStripLayout(StripLayout layout, XmlNode node) {
      PopulateStripLayout(layout, node);
    }

    /// <summary>
    /// Walks only the direct element children of node. Elements whose visible attribute is anything
    /// other than 1 are skipped, as are custom elements and unrecognised names. Each recognised
    /// element appends one item to layout, in document order.
    /// </summary>
    protected virtual void PopulateStripLayout(StripLayout layout, XmlNode node) {
      foreach (XmlNode item in node.ChildNodes) {
        if (item.NodeType == XmlNodeType.Element && XmlHelper.GetAttribute(item, "visible", "1") == "1") {
          if (item.Name == "custom") { }
          else if (item.Name == "button") {
            Zaldaren.Ribbon.Items.Button button = new Zaldaren.Ribbon.Items.Button();
            button.Text = XmlHelper.GetAttribute(item, "text", "None");
            // Only the exact values Integral and Separate select a split style; a missing or any
            // other value gives None.
            string dropdownstyle = XmlHelper.GetAttribute(item, "dropdownstyle", "None");
            if (dropdownstyle == "Integral") {
              button.DropDownStyle = Zaldaren.Ribbon.DropDownStyle.Integral;
            }
            else if (dropdownstyle == "Separate") {
              button.DropDownStyle = Zaldaren.Ribbon.DropDownStyle.Separate;
            }
            else {
              button.DropDownStyle = Zaldaren.Ribbon.DropDownStyle.None;
            }

            // Only Underneath changes the text placement; otherwise the button keeps its default
            // relation.
            string textlocation = XmlHelper.GetAttribute(item, "textlocation", null);
            if (textlocation == "Underneath") {
              button.TextContentRelation = TextContentRelation.Underneath;
            }
            button.Padding = new WidgetEdges(3);
            button.Stretch = false;
            layout.Items.Add(button);
          }
          else if (item.Name == "combobox") {
            Zaldaren.Ribbon.Items.ComboBox button = new Zaldaren.Ribbon.Items.ComboBox();
            // The display size and the drop-down size are each applied only when both width and
            // height parse to values above zero, so one missing dimension leaves that size at its
            // default.
            int swidth = Convert.ToInt32(XmlHelper.GetAttribute(item, "displaysizewidth", "0"));
            int sheight = Convert.ToInt32(XmlHelper.GetAttribute(item, "displaysizeheight", "0"));
            if (swidth > 0 && sheight > 0) button.DisplaySize = new Size(swidth, sheight);
            swidth = Convert.ToInt32(XmlHelper.GetAttribute(item, "dropdownwidth", "0"));
            sheight = Convert.ToInt32(XmlHelper.GetAttribute(item, "dropdownheight", "0"));
            if (swidth > 0 && sheight > 0) button.DropDownSize = new Size(swidth, sheight);

            button.Stretch = XmlHelper.GetAttribute(item, "stretch", "0") == "1";
            layout.Items.Add(button);
          }
          else if (item.Name == "checkbox") {
            Zaldaren.Ribbon.Items.CheckBox cb = new Zaldaren.Ribbon.Items.CheckBox();
            cb.Stretch = XmlHelper.GetAttribute(item, "stretch", "0") == "1";
            layout.Items.Add(cb);
          }
          else if (item.Name == "label") {
            Zaldaren.Ribbon.Items.Label label = new Zaldaren.Ribbon.Items.Label();
            label.Stretch = XmlHelper.GetAttribute(item, "stretch", "0") == "1";
            label.ShowText = XmlHelper.GetAttribute(item, "showtext", "1") == "1";
            label.LabelAlignment = XmlHelper.GetAttribute(item, "alignment", "Near") == "Far" ? Alignment.Far : Alignment.Near;
            layout.Items.Add(label);
          }

          else if (item.Name == "separator") {
            Separator separator = new Separator();
            layout.Items.Add(separator);
          }
          else if (item.Name == "gallery") {
            Zaldaren.Ribbon.Items.Containers.RibbonGallery gallery = new Zaldaren.Ribbon.Items.Containers.RibbonGallery();
            int width = Convert.ToInt32(XmlHelper.GetAttribute(item, "width", "0"));
            // Only the viewport width changes; the gallery keeps its existing height.
            if (width > 0) gallery.ViewportSize = new Size(width, gallery.ViewportSize.Height);

            gallery.Stretch = XmlHelper.GetAttribute(item, "stretch", "0") == "1";

            layout.Items.Add(gallery);
          }
          else if (item.Name == "layout") {
            StripLayout rowstripLayout = new StripLayout();
            string direction = XmlHelper.GetAttribute(item, "direction");
            // A Vertical direction also switches justification to Near; any other value keeps the
            // StripLayout defaults.
            if (direction == "Vertical") {
              rowstripLayout.LayoutDirection = LayoutDirection.Vertical;
              rowstripLayout.ItemJustification = ItemJustification.Near;
            }

            rowstripLayout.Stretch = (XmlHelper.GetAttribute(item, "stretch", "0") == "1");
            string itemSpacing = XmlHelper.GetAttribute(item, "itemspacing", "0");
            rowstripLayout.ItemSpacing = Convert.ToInt32(itemSpacing);
            string padding = XmlHelper.GetAttribute(item, "padding", "");
            // Padding takes either one number for all edges or four comma-separated numbers passed
            // in order to WidgetEdges; an empty attribute leaves the default padding. Example: "2"
            // gives 2 on every edge, while "1,2,3,4" passes 1, 2, 3 and 4.
            string[] pads = padding.Split(',');
            if (pads.Length > 0 && pads[0].Length > 0) {
              if (pads.Length == 1) {
                rowstripLayout.Padding = new WidgetEdges(Convert.ToInt32(pads[0]));
              }
              else {
                rowstripLayout.Padding = new WidgetEdges(Convert.ToInt32(pads[0]),
                  Convert.ToInt32(pads[1]),
                  Convert.ToInt32(pads[2]),
                  Convert.ToInt32(pads[3])
                );
              }
            }

            // The nested layout is added to its parent before its own children are populated from
            // the same element.
            layout.Items.Add(rowstripLayout);
            PopulateRibbonStripLayout(rowstripLayout, item);
          }
          else if (item.Name == "buttongroup") {
            ButtonGroup buttonGroup = new ButtonGroup();
            string direction = XmlHelper.GetAttribute(item, "direction");
            if (direction == "Vertical") {
              buttonGroup.LayoutDirection = LayoutDirection.Vertical;
              buttonGroup.ItemJustification = ItemJustification.Near;
            }

            // Button groups ignore the stretch and spacing attributes and always use no stretch
            // and zero spacing.
            buttonGroup.Stretch = false;
            buttonGroup.ItemSpacing = 0;

            layout.Items.Add(buttonGroup);
            PopulateRibbonStripLayout(buttonGroup, item);
          }
        }
      }
    }

    /// <summary>
    /// Each element child of node names a chunk by its text attribute. A chunk already on the tab
    /// with the same text, compared case-insensitively, is reused, so repeated elements merge their
    /// items into one chunk. Attributes such as importance and spacing are read only when the chunk
    /// is first created.
    /// </summary>
    protected virtual void PopulateRibbonChunks(RibbonTab tab, XmlNode node) {
      if (node != null) {
        foreach (XmlNode item in node.ChildNodes) {
          if (item.NodeType == XmlNodeType.Element) {
            string text = XmlHelper.GetAttribute(item, "text");
            string commandname = XmlHelper.GetAttribute(item, "command");
            string command = commandname;
            if (command.Length > 0 && !command.EndsWith("Command")) command = command + "Command";

            RibbonChunk rc = null;
            foreach (RibbonChunk chunk in tab.Chunks) {
              if (string.Compare(chunk.Text, text, true) == 0) {
                rc = chunk;
                break;
              }
            }

            if (rc == null) {
              rc = new RibbonChunk();
              rc.Text = XmlHelper.GetAttribute(item, "text");
              string furtheroptions = XmlHelper.GetAttribute(item, "furtheroptions", "0");
              rc.FurtherOptions = furtheroptions == "1";
              string importance = XmlHelper.GetAttribute(item, "importance", "0");
              rc.Importance = Convert.ToInt32(importance);
              string direction = XmlHelper.GetAttribute(item, "direction");
              if (direction == "Vertical") rc.LayoutDirection = LayoutDirection.Vertical;
              rc.Stretch = XmlHelper.GetAttribute(item, "stretch", "0") == "1";
              string itemjustification = XmlHelper.GetAttribute(item, "itemjustification", "center");
              if (itemjustification == "near") rc.ItemJustification = ItemJustification.Near;
              string itemSpacing = XmlHelper.GetAttribute(item, "itemspacing", "0");
              rc.ItemSpacing = Convert.ToInt32(itemSpacing);

              // New chunks always get 3 pixels of padding, whatever the XML says.
              rc.Padding = new WidgetEdges(3);

              tab.Chunks.Add(rc);
            }

            // Items are appended whether the chunk was found or created, so a second element with
            // the same text adds its items after the first one's.
            PopulateRibbonStripLayout(rc, item);
          }
        }
      }
    }

    protected virtual void PopulateRibbonTabs(XmlNode node) {
    }

    /// <summary>
    /// Static and shared by all forms; the setter can replace the form that the constructor
    /// registered.
    /// </summary>
    public static CustomRibbonForm Current {
      get { return current; }
      set { current = value; }
    }

    /// <summary>
    /// Returning false makes GetLicenseState report None, which CheckLicensing turns into an
    /// application exit.
    /// </summary>
    protected virtual bool VerifyLicense() {
      return true;
    }

    LicenseState GetLicenseState() {
      return GetLicenseState(true);
    }
    /// <summary>
    /// The form is disabled for the whole check, and its earlier Enabled value is restored in the
    /// finally block, including on early returns and exceptions. The result is None when
    /// VerifyLicense fails or no keys are supplied, and Invalid when TrialExpired is true.
    /// Otherwise it is the state Fireball.Instance reports, after the licensing dialog when
    /// showdialog is true.
    /// </summary>
    LicenseState GetLicenseState(bool showdialog) {
      bool enabled = Enabled;
      Enabled = false;
      try {
        if (!VerifyLicense()) return LicenseState.None;

        string[] appids = GetLicenseKeys();
        if (appids == null || appids.Length == 0) return LicenseState.None;

        // Application ids and branding are assigned before the trial check, so they are set even
        // when the method returns Invalid.
        Fireball.Instance.ApplicationIDs = appids;
        Fireball.Instance.ApplicationName = Zaldaren.Design.Workspace.ApplicationFullName;
        Fireball.Instance.AppImage = ZaldarenApplication.Icon128;
        Fireball.Instance.AppIcon = ZaldarenApplication.AppIcon;
        Fireball.Instance.AppNameImage = StockResources.GetSharedImage(StockImages.FireballApplication);

        if (TrialExpired) {
          return LicenseState.Invalid;
        }

        if (showdialog) {
          Fireball.Instance.DoLicensing();
        }

        return Fireball.Instance.LicenseState;
      }
      finally {
        Enabled = enabled;
      }
    }

    protected virtual bool TrialExpired { get { return false; } }

    protected virtual string[] GetLicenseKeys() {
      return new string[] { };
    }

    /// <summary>
    /// LicenseStateChanged is raised before the state is acted on, so subclasses see it even when
    /// the application is about to exit. Full, IgnoreTrial and Trial let the form continue; None,
    /// Invalid, InvalidSoftwareKey and Revoked call Application.Exit.
    /// </summary>
    public virtual void CheckLicensing() {
      LicenseState state = GetLicenseState();

      LicenseStateChanged();

      switch (state) {
        case LicenseState.None:
          Application.Exit();
          break;
        case LicenseState.Invalid:
        case LicenseState.InvalidSoftwareKey:
        case LicenseState.Revoked:
          Application.Exit();
          break;
        case LicenseState.Full:
        case LicenseState.IgnoreTrial:
        case LicenseState.Trial:
          break;
      }
    }
    /// <summary>
    /// Subclasses are notified through LicenseStateChanged after the dialog, whatever the dialog
    /// did.
    /// </summary>
    public virtual void RegisterProduct() {
      Fireball.Instance.DoRegistrationDialog();
      LicenseStateChanged();
    }
    /// <summary>
    /// Cancelling the confirmation does nothing. After confirmation, deactivation only proceeds
    /// when the activation server is reachable, and the form then closes; otherwise a warning is
    /// shown and the form stays open.
    /// </summary>
    public virtual void DeactivateProduct() {
      if (MessageBoxEx.Show("This will deactivate this product on this machine.", MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk) == DialogResult.OK) {
        if (Fireball.Instance.CanConnectToActivationServer()) {
          Fireball.Instance.DeactivateAndClear();
          this.Close();
        }
        else {
          MessageBoxEx.Show("Unable to connect to the activation server. Check your internet connection and try again.", MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
      }
    }
    /// <summary>
    /// Queries the state without showing the licensing dialog, then runs the licensing flow only
    /// for the Trial and IgnoreTrial states.
    /// </summary>
    public virtual void ActivateProduct() {
      LicenseState licenseState = GetLicenseState(false);
      if (licenseState == LicenseState.Trial || licenseState == LicenseState.IgnoreTrial) {
        Fireball.Instance.DoLicensing();
        LicenseStateChanged();
      }
    }

    protected virtual string GetUpdateVersion() {
      return string.Empty;
    }

    public virtual void CheckForUpdates(bool force) {

      string version = GetUpdateVersion();

      int currenttag = AssemblyEx.GetEntryAssembly().GetName().Version.Minor;
      int currentbuild = Convert.ToInt32(StockResources.GetString("fireballbuildnumber"));

      if (!string.IsNullOrEmpty(version) && Fireball.Instance.CheckForUpdates(version, currenttag, currentbuild, force)) {
        if (DialogResult.Yes == MessageBoxEx.Show(
            StockResources.GetString("updateavail"),
            StockResources.GetString("updateavailcaption"), MessageBoxButtons.YesNo, MessageBoxIcon.Information)) {

          Fireball.Instance.ShowUpdates(version, currenttag, currentbuild);
        }
      }
      else {
        // Reached when there is no version or the update check returns false; unforced calls stay
        // silent.
        if (force) {
          MessageBoxEx.Show(
            StockResources.GetString("noupdates"),
            StockResources.GetString("noupdatescaption"), MessageBoxButtons.OK);
        }
      }
    }

    protected virtual void LicenseStateChanged() { }

    /// <summary>
    /// Position and size are only written in the Normal state, so a maximized form keeps the last
    /// normal bounds for its next launch. A minimized state is never stored, so the form does not
    /// reopen minimized.
    /// </summary>
    void SaveState() {
      if (WindowState == FormWindowState.Normal) {
        RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultFormX", Left.ToString());
        RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultFormY", Top.ToString());
        RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultFormWidth", Width.ToString());
        RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultFormHeight", Height.ToString());
      }
      if (WindowState != FormWindowState.Minimized) {
        RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultFormWindowState", WindowState.ToString());
      }
    }

    /// <summary>
    /// A missing or unparseable value, or saved bounds not fully inside the virtual screen (for
    /// example, from a disconnected monitor), leads to MinimumSize when one is set and a centered
    /// position.
    /// </summary>
    void LoadState() {
      Rectangle bounds = Rectangle.Empty;
      try {
        int x = int.Parse(RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultFormX"));
        int y = int.Parse(RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultFormY"));
        int width = int.Parse(RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultFormWidth"));
        int height = int.Parse(RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultFormHeight"));
        bounds = new Rectangle(x, y, width, height);
      }
      catch {
        bounds = Rectangle.Empty;
      }
      if (!SystemInformation.VirtualScreen.Contains(bounds)) bounds = Rectangle.Empty;

      // A manual start position keeps the assigned Bounds, or the centered position, from being
      // replaced by another start position.
      StartPosition = FormStartPosition.Manual;
      if (bounds.IsEmpty) {
        if (!MinimumSize.IsEmpty) Size = MinimumSize;
        CenterToScreen();
      }
      else {
        Bounds = bounds;
      }

      // The window state falls back to Workspace.DefaultWindowState when the stored value is
      // missing or is not a FormWindowState name.
      FormWindowState state = Workspace.DefaultWindowState;
      try {
        state = (FormWindowState)Enum.Parse(typeof(FormWindowState), RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultFormWindowState"));
      }
      catch {
        state = Workspace.DefaultWindowState;
      }
      WindowState = state;
    }
    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing && components != null) components.Dispose();
      base.Dispose(disposing);
    }
    
    /// <summary>
    /// Creates the components container that Dispose releases and turns off automatic scaling.
    /// </summary>
    private void InitializeComponent() {
      components = new System.ComponentModel.Container();
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
      this.Text = "CustomRibbonForm";
    }
  }

  
}
