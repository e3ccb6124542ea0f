/*
 * A Windows Forms start page that draws its own title bar and caption buttons, lists recently used
 * project files beside an embedded web browser, and opens, creates or deletes projects on request.
 * The constructor resolves content and error-reporting services from the container, then builds
 * the browse link and the new-project links. When a library section is given, it also builds two
 * collapsible recent sections. LoadRecentList rebuilds the recent rows from the MruManager,
 * reusing rows by file name, then either shows them as one column or splits them into library and
 * local sections that share the free height. Non-client messages go through NcHitTest,
 * ParentNcHitTest and the NcMouse/NcButton methods, which change caption button state and post
 * system commands to the host form. Opening a file raises NewProject or OpenProject after
 * read-only and existence checks, and the initial folder and section collapse state are persisted
 * through RegistryHelper.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Windows.Forms.Automation;
using Zaldaren.ComponentModel;
using Zaldaren.Configuration;
using Zaldaren.Diagnostics;
using Zaldaren.Drawing;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Resources;
using Zaldaren.Runtime;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.VisualStyles;
using Zaldaren.Windows.Forms.Web;
using CaptionButton = Zaldaren.Windows.Forms.VisualStyles.CaptionButton;
using System.Drawing.Drawing2D;
using System.Drawing.Text;

namespace Zaldaren.Windows.Forms;

[ToolboxItem(false)]
public abstract class StartPage : BaseUserControl, IStartPage, INonClientControl, ICaptionButtonContainer
{
    /// <summary>
    /// Registry value name for the folder last browsed from; read and written by InitialFolder.
    /// </summary>
    private const string StartPageInitialFolder = "StartPageInitialFolder";
    /// <summary>
    /// Each further new-project link sits NewProjectLinkHeight lower, so the third link is at Y =
    /// 96 + 2 * 30 = 156.
    /// </summary>
    private readonly Point NewProjectLinkOrigin = new Point(28, 96); // 96 px below top, 28 px from left.
    private const int LinkMargin = 28;
    private const int TitleLeft = 23;
    /// <summary>
    /// Gap between the bottom of the new-project links and the top of the single-column recent list
    /// in RecentItemsBounds.
    /// </summary>
    private const int RecentListTopMargin = 98;
    /// <summary>
    /// Distance of the browse link's top from the client bottom in the one-list layout; with a 583
    /// px high client it sits at Y 531.
    /// </summary>
    private const int BrowseLinkBottomOffset = 52;
    private const int NewProjectLinkHeight = 30;
    /// <summary>
    /// Height of one recent row; the row at 0-based index N is placed at RecentItemsBounds.Top + N
    /// * 64.
    /// </summary>
    private const int RecentItemHeight = 64;

    /// <summary>
    /// Registry value names holding "True" or "False" for whether each section header starts
    /// collapsed.
    /// </summary>
    private const string LibrarySectionCollapsedSetting = "StartPageLibrarySectionCollapsed";
    private const string LocalSectionCollapsedSetting = "StartPageLocalSectionCollapsed";
    /// <summary>
    /// LayoutRecentSections adds this to NewItemsBounds.Bottom to get the first section's top.
    /// </summary>
    private const int SectionsTopMargin = 50; // below the new-project links.
    private const int SectionsBottomMargin = 16;
    private const int SectionSpacing = 16;
    private const int SectionHeaderHeight = 36;
    private const int SectionHeaderFontSize = 16;
    private const int SectionHeaderTextOffset = 16;
    /// <summary>
    /// Height reserved for the empty-state label when a section is expanded but has no rows;
    /// counted in RecentSection.FixedHeight.
    /// </summary>
    private const int SectionEmptyHeight = 30;
    private const int SectionEmptyFontSize = 12;
    /// <summary>
    /// Height of the row holding a section's browse and create-new buttons, reserved only while the
    /// section is expanded.
    /// </summary>
    private const int SectionBrowseHeight = 34;
    private const int SectionButtonSpacing = 8;
    /// <summary>
    /// Left edge of section content (row offsets, buttons, empty label) in the split layout, where
    /// the single list uses LinkMargin instead.
    /// </summary>
    private const int SectionContentLeft = 39;
    /// <summary>
    /// Backing field of IsLibrarySectionShown; the constructor sets it true only when a library
    /// section was supplied.
    /// </summary>
    private bool isLibrarySectionShown;
    /// <summary>
    /// The same link serves both layouts: it is the bottom browse link of the single list and the
    /// local section's browse button.
    /// </summary>
    private StartPageLinkLabelPanel? browseLinkLabel; // Not readonly, released on dispose.
    /// <summary>
    /// Both sections are built only when a LibrarySection is given; IsSplit also requires the
    /// library section to be shown.
    /// </summary>
    private RecentSection? libraryRecentSection;
    private RecentSection? localRecentSection;

    /// <summary>
    /// Assigned once in the constructor from the recent-projects policy, and holds the recent-file
    /// list the rows are built from.
    /// </summary>
    private readonly MruManager? mruManager;
    /// <summary>
    /// One menu shared by every recent row; its SourceControl tells the handlers which row was
    /// right-clicked.
    /// </summary>
    private CommandContextMenuStrip? contextMenuStrip;
    /// <summary>
    /// Assigned in InitializeComponent, which the constructor runs before anything reads these
    /// items.
    /// </summary>
    private CommandContextMenuStripItem removeMenuItem = null!;
    private CommandContextMenuStripItem deleteMenuItem = null!;

    public sealed override Color BackColor
    {
        // Darker background, same on all platforms to hide nc client area.
        get => MetroTheme.ColorTable.StartPageColor;
        // Discards every value, including the Transparent assignment in InitializeComponent, so
        // the theme color is what the control reports.
        set { }
    }

    /// <summary>
    /// Optional library integration passed to the constructor; null leaves the page with only the
    /// single recent list.
    /// </summary>
    protected StartPageLibrarySection? LibrarySection { get; }

    /// <summary>
    /// Changing the value rebuilds and re-lays out the recent rows, restores focus, and announces
    /// the change to accessibility clients.
    /// </summary>
    public bool IsLibrarySectionShown
    {
        get => isLibrarySectionShown;
        set
        {
            // Showing requires a library section; hiding is accepted either way.
            if (value && LibrarySection == null)
            {
                throw new InvalidOperationException("Only a start page with a library section can show it.");
            }
            // An unchanged value causes no rebuild and no announcement.
            if (value == isLibrarySectionShown)
            {
                return;
            }

            (Control? focusedControl, var focusedFileName) = FindFocus();
            // Focus was captured above before any rows are disposed, so it can be returned to the
            // same file afterwards.
            isLibrarySectionShown = value;
            // This re-anchors the browse link and hides the section parts; the LoadRecentList call
            // below shows them again in split mode.
            ApplyLibrarySectionShown();
            // Before the handle exists only the flags change; the rows are built later, when
            // OnVisibleChanged reloads the list.
            if (IsHandleCreated)
            {
                // Every row is disposed so LoadRecentList creates fresh ones at the new layout's
                // offsets.
                DisposeRecentLinks();
                LoadRecentList();
                KeepFocus((focusedControl, focusedFileName));
                Invalidate();
                // Screen readers are told only when focus is inside the page.
                if (ContainsFocus)
                {
                    AccessibilityObject.RaiseAutomationNotification(
                        AutomationNotificationKind.Other,
                        AutomationNotificationProcessing.ImportantMostRecent,
                        value
                            ? Properties.Resources.LibraryProjectsShown
                            : Properties.Resources.LibraryProjectsHidden);
                }
            }
        }
    }

    /// <summary>
    /// The split layout is used only when the sections were built and the library section is
    /// currently shown.
    /// </summary>
    private bool IsSplit => libraryRecentSection != null && isLibrarySectionShown;

    public event EventHandler? MruListChange;

    public event EventHandler<StartPageEventArgs>? NewProject;

    public event EventHandler<StartPageEventArgs>? OpenProject;

    /// <summary>
    /// Uses the default policy and no library section, so IsSplit stays false for pages built this
    /// way.
    /// </summary>
    protected StartPage() : this((IRecentProjectsPolicy)DefaultRecentProjectsPolicy.Instance, null)
    {
    }

    protected StartPage(IRecentProjectsPolicy recentProjectsPolicy, StartPageLibrarySection? librarySection)
    {
        RecentProjectsPolicy = recentProjectsPolicy;
        LibrarySection = librarySection;
        // Both services come from the shared container, which must be configured before any start
        // page is constructed.
        startPageContent = Autofac.ResolutionExtensions.Resolve<IStartPageContent>(
            Zaldaren.Configuration.ContainerFactoryBase.Container);
        errorReporter = Autofac.ResolutionExtensions.Resolve<IErrorReporter>(
            Zaldaren.Configuration.ContainerFactoryBase.Container);
        // Creates the context menu, browser panel and web browser; it must run before the browser
        // events are hooked below.
        InitializeComponent();

        // The 417 px left padding is the width of the left panel; LeftPanelBounds, NewItemsBounds,
        // RecentItemsBounds and the header width are all derived from it.
        Padding = new Padding(417, 30, 0, 0);
        // User painting with double buffering, because OnPaint draws the background, title and
        // caption buttons itself.
        SetStyle(ControlStyles.UserPaint, true);
        SetStyle(ControlStyles.AllPaintingInWmPaint, true);
        SetStyle(ControlStyles.DoubleBuffer, true);

        // Normally set in code.
        DefaultExt = string.Empty;
        SupportedFilter = string.Empty;
        // Filter for the open dialog in Browse; SupportedFilter stays empty until set, and
        // CheckIfValidProject and OnDragEnter split it on commas.
        OpenFilter = Zaldaren.Resources.Properties.Resources.ProjectOpenFilter;
        // ad-hoc caption buttons
        captionButtons.Add(closeButton = new CaptionButton(this, CaptionButtonStyle.Close, true));
        // UpdateButtonPositions right-aligns these buttons, with maximize and restore sharing one
        // slot.
        captionButtons.Add(maxButton = new CaptionButton(this, CaptionButtonStyle.Maximize, true));
        captionButtons.Add(minButton = new CaptionButton(this, CaptionButtonStyle.Minimize, true));
        captionButtons.Add(restoreButton = new CaptionButton(this, CaptionButtonStyle.Restore, true));

        // Shares the page's policy, so display names and missing-file rules agree between the
        // manager and RecentProjectsPolicy.
        mruManager = new MruManager(recentProjectsPolicy);
        // Must exist before CreateRecentSections, which reuses it as the local section's browse
        // button.
        browseLinkLabel = CreateBrowseLink();
        CreateNewProjectLinks();
        // Sections start shown, and ApplyLibrarySectionShown switches the browse link to its
        // outlined, top-anchored form.
        if (LibrarySection != null)
        {
            CreateRecentSections();
            isLibrarySectionShown = true;
            ApplyLibrarySectionShown();
        }

        // The browser starts hidden and is shown by WebBrowserProgressChanged once loading
        // completes; navigation errors fall back to BackupUri.
        webBrowser.NewWindow += WebBrowserNewWindow;
        webBrowser.IsWebBrowserContextMenuEnabled = false;
        webBrowser.Navigated += WebBrowserNavigated;
        webBrowser.WebBrowserShortcutsEnabled = false;
        webBrowser.ProgressChanged += WebBrowserProgressChanged;
        webBrowser.NavigateError += WebBrowserNavigateError;
    }

    /// <summary>
    /// <para>
    /// Shows the backup start page content once when navigation fails.
    /// </para>
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="args">Args.</param>
    private void WebBrowserNavigateError(object? sender, WebBrowserNavigateErrorEventArgs args)
    {
        // The flag makes the fallback one-shot: if the backup page also fails, no further
        // navigation is tried, so errors cannot chain.
        if (!usingBackupUrl)
        {
            usingBackupUrl = true;
            try
            {
                webBrowser.Navigate(startPageContent.BackupUri); // Show local text
            }
            catch (IOException io)
            {
                // IO failures are reported in the background instead of being shown; Forget
                // discards the returned task.
                errorReporter.SendSilentlyAsync(io).Forget();
            }
        }
    }

    /// <summary>
    /// <para>
    /// Handle navigation completed.
    /// </para>
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void WebBrowserProgressChanged(object? sender, WebBrowserProgressChangedEventArgs e)
    {
        // Progress equal to its maximum means the page has finished loading.
        if (e.CurrentProgress == e.MaximumProgress)
        {
            webBrowser.Show();
        }
    }

    /// <summary>
    /// Restrict Content
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event args.</param>
    private void WebBrowserNavigated(object? sender, WebBrowserNavigatedEventArgs e)
    {
        try
        {
            // Applied on every navigation, the backup page included; any exception from these
            // settings is swallowed by the empty catch.
            webBrowser.AllowWebBrowserDrop = false;
            webBrowser.ScrollBarsEnabled = false;
            // Document may be null, for example when nothing has loaded.
            if (webBrowser.Document != null)
            {
                webBrowser.Document.BackColor = MetroTheme.ColorTable.WindowColor;
            }
        }
        catch
        {
        }
    }

    public void UpdateFormStyles()
    {
        // Formstyles might change after construction of startpage
        var form = FindForm();
        // Without a created form handle there are no styles to read, so the buttons keep their
        // current visibility.
        if (form != null && form.IsHandleCreated)
        {
            // Reads the live window style so the drawn caption buttons mirror what the host form
            // allows.
            nint headerStyle = user32.GetWindowLongPtr(form.Handle, -16); // GWL_STYLE
            closeButton!.Visible = (headerStyle & 0x80000) != 0; // WS_SYSMENU
            // Minimize and maximize show only when the system-menu style is present, as the close
            // button does.
            minButton!.Visible = closeButton.Visible && (headerStyle & 0x20000) != 0; // WS_MINIMIZEBOX
            maxButton!.Visible = closeButton.Visible && (headerStyle & 0x10000) != 0; // WS_MAXIMIZEBOX
            // Restore is hidden here; the Maximized setter shows it in place of maximize.
            restoreButton!.Visible = false;
            captionButtons.ForEach(button => Invalidate(button.Bounds));
            // Keeps this control reachable until the native style read and the invalidations above
            // have run.
            GC.KeepAlive(this);
        }
    }

    private StartPageLinkLabelPanel CreateBrowseLink()
    {
        // Bottom-anchored for the one-list layout; ApplyLibrarySectionShown changes its anchor and
        // position for sections.
        var link = new StartPageLinkLabelPanel(this, _ => BrowseForProject())
        {
            Image = Properties.Resources.BrowseForProject, Text = Properties.Resources.BrowseForMore,
            AccessibleName = Properties.Resources.BrowseForMore, Left = LinkMargin,
            Top = ClientSize.Height - BrowseLinkBottomOffset, Anchor = AnchorStyles.Left | AnchorStyles.Bottom
        };
        Controls.Add(link);
        return link;
    }

    /// <summary>
    /// By default there is one link, and it raises NewProject with an empty file name through
    /// OpenFile; subclasses override to add more.
    /// </summary>
    protected virtual void CreateNewProjectLinks() =>
        AddNewProjectLink(
            Properties.Resources.NewProject,
            StockResources.GetString("NewProject"),
            () => OpenFile(string.Empty),
            false);

    private void CreateRecentSections()
    {
        // The library buttons call into LibrarySection, while the local create-new button goes
        // through OpenFile with an empty name and so raises NewProject.
        var browseLink = CreateSectionButton(Properties.Resources.BrowseLibrary, Properties.Resources.BrowseLibraryForMore,
            Properties.Resources.BrowseForMoreLibraryProjects, LibrarySection!.OpenLibrary);
        var createNewLink = CreateSectionButton(Properties.Resources.CreateNewProject, Properties.Resources.CreateNewInLibrary,
            Properties.Resources.CreateNewLibraryProject, LibrarySection.CreateProject);
        var localCreateNewLink = CreateSectionButton(Properties.Resources.CreateNewProject, Properties.Resources.CreateNew,
            Properties.Resources.CreateNewLocalProject, () => OpenFile(string.Empty));
        // Only the library section gets an empty-state label; SplitIntoSections sets its text
        // according to whether an account exists.
        var libraryEmptyLabel = new SectionEmptyLabel
        {
            AutoSize = true, BackColor = Color.Transparent, ForeColor = MetroTheme.ColorTable.StartPageLinkTextNormalColor,
            Font = new DeviceIndependentFont(MetroTheme.Fontname, SectionEmptyFontSize), Left = SectionContentLeft,
            UseMnemonic = false, Visible = false
        };
        Controls.Add(libraryEmptyLabel);
        libraryRecentSection = new RecentSection(
            CreateSectionHeader(Properties.Resources.RecentLibraryProjects, LibrarySectionCollapsedSetting),
            browseLink, createNewLink, libraryEmptyLabel);
        // The local section reuses browseLinkLabel as its browse button and has no empty label.
        localRecentSection = new RecentSection(
            CreateSectionHeader(Properties.Resources.RecentLocalProjects, LocalSectionCollapsedSetting),
            browseLinkLabel!, localCreateNewLink, null);
    }

    /// <summary>
    /// Applies whether the library projects show in their own section: re-anchors the always-visible browse link for the
    /// one- or two-section layout, and hides the section headers and buttons until <see cref="LoadRecentList"/> re-runs.
    /// </summary>
    private void ApplyLibrarySectionShown()
    {
        bool split = isLibrarySectionShown;
        // In split mode the link moves with the local section (top anchor); otherwise it stays
        // pinned to the bottom edge.
        browseLinkLabel!.Anchor = split ? AnchorStyles.Top | AnchorStyles.Left : AnchorStyles.Left | AnchorStyles.Bottom;
        browseLinkLabel.IsOutlined = split;
        browseLinkLabel.Left = split ? SectionContentLeft : LinkMargin;
        browseLinkLabel.SetAccessibleName(split ? Properties.Resources.BrowseForMoreLocalProjects : Properties.Resources.BrowseForMore);
        // In the one-list layout the link is placed here at its bottom offset; in split mode
        // LayoutRecentSection positions it.
        if (!split)
        {
            browseLinkLabel.Top = ClientSize.Height - BrowseLinkBottomOffset;
            browseLinkLabel.Visible = true;
        }
        // Both sections exist here: the constructor calls this only with a library section, and
        // the setter returns or throws before reaching it otherwise.
        foreach (RecentSection section in new[] { libraryRecentSection!, localRecentSection! })
        {
            section.Header.Visible = split;
            section.CreateNewLink.Visible = split;
            if (section.EmptyLabel != null)
            {
                // The empty label stays hidden until LayoutRecentSection decides, through
                // IsEmptyShown, to show it.
                section.EmptyLabel.Visible = false;
            }
        }
        // The local section's browse link is the shared browseLinkLabel handled above, so only the
        // library one is toggled here.
        libraryRecentSection!.BrowseLink.Visible = split;
    }

    /// <summary>
    /// Outlined section button placed at SectionContentLeft; its Top is set later by
    /// LayoutRecentSection.
    /// </summary>
    private StartPageLinkLabelPanel CreateSectionButton(Image image, string text, string accessibleName, Action action)
    {
        var button = new StartPageLinkLabelPanel(this, _ => action())
        {
            IsOutlined = true, Image = image, Text = text, AccessibleName = accessibleName, Left = SectionContentLeft
        };
        Controls.Add(button);
        return button;
    }

    private StartPageLinkLabelPanel CreateSectionHeader(string text, string collapsedSettingName)
    {
        // With the 417 px padding the header spans 417 - 23 - 28 = 366 px; it is created without
        // an action because that lambda must capture the header itself.
        var header = new StartPageLinkLabelPanel(this, null)
        {
            AutoSize = false, TextFont = new DeviceIndependentFont(MetroTheme.Fontname, SectionHeaderFontSize),
            Left = TitleLeft, Width = Padding.Left - TitleLeft - LinkMargin, Height = SectionHeaderHeight,
            TextOffset = SectionHeaderTextOffset, Text = text, AccessibleName = text
        };
        // Assigned after construction so that the lambda can refer to header.
        header.Action = _ => ToggleSection(header, collapsedSettingName);
        // The starting state comes from the registry, and a missing or unparsable value counts as
        // expanded.
        SetSectionExpanded(header, !IsSectionCollapsedSetting(collapsedSettingName));
        Controls.Add(header);
        return header;
    }

    private void ToggleSection(StartPageLinkLabelPanel header, string collapsedSettingName)
    {
        // A null IsExpanded counts as collapsed, so the first toggle expands the section.
        bool expanded = !header.IsExpanded.GetValueOrDefault();
        SetSectionExpanded(header, expanded);
        // Stores the collapsed state, the inverse of expanded, as "True" or "False" text that
        // IsSectionCollapsedSetting reads back.
        RegistryHelper.WriteToProductSettingsRegistryPath(collapsedSettingName, (!expanded).ToString());
        // Only re-lays out the sections; no rows are rebuilt.
        LayoutRecentSections();
    }

    /// <summary>
    /// The chevron points down when expanded and right when collapsed.
    /// </summary>
    /// <param name="header">Header.</param>
    /// <param name="isExpanded">Is expanded.</param>
    private static void SetSectionExpanded(StartPageLinkLabelPanel header, bool isExpanded)
    {
        header.IsExpanded = isExpanded;
        header.Image = CreateSectionChevron(isExpanded);
    }

    private static Bitmap CreateSectionChevron(bool isExpanded)
    {
        // Rotating the down arrow by 270 degrees clockwise turns it to point right.
        Bitmap chevron = Properties.Resources.DropDownArrow;
        if (!isExpanded)
        {
            chevron.RotateFlip(RotateFlipType.Rotate270FlipNone);
        }
        return chevron;
    }

    /// <summary>
    /// Defaults to "False" when nothing is stored; a value that does not parse as a boolean also
    /// reads as not collapsed.
    /// </summary>
    private static bool IsSectionCollapsedSetting(string collapsedSettingName) =>
        bool.TryParse(RegistryHelper.ReadFromProductSettingsRegistryPath(collapsedSettingName, bool.FalseString)?.ToString(),
            out bool collapsed) && collapsed;

    /// <summary>
    /// <para>
    /// Open link in new window.
    /// </para>
    /// </summary>
    /// <param name="sender">Sender.</param>
    /// <param name="e">Event arguments.</param>
    private void WebBrowserNewWindow(object? sender, CancelEventArgs e)
    {
        // Opens the link in the system browser and cancels the new window when that succeeds.
        string? url = (sender as Web.WebBrowser)!.StatusText;
        // An empty status text, or an OpenLink call that returns false, leaves Cancel false, so
        // the browser's own new-window handling proceeds.
        e.Cancel = !string.IsNullOrEmpty(url) && CommonUtils.OpenLink(url);
    }

    /// <summary>
    /// <para>
    /// Clean up any resources being used.
    /// </para>
    /// </summary>
    /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            // Nulling the field keeps later paths, such as DisposeRecentLinks or layout, from
            // touching the disposed link.
            if (browseLinkLabel != null)
            {
                browseLinkLabel.Dispose();
                browseLinkLabel = null;
            }
            components?.Dispose();
            // Caption buttons are disposed and the list cleared, so the paint and hit-test loops
            // then see no buttons.
            captionButtons.ForEach(captionButton => captionButton.Dispose());
            captionButtons.Clear();
            // Recent rows are disposed through their list; the remaining child controls are left
            // to base.Dispose.
            DisposeRecentLinks();
        }
        base.Dispose(disposing);
    }

    #region Component Designer generated code

    /// <summary>
    /// Creates the context menu and the browser panel.
    /// </summary>
    private void InitializeComponent()
    {
        removeMenuItem = new CommandContextMenuStripItem(removemenuItem_Click)
        { Text = Properties.Resources.RemoveFromList };
        deleteMenuItem = new CommandContextMenuStripItem(deletemenuItem_Click)
        { Text = Properties.Resources.DeleteFromSystem };
        contextMenuStrip = new CommandContextMenuStrip { Items = { removeMenuItem, deleteMenuItem } };
        contextMenuStrip.Opening += ContextMenuStrip_Opening;
        panelBrowser = new PanelEx();

        webBrowser = new Web.WebBrowser(true);
        panelBrowser.SuspendLayout();
        SuspendLayout();
        //
        // panelBrowser
        //
        panelBrowser.BackColor = MetroTheme.ColorTable.WindowColor;
        panelBrowser.Controls.Add(webBrowser);
        panelBrowser.Dock = DockStyle.Fill;
        panelBrowser.Location = new Point(0, 0);
        panelBrowser.Name = nameof(panelBrowser);
        panelBrowser.Size = new Size(832, 583);
        panelBrowser.TabIndex = 1;
        //
        // webBrowser
        //
        webBrowser.BackColor = MetroTheme.ColorTable.WindowColor;
        webBrowser.Dock = DockStyle.Fill;
        webBrowser.Location = new Point(0, 0);
        webBrowser.MinimumSize = new Size(20, 20);
        webBrowser.Name = nameof(webBrowser);
        webBrowser.Size = new Size(832, 583);
        webBrowser.TabIndex = 1;
        webBrowser.Visible = false;
        //
        // StartPage
        //
        AccessibleName = "Start Page";
        AllowDrop = true;
        BackColor = Color.Transparent;
        Controls.Add(panelBrowser);
        Name = nameof(StartPage);
        Size = new Size(832, 583);
        panelBrowser.ResumeLayout(false);
        ResumeLayout(false);
    }

    #endregion

    /// <summary>
    /// Only refreshes the manager's list; the rows are rebuilt by the UpdateControls call that
    /// follows it in OnVisibleChanged.
    /// </summary>
    private void ClearRecentList() => ReloadMru(); // Removed items should be included.

    /// <summary>
    /// Filter string handed to the open dialog in Browse.
    /// </summary>
    public string? OpenFilter { get; set; }
    /// <summary>
    /// Comma-separated accepted extensions, compared case-insensitively with Path.GetExtension
    /// output, so each entry must include the leading dot to match.
    /// </summary>
    public string? SupportedFilter { get; set; }
    /// <summary>
    /// Default extension handed to the open dialog.
    /// </summary>
    public string? DefaultExt { get; set; }

    /// <summary>
    /// Reads the registry on every get and falls back to ProjectFolder.Location when nothing, or an
    /// empty value, is stored.
    /// </summary>
    public string? InitialFolder
    {
        get
        {
            initialfolder = (string?)RegistryHelper.ReadFromProductSettingsRegistryPath(StartPageInitialFolder, null);
            if (string.IsNullOrEmpty(initialfolder))
            {
                initialfolder = ProjectFolder.Location;
            }
            return initialfolder;
        }
        set
        {
            initialfolder = value;
            // Null or empty values are not written, so the registry keeps the previous folder.
            if (!string.IsNullOrEmpty(value))
            {
                RegistryHelper.WriteToProductSettingsRegistryPath(StartPageInitialFolder, value);
            }
        }
    }

    // We can't put any control in the title bar, we have to do the drawing too if we need any.
    private readonly List<CaptionButton> captionButtons = new List<CaptionButton>();
    /// <summary>
    /// Separator used to split SupportedFilter.
    /// </summary>
    private readonly char[] m_sep = { ',' };
    /// <summary>
    /// New-project links in creation order; their count sets each new link's Top and the height of
    /// NewItemsBounds.
    /// </summary>
    private readonly IList<StartPageLinkLabelPanel> newProjectLinks = new List<StartPageLinkLabelPanel>();
    /// <summary>
    /// Recent rows in MRU order, rebuilt by LoadRecentList and distributed by SplitIntoSections.
    /// </summary>
    private readonly List<StartPageLinkLabelPanel> recentList = new List<StartPageLinkLabelPanel>();
    /// <summary>
    /// Last value seen; the getter overwrites it from the registry on each read.
    /// </summary>
    private string? initialfolder = string.Empty;

    /// <summary>
    /// Tells the host whether a client-coordinate point lies in the drawn title strip.
    /// </summary>
    public bool Contains(Point point)
    {
        return InNcArea(point);
    }

    private void NcHitTest(ref Message m)
    {
        var pt = PointToClient(MessageParameter.ToPoint(m.LParam));
        if (InNcArea(pt))
        {
            // -1 is the Win32 HTTRANSPARENT code, so the hit test passes to the window underneath,
            // where ParentNcHitTest resolves buttons or caption.
            m.Result = new IntPtr(-1);
        }
    }

    /// <summary>
    /// Resolves a hit test on the parent's behalf: a visible caption button's own code, or Caption
    /// so the title strip drags the window.
    /// </summary>
    public void ParentNcHitTest(ref Message m)
    {
        var pt = PointToClient(MessageParameter.ToPoint(m.LParam));
        if (InNcArea(pt))
        {
            foreach (var button in captionButtons)
            {
                if (button.Visible && button.Bounds.Contains(pt))
                {
                    // The first visible button containing the point wins; maximize and restore
                    // share bounds, but only one of them is visible.
                    m.Result = new IntPtr((int)button.HitTestCode);
                    return;
                }
            }
            m.Result = new IntPtr((int)HitTestCode.Caption);
        }
    }

    /// <summary>
    /// The title strip is the top 38 px across the full width.
    /// </summary>
    private Rectangle TitleBarBounds => new Rectangle(0, 0, ClientSize.Width, 38);

    private bool InNcArea(Point pt)
    {
        return TitleBarBounds.Contains(pt);
    }

    /// <summary>
    /// point is in screen coordinates and is converted per button; state changes trigger a repaint,
    /// and a pressed button under the pointer stays pressed.
    /// </summary>
    public void NcMouseMove(Point point)
    {
        foreach (var button in captionButtons)
        {
            if (button.Visible && button.Bounds.Contains(PointToClient(point)))
            {
                if (button.State != CaptionButtonState.Hover && button.State != CaptionButtonState.Pressed)
                {
                    button.State = CaptionButtonState.Hover;
                    Invalidate(button.Bounds);
                }
            }
            else
            {
                // Moving off a button resets it, even when it is pressed.
                if (button.State != CaptionButtonState.Normal)
                {
                    button.State = CaptionButtonState.Normal;
                    Invalidate(button.Bounds);
                }
            }
        }
    }

    /// <summary>
    /// Resets every hovered or pressed button once the pointer leaves the non-client area.
    /// </summary>
    public void NcMouseLeave()
    {
        foreach (var button in captionButtons)
        {
            if (button.State != CaptionButtonState.Normal)
            {
                button.State = CaptionButtonState.Normal;
                Invalidate(button.Bounds);
            }
        }
    }

    private void ReleaseButton(CaptionButton button)
    {
        button.State = CaptionButtonState.Normal;
        Invalidate(button.Bounds);
    }

    private void PushButton(CaptionButton button)
    {
        button.State = CaptionButtonState.Pressed;
        Invalidate(button.Bounds);
    }

    /// <summary>
    /// A right-click on the caption or system-menu area opens the window's system menu at the
    /// position in lparam; the return value says whether it was handled.
    /// </summary>
    public bool NcRButtonUp(nint lparam, HitTestCode hittestcode)
    {
        if (hittestcode == HitTestCode.Caption || hittestcode == HitTestCode.SysMenu)
        {
            user32.SendMessage(FindForm()!.Handle, Messages.WM_POPUPSYSTEMMENU, IntPtr.Zero, lparam);
            return true;
        }

        // Not handled.
        return false;
    }

    /// <summary>
    /// Pressing only changes how the button looks; NcLButtonUp sends the command on release.
    /// </summary>
    public bool NcLButtonDown(Point point, HitTestCode hittestcode)
    {
        switch (hittestcode)
        {
            case HitTestCode.Minimize:
                PushButton(minButton!);
                break;
            case HitTestCode.Maximize:
                // One hit code covers both buttons, and Maximized decides which of them is shown
                // pressed.
                PushButton(Maximized ? restoreButton! : maxButton!);
                break;
            case HitTestCode.Close:
                PushButton(closeButton!);
                break;
            default:
                // Not handled.
                return false;
        }
        return true;
    }

    public bool NcLButtonUp(Point point, HitTestCode hittestcode)
    {
        switch (hittestcode)
        {
            case HitTestCode.Minimize:
                ReleaseButton(minButton!);
                // In design mode the button is released, but no command is posted to the form.
                if (IDE.DesignMode) break;
                // PostMessage queues the command, so this handler returns before the form changes
                // state.
                user32.PostMessage(FindForm()!.Handle, Messages.WM_SYSCOMMAND, new IntPtr(0xF020), IntPtr.Zero); // SC_MINIMIZE
                break;
            case HitTestCode.Maximize:
                // Which command is posted depends on the current state: restore when maximized,
                // maximize otherwise.
                if (Maximized)
                {
                    ReleaseButton(restoreButton!);
                    if (IDE.DesignMode) break;
                    user32.PostMessage(FindForm()!.Handle, Messages.WM_SYSCOMMAND, new IntPtr(0xF120), IntPtr.Zero); // SC_RESTORE
                }
                else
                {
                    ReleaseButton(maxButton!);
                    if (IDE.DesignMode) break;
                    user32.PostMessage(FindForm()!.Handle, Messages.WM_SYSCOMMAND, new IntPtr(0xF030), IntPtr.Zero); // SC_MAXIMIZE
                }
                break;
            case HitTestCode.Close:
                ReleaseButton(closeButton!);
                if (IDE.DesignMode) break;
                user32.PostMessage(FindForm()!.Handle, Messages.WM_SYSCOMMAND, new IntPtr(0xF060), IntPtr.Zero); // SC_CLOSE
                break;
            default:
                // Not handled.
                return false;
        }
        return true;
    }

    public bool IsToolWindow => false;

    /// <summary>
    /// An activation change repaints the whole control and drops any hover or pressed state.
    /// </summary>
    public bool IsActive
    {
        get => isActive;
        set
        {
            isActive = value;
            Invalidate();
            foreach (var button in captionButtons.Where(button => button.State != CaptionButtonState.Normal))
            {
                button.State = CaptionButtonState.Normal;
                Invalidate(button.Bounds);
            }
        }
    }

    private bool isActive;

    /// <summary>
    /// Swaps the maximize and restore buttons that share a slot, so the drawn caption matches the
    /// window state.
    /// </summary>
    public bool Maximized
    {
        get => maximized;
        set
        {
            maximized = value;
            if (maximized)
            {
                maxButton!.Visible = false;
                restoreButton!.Visible = true;
            }
            else
            {
                maxButton!.Visible = true;
                restoreButton!.Visible = false;
            }
        }
    }

    private bool maximized;

    protected override void WndProc(ref Message m)
    {
        // The base class handles the message first; for WM_NCHITTEST the title-strip test may then
        // override its result.
        base.WndProc(ref m);
        //
        // Dispatch anything NC that we must handle.
        //
        if (m.Msg == (int)Messages.WM_NCHITTEST)
        {
            NcHitTest(ref m);
        }
    }

    /// <summary>
    /// Clears with the window color, then fills the left panel strip, 3 px wider than
    /// LeftPanelBounds, with the background brush.
    /// </summary>
    public void OnPaintNonClient(Graphics graphics, Rectangle bounds)
    {
        // Background
        graphics.Clear(MetroTheme.ColorTable.WindowColor);
        var left = new Rectangle(0, 0, LeftPanelBounds.Width + 3, bounds.Height);
        using Brush brush = CreateBackgroundBrush(left);
        graphics.FillRectangle(brush, left);
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        // The background is painted first; the title and caption buttons are drawn over it with
        // antialiasing and ClearType text.
        PaintBackground(e);
        e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
        e.Graphics.TextRenderingHint = TextRenderingHint.ClearTypeGridFit;
        PaintTitle(e.Graphics);
        PaintCaptionButtons(e.Graphics);
    }

    /// <summary>
    /// PaintBackground
    /// </summary>
    /// <param name="pevent">pevent</param>
    private void PaintBackground(PaintEventArgs pevent)
    {
        pevent.Graphics.Clear(MetroTheme.ColorTable.WindowColor);
        using (Brush brush = CreateBackgroundBrush(LeftPanelBounds))
        {
            pevent.Graphics.FillRectangle(brush, LeftPanelBounds);
        }

        using (var pen = new Pen(MetroTheme.ColorTable.StartPageHighlightColor))
        {
            // The separator sits 26 px below NewItemsBounds and spans it 1 px further; with one
            // link it is drawn at Y 96 + 30 + 26 = 152.
            Rectangle newItemsBounds = NewItemsBounds;
            newItemsBounds.Offset(1, 26);
            newItemsBounds.Width++;
            pevent.Graphics.DrawLine(pen, newItemsBounds.Left, newItemsBounds.Bottom,
                                             newItemsBounds.Right, newItemsBounds.Bottom);
            if (IsSplit)
            {
                return; // With sections there is no bottom separator.
            }
            // A second separator 90 px above the bottom edge; UpdateRecentList hides rows that
            // would cross it.
            newItemsBounds = Rectangle.FromLTRB(newItemsBounds.Left, ClientRectangle.Bottom - 90, newItemsBounds.Right, ClientRectangle.Bottom);
            pevent.Graphics.DrawLine(pen, newItemsBounds.Left, newItemsBounds.Top,
                                          newItemsBounds.Right, newItemsBounds.Top);
        }
    }

    /// <summary>
    /// PaintTitle
    /// </summary>
    /// <param name="g">g</param>
    private void PaintTitle(Graphics g)
    {
        // The clock icon is always drawn; in the one-list layout the title text sits 35 px above
        // the first row, for example at 224 - 35 = 189 with one new-project link.
        g.DrawImage(StockResources.GetSharedImage(StockImages.ClockSilver), new Point(TitleLeft, 37));
        if (IsSplit)
        {
            return; // In a section, each recent section has its own header bar.
        }
        using (var titleFont = new DeviceIndependentFont(MetroTheme.Fontname, 16))
        { gdi32.DrawText(g, Properties.Resources.Recent, titleFont, new Point(TitleLeft, RecentItemsBounds.Top - 35), MetroTheme.ColorTable.ButtonTextColor); }
    }

    /// <summary>
    /// PaintCaptionButtons
    /// </summary>
    /// <param name="graphics">graphics</param>
    private void PaintCaptionButtons(Graphics graphics)
    {
        foreach (var captionButton in captionButtons)
        {
            captionButton.Paint(graphics);
        }
    }

    /// <summary>
    /// Virtual so subclasses can paint the left panel with another brush; callers dispose the brush
    /// they get.
    /// </summary>
    public virtual Brush CreateBackgroundBrush(Rectangle bounds)
    {
        return new SolidBrush(BackColor);
    }

    public virtual void ShowProgress(object? sender, ProgressEventArgs e)
    {
        // Progress goes to the row recorded in FocusedLink, if any; nothing happens otherwise.
        FocusedLink?.ShowProgress(sender, e);
    }

    public void UpdateButtonPositions()
    {
        // Buttons are placed right to left: close at the right edge, then maximize with restore on
        // the same X, then minimize.
        if (closeButton != null) // Might not be initialized
        {
            closeButton.Bounds.X = Width - closeButton.Bounds.Width;
            maxButton!.Bounds.X = closeButton.Bounds.X - maxButton.Bounds.Width;
            restoreButton!.Bounds.X = maxButton.Bounds.X;
            minButton!.Bounds.X = maxButton.Bounds.X - minButton.Bounds.Width;
        }
    }

    /// <summary>
    /// <para>
    /// AddNewProjectLink
    /// </para>
    /// </summary>
    /// <param name="image">img.</param>
    /// <param name="text">Text</param>
    /// <param name="command">command.</param>
    /// <param name="dropDown">Drop down.</param>
    public StartPageLinkLabelPanel AddNewProjectLink(Image image, string text, ICommand command, bool dropDown = false)
    {
        // A command-backed link follows command.Visible through Updated; the subscription means
        // the command holds a reference to the link.
        StartPageLinkLabelPanel link = CreateNewProjectLink(image, text, () => command.Execute(), dropDown);
        link.Visible = command.Visible;
        command.Updated += (_, __) => link.Visible = command.Visible;
        Controls.Add(link);
        newProjectLinks.Add(link);
        return link;
    }

    /// <summary>
    /// <para>
    /// AddNewProjectLink
    /// </para>
    /// </summary>
    /// <param name="image">img.</param>
    /// <param name="text">Text</param>
    /// <param name="action">Action.</param>
    /// <param name="dropDown">Dropdown.</param>
    public StartPageLinkLabelPanel AddNewProjectLink(Image image, string text, Action action, bool dropDown = false)
    {
        // Action-backed links have no visibility source and stay visible.
        StartPageLinkLabelPanel link = CreateNewProjectLink(image, text, action, dropDown);
        Controls.Add(link);
        newProjectLinks.Add(link);
        return link;
    }

    /// <summary>
    /// A new-project link that opens the library of <see cref="LibrarySection"/>; callers add it
    /// only when there is a library section.
    /// </summary>
    protected StartPageLinkLabelPanel AddLibraryLink(Image image, string text) =>
        AddNewProjectLink(image, text, () => LibrarySection?.OpenLibrary());

    /// <summary>
    /// <para>
    /// CreateNewProjectLink
    /// </para>
    /// </summary>
    /// <param name="image">Image.</param>
    /// <param name="text">Text</param>
    /// <param name="action">Action.</param>
    /// <param name="dropDown">Drop down.</param>
    private StartPageLinkLabelPanel CreateNewProjectLink(Image image, string text, Action action, bool dropDown)
    {
        // Links stack downwards: one created while N links exist is placed at Y 96 + 30 * N, so
        // this must run before the link is added to newProjectLinks.
        return new StartPageLinkLabelPanel(this, item => action())
        {
            Font = new DeviceIndependentFont(MetroTheme.SemiBoldFontname, MetroTheme.DefaultFontSize), Image = image,
            Text = text, Left = NewProjectLinkOrigin.X, Top = NewProjectLinkOrigin.Y + NewProjectLinkHeight * newProjectLinks.Count,
            Height = NewProjectLinkHeight, DropDown = dropDown
        };
    }

    /// <summary>
    /// <para>
    /// ReloadMru
    /// </para>
    /// </summary>
    public void ReloadMru()
    {
        if (mruManager != null)
        {
            mruManager.RefreshList();
        }
    }

    /// <summary>
    /// <para>
    /// DisplayFileNameAtPos
    /// </para>
    /// </summary>
    /// <param name="pos">Pos.</param>
    /// <returns></returns>
    public string? DisplayFileNameAtPos(int pos) =>
        mruManager!.DisplayFileNameAtPos(pos);

    /// <summary>
    /// <para>
    /// AddFile
    /// </para>
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void AddFile(string? fileName) =>
        mruManager!.Add(fileName);

    /// <summary>
    /// <para>
    /// OpenFile
    /// </para>
    /// </summary>
    /// <param name="fileName">File name.</param>
    public void OpenFile(string? fileName)
    {
        // A plain open, not a new project created from the file.
        OpenFile(fileName, false);
    }

    /// <summary>
    /// <para>
    /// OpenFile
    /// </para>
    /// </summary>
    /// <param name="fileName">FileName.</param>
    /// <param name="newfromfile">New from file.</param>
    public void OpenFile(string? fileName, bool newfromfile)
    {
        // A null or empty name asks for a brand-new project.
        if (string.IsNullOrEmpty(fileName))
        {
            NewProject?.Invoke(this, new StartPageEventArgs(string.Empty));
        }
        else
        {
            // If the file is read-only and the user declines to make it writable, the call stops
            // here without any further message.
            if (CheckReadOnly(fileName!))
            {
                // New-from-file raises NewProject with the file name only when the file exists;
                // otherwise nothing happens.
                if (newfromfile)
                {
                    if (File.Exists(fileName))
                    {
                        NewProject?.Invoke(this, new StartPageEventArgs(fileName));
                    }
                }
                else if (File.Exists(fileName) || RecentProjectsPolicy.CanOpenMissingFile(fileName))
                {
                    // A file counts as a template when its extension matches the stock
                    // DefaultTemplateExt string, ignoring case.
                    bool isTemplate = string.Compare(Path.GetExtension(fileName),
                                                     StockResources.GetString("DefaultTemplateExt"),
                                                     StringComparison.OrdinalIgnoreCase)
                                      == 0;
                    OpenProject?.Invoke(this, new StartPageEventArgs(fileName, isTemplate));
                }
                else
                {
                    // BeginInvoke posts the message box to the UI thread, because OpenFile also
                    // runs on worker tasks from OnOpenFileAction and BrowseForProject.
                    BeginInvoke((MethodInvoker)(() => MessageBoxEx.Show(string.Format(Zaldaren.Resources.Properties.Resources.FileNotFound, fileName),
                                                                        MessageBoxButtons.OK,
                                                                        MessageBoxIcon.Information)));
                }
            }
        }
    }

    /// <summary>
    /// <para>
    /// CheckReadOnly
    /// </para>
    /// </summary>
    /// <param name="fileName">File name.</param>
    /// <returns></returns>
    private static bool CheckReadOnly(string fileName)
    {
        // Returns true when the file is not read-only or the user agreed to make it writable.
        if (FileHelper.IsFileReadOnly(fileName))
        {
            if (MessageBoxEx.ShowError(string.Format(Zaldaren.Resources.Properties.Resources.MakeWriteable, fileName),
                                       MessageBoxButtons.YesNo)
                == DialogResult.Yes)
            {
                FileHelper.MakeWriteable(fileName);
            }
            else
            {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// <para>
    /// Suspend
    /// </para>
    /// </summary>
    public void Suspend()
    {
        // Allow the suspend to be nested so that only one Resume is needed

        suspendcount += 1;
        // The count is positive after the increment, so each call leaves the page disabled.
        if (suspendcount > 0)
        {
            Enabled = false;
        }
    }

    /// <summary>
    /// <para>
    /// Resume
    /// </para>
    /// </summary>
    public void Resume()
    {
        // nested suspend/resume comply
        suspendcount -= 1;
        // Extra Resume calls clamp the count at zero instead of letting it go negative; only
        // reaching zero from one re-enables the page.
        if (suspendcount < 0)
        {
            suspendcount = 0;
        }
        else if (suspendcount == 0)
        {
            Enabled = true;
        }
    }

    /// <summary>
    /// <para>
    /// Suspended
    /// </para>
    /// </summary>
    /// <returns></returns>
    public bool Suspended => suspendcount > 0;

    /// <summary>
    /// <para>
    /// MaxMruCount
    /// </para>
    /// </summary>
    /// <returns></returns>
    public int MaxMruCount
    {
        // Forwarded to the MRU manager; LoadRecentList shows at most the smaller of this value and
        // 20 rows.
        get => mruManager!.RememberCount;
        set => mruManager!.RememberCount = value;
    }

    private int suspendcount;

    /// <summary>
    /// Upper bound on rows, applied in both LoadRecentList and TryRenameRecentLinks.
    /// </summary>
    private const int recentmax = 20; // 20 on Start Page

    /// <summary>
    /// <para>
    /// MruListValues
    /// </para>
    /// </summary>
    private IEnumerable<string> MruListValues() => mruManager!.GetShownFiles();

    /// <summary>
    /// Row whose progress ShowProgress updates; LoadRecentList resets and clears it before
    /// rebuilding.
    /// </summary>
    internal StartPageLinkLabelPanel? FocusedLink { get; set; }

    /// <summary>
    /// Subclasses may return derived rows; CreateLink then configures whatever is returned.
    /// </summary>
    protected virtual StartPageLinkLabelPanel CreateLinkInstance() => new(this, null);

    protected virtual StartPageLinkLabelPanel CreateLink()
    {
        StartPageLinkLabelPanel? label = CreateLinkInstance();
        label.AutoSize = false;
        label.ContextMenuStrip = contextMenuStrip;
        Rectangle bounds = RecentItemsBounds;
        label.Left = bounds.Left;
        // Placed below the rows already in recentList; LoadRecentList then sets Top again from the
        // MRU index.
        label.Top = bounds.Top + (recentList.Count * RecentItemHeight);
        label.Height = RecentItemHeight;
        // Because bounds.Left is 0, the width equals the left panel width of 417 px.
        label.Width = bounds.Right;
        SetRowContentLeft(label, LinkMargin);
        label.Font = new DeviceIndependentFont(MetroTheme.Fontname, 12);
        // Reserve space for the progress icon in all recent items to avoid resizing when it appears.
        var bmp = new Bitmap(StartPageLinkLabelPanel.MaxImageSize.Width, StartPageLinkLabelPanel.MaxImageSize.Height);
        // The placeholder is filled with the window color, so the reserved image slot does not
        // show against the row.
        using (Graphics g = Graphics.FromImage(bmp))
        {
            g.Clear(MetroTheme.ColorTable.WindowColor);
        }
        label.Image = bmp;
        Controls.Add(label);
        return label;
    }

    protected virtual void LoadRecentList()
    {
        var log = Serilog.Log.Logger.ForContext<StartPage>();
        log.Information("LoadRecentList() entered");
        // Without a manager there is nothing to list, and the existing rows are left as they are.
        if (mruManager == null) return;
        if (FocusedLink != null)
        {
            // The previously opening row's progress is reset because that row may be reused or
            // disposed below.
            FocusedLink.ResetProgressValue();
        }
        FocusedLink = null;

        StartPageLinkLabelPanel? linklabel = null;
        var tabIndex = 0;
        // Tab order runs through the new-project links first, then the recent rows, then the
        // browse link.
        foreach (var p in newProjectLinks)
        {
            p.TabIndex = tabIndex++;
        }
        // Existing rows become reuse candidates; any not reused are disposed after the loop.
        var unused = new List<StartPageLinkLabelPanel>(recentList);
        recentList.Clear();
        var shownFilenames = mruManager.GetShownFiles();
        // Walks up to RememberCount slots, capped at 20 by the check below.
        for (int i = 0; i < mruManager.RememberCount; i++)
        {
            if (i > recentmax - 1) break;
            // A slot past the shown files disposes the leftover row found at that index, if there
            // is one.
            if (i >= shownFilenames.Count)
            {
                if (i < unused.Count)
                {
                    linklabel = unused[i];
                    unused.RemoveAt(i);
                    linklabel.Dispose();
                }
            }
            else
            {
                var fileName = shownFilenames[i];
                log.Information("Processing MRU item {FileName}", fileName);
                // Rows are matched by file name, except the first slot, which always gets a new
                // row.
                linklabel = unused.FirstOrDefault(item => item.FileName == fileName);
                if (linklabel == null || i == 0)
                {
                    linklabel = CreateLink();
                    linklabel.FileName = fileName;
                    // Only new rows receive a file name and action; reused rows keep theirs.
                    linklabel.Action = OnOpenFileAction;
                }
                else
                {
                    unused.Remove(linklabel);
                }
                // Text is refreshed for every row, reused ones included, since display names can
                // change.
                linklabel.Text = GetRecentFileText(fileName);
                recentList.Add(linklabel);
                // For example, the third file (i = 2) lands at RecentItemsBounds.Top + 128.
                linklabel.Top = RecentItemsBounds.Top + (i * RecentItemHeight);
                linklabel.TabIndex = tabIndex++;
            }
        }
        foreach (var disposing in unused)
        {
            disposing.Dispose();
        }
        if (browseLinkLabel != null)
        {
            // The browse link's tab index comes one past the next free index, leaving a gap after
            // the last row.
            browseLinkLabel.TabIndex = tabIndex + 1;
        }
        // The recent links were just rebuilt at the top; split them into the sections before laying out.
        if (IsSplit)
        {
            SplitIntoSections();
        }
        // Applies either the one-list visibility rule or the section layout, depending on IsSplit.
        UpdateRecentList();
        log.Information("LoadRecentList() completed");
    }

    /// <summary>
    /// Opens on a thread-pool task so the UI stays responsive; EnterOpen and ExitOpen bracket the
    /// open even when it throws.
    /// </summary>
    protected virtual void OnOpenFileAction(StartPageLinkLabelPanel? pageLinkLabelPanel)
    {
        StartPageLinkLabelPanel? lb1 = pageLinkLabelPanel;
        Task.Factory.StartNew(() =>
        {
            lb1!.EnterOpen();
            try
            {
                OpenFile(pageLinkLabelPanel!.FileName, false);
            }
            finally
            {
                lb1.ExitOpen();
            }
        });
    }

    /// <summary>
    /// Subclasses can point this at another link.
    /// </summary>
    protected virtual StartPageLinkLabelPanel OpenLinkLabel => browseLinkLabel!;

    /// <summary>
    /// <para>
    /// UpdateControls
    /// </para>
    /// </summary>
    private void UpdateControls() => LoadRecentList();

    /// <summary>
    /// <para>
    /// Browse
    /// </para>
    /// </summary>
    /// <param name="openFilename">FileName</param>
    /// <returns></returns>
    private bool Browse(out string openFilename)
    {
        // Stays empty unless the dialog returns OK and the file passes CheckIfValidProject.
        openFilename = string.Empty;
        using (var openDialog = new OpenFileDialog())
        {
            openDialog.Filter = OpenFilter;
            openDialog.DefaultExt = DefaultExt;
            openDialog.InitialDirectory = InitialFolder;
            openDialog.Multiselect = false;
            // FilterIndex is 1-based, so 2 selects the second filter pair in OpenFilter.
            openDialog.FilterIndex = 2;
            openDialog.CheckFileExists = true;
            var result = Dialog.ShowDialog(openDialog);
            if (result == DialogResult.OK)
            {
                if (!CheckIfValidProject(openDialog.FileName))
                {
                    return false;
                }
                openFilename = openDialog.FileName;
                // The chosen file's folder is remembered through the InitialFolder setter, which
                // persists it.
                InitialFolder = Path.GetDirectoryName(openFilename);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// <para>
    /// Check that a file is a valid Project File
    /// </para>
    /// </summary>
    /// <param name="fileName">File Name</param>
    /// <returns></returns>
    private bool CheckIfValidProject(string fileName)
    {
        //
        // Simply check extension
        //
        if (File.Exists(fileName))
        {
            // A file is valid when its extension equals any comma-separated SupportedFilter entry,
            // ignoring case.
            var fileExt = Path.GetExtension(fileName);
            if (SupportedFilter!.Split(m_sep)
                                .Any(t => string.Compare(t, fileExt, StringComparison.OrdinalIgnoreCase) == 0))
            {
                return true;
            }
        }
        // On rejection, the message names the entry assembly as the program that cannot open the
        // file.
        var app = AssemblyEx.GetEntryAssembly().GetName().Name;
        MessageBoxEx.Show(
                string.Format(Zaldaren.Resources.Properties.Resources.FileCannotBeOpenedBy, app),
                Zaldaren.Resources.Properties.Resources.Information,
                MessageBoxButtons.OK,
                MessageBoxIcon.Information);
        return false;
    }

    /// <summary>
    /// <para>
    /// DeleteProjectFromMru
    /// </para>
    /// </summary>
    /// <param name="filename">File name.</param>
    public void DeleteProjectFromMru(string filename)
    {
        // Removes the entry, notifies MruListChange listeners, then rebuilds the rows.
        mruManager!.Delete(filename);
        if (MruListChange != null)
        {
            MruListChange(this, EventArgs.Empty);
        }
        UpdateControls();
    }

    private void removemenuItem_Click(object? sender, EventArgs e)
    {
        // SourceControl is the row the menu was opened on; anything else is ignored.
        StartPageLinkLabelPanel? sourceControl = contextMenuStrip?.SourceControl as StartPageLinkLabelPanel;
        if (sourceControl != null)
        {
            var filename = sourceControl.FileName;
            DeleteProjectFromMru(filename);
        }
    }

    public static void ShowFileInUse()
    {
        MessageBoxEx.Show(Properties.Resources.CanNotDeleteFile, Properties.Resources.ErrorDeletingFile,
                          MessageBoxButtons.OK, MessageBoxIcon.Error);
    }

    // True for files that belong to the library section.
    private bool IsLibraryFile(string filename) => LibrarySection?.IsLibraryFile(filename) ?? false;

    public void DeleteProject(string filename)
    {
        // For library files, LibrarySection deletes its local copy with no confirmation here, and
        // the MRU entry goes only if that reports success.
        if (IsLibraryFile(filename))
        {
            // Library files are handled by the library section; only the recent reference goes here.
            if (LibrarySection!.DeleteLocalCopy(filename))
            {
                DeleteProjectFromMru(filename);
            }
            return;
        }

        // A local file that no longer exists is left in the list unchanged.
        if (File.Exists(filename))
        {
            // Files in use are refused before any confirmation is asked.
            if (FileHelper.IsFileInUse(filename))
            {
                ShowFileInUse();
                return;
            }
            if (Confirm())
            {
                try
                {
                    // The MRU entry is removed only after the delete succeeds; any exception is
                    // reported as the file being in use.
                    File.Delete(filename);
                    DeleteProjectFromMru(filename);
                }
                catch
                {
                    ShowFileInUse();
                }
            }
        }
    }

    private void ContextMenuStrip_Opening(object? sender, CancelEventArgs e)
    {
        StartPageLinkLabelPanel? sourceControl = contextMenuStrip?.SourceControl as StartPageLinkLabelPanel;
        // Library rows hide "remove from list" and relabel delete; other rows get the default
        // items back each time the menu opens.
        bool fromLibrary = sourceControl != null && IsLibraryFile(sourceControl.FileName);
        removeMenuItem.Visible = !fromLibrary;
        deleteMenuItem.Text = fromLibrary ? "Delete Local Reference" : Properties.Resources.DeleteFromSystem;
    }

    private void deletemenuItem_Click(object? sender, EventArgs e)
    {
        StartPageLinkLabelPanel? sourceControl = contextMenuStrip?.SourceControl as StartPageLinkLabelPanel;
        if (sourceControl != null)
        {
            var filename = sourceControl.FileName;
            DeleteProject(filename);
        }
    }

    private void BrowseForProject()
    {
        // The page stays disabled through the dialog and the open, and finally re-enables it even
        // on cancel or error.
        Enabled = false;
        try
        {
            if (!Browse(out var filename))
            {
                return; // was nothing to open
            }
            // The open runs on a worker task while the UI thread waits through
            // WaitAndPumpMessages.
            Task.Run(() => OpenFile(filename, false)).WaitAndPumpMessages();
        }
        finally
        {
            Enabled = true;
        }
    }

    private PanelEx panelBrowser = null!;
    private Web.WebBrowser webBrowser = null!;
    private readonly IStartPageContent startPageContent;
    private readonly IErrorReporter errorReporter;
    private readonly CaptionButton closeButton;
    private readonly CaptionButton maxButton;
    private readonly CaptionButton minButton;
    private readonly CaptionButton restoreButton;
    private readonly Container? components;
    /// <summary>
    /// When true, Confirm skips the dialog; the dialog's don't-ask-again checkbox can also set it
    /// through the ref argument.
    /// </summary>
    private bool confirmdelete;
    /// <summary>
    /// Nesting depth of BeginUpdate; the web page reloads when EndUpdate brings it back to zero.
    /// </summary>
    private int updateCount;
    /// <summary>
    /// Set once the backup page has been tried, so WebBrowserNavigateError falls back only once.
    /// </summary>
    private bool usingBackupUrl;

    /// <summary>
    /// The left panel: full client height and Padding.Left (417 px) wide.
    /// </summary>
    internal Rectangle LeftPanelBounds => new Rectangle(0, 0, Padding.Left, ClientSize.Height);
    /// <summary>
    /// With two links this is left 28, top 96, right 417 - 28 - 6 = 383, bottom 96 + 60 = 156.
    /// </summary>
    private Rectangle NewItemsBounds => Rectangle.FromLTRB(LinkMargin, NewProjectLinkOrigin.Y,
                                                                Padding.Left - LinkMargin - 6,
                                                                NewProjectLinkOrigin.Y + newProjectLinks.Count * NewProjectLinkHeight);
    /// <summary>
    /// Rows start 98 px below the new-project links, at 156 + 98 = 254 in the two-link example, and
    /// span the panel from x 0.
    /// </summary>
    private Rectangle RecentItemsBounds => Rectangle.FromLTRB(0, NewItemsBounds.Bottom + RecentListTopMargin, Padding.Left,
                                                                   ClientRectangle.Bottom);
    private Point RecentLinkOrigin
    {
        get
        {
            var pt = RecentItemsBounds.Location;
            pt.Y += 30;
            return pt;
        }
    }

    protected override void OnResize(EventArgs e)
    {
        base.OnResize(e);
        // Caption buttons follow the right edge, and rows are re-shown or re-laid out for the new
        // height.
        UpdateButtonPositions();
        UpdateRecentList();
        // Every child is repainted, since positions and visibility depend on the size.
        foreach (var child in Controls.AllChildControls())
        {
            child.Invalidate();
        }
    }

    private void UpdateRecentList()
    {
        if (IsSplit)
        {
            LayoutRecentSections();
            return;
        }
        recentList.ForEach(item =>
        {
            // Rows coming from the split layout carry the section offset, so they are moved back
            // to LinkMargin.
            SetRowContentLeft(item, LinkMargin);
            item.Visible = item.Bounds.Bottom < ClientRectangle.Bottom - 90; // Hide items that would reach the bottom separator.
        });
    }

    /// <summary>
    /// Moves a row's image and text offsets, repainting only when they change.
    /// </summary>
    /// <param name="row">Start page row.</param>
    /// <param name="contentLeft">Content Left.</param>
    private static void SetRowContentLeft(StartPageLinkLabelPanel row, int contentLeft)
    {
        // Offsets are image = left + 1 and text = 90 + left, so LinkMargin 28 gives 29 and 118,
        // while SectionContentLeft 39 gives 40 and 129.
        if (row.ImageOffset == contentLeft + 1)
        {
            return;
        }
        row.ImageOffset = contentLeft + 1;
        row.TextOffset = 90 + contentLeft;
        row.Invalidate();
    }

    /// <summary>
    /// Distributes the freshly loaded recent list between the sections by whether each file comes from the
    /// library or from the local machine, keeping each group's MRU order.
    /// </summary>
    private void SplitIntoSections()
    {
        // Rows are redistributed from scratch each time, which keeps MRU order within each
        // section.
        libraryRecentSection!.Rows.Clear();
        localRecentSection!.Rows.Clear();
        foreach (StartPageLinkLabelPanel row in recentList)
        {
            (LibrarySection!.IsLibraryFile(row.FileName) ? libraryRecentSection : localRecentSection).Rows.Add(row);
        }
        // The empty-state text depends on whether an account exists: a no-recent-projects message
        // or a sign-in prompt.
        libraryRecentSection.EmptyLabel!.Text = LibrarySection!.HasAccount()
            ? Properties.Resources.NoRecentLibraryProjects
            : Properties.Resources.SignInToSeeLibraryProjects;
    }

    /// <summary>
    /// Lays out the two sections top-down under the new-project links, sharing the room for recent rows between them
    /// (<see cref="StartPageSectionLayout.Allocate"/>).
    /// </summary>
    private void LayoutRecentSections()
    {
        // With one new-project link the first section starts at 126 + 50 = 176.
        int top = NewItemsBounds.Bottom + SectionsTopMargin;
        // Rows that fit in the height left after both sections' fixed parts and the gap,
        // truncated; a 583 px client with both sections expanded and non-empty gives (583 - 16 -
        // 176 - 70 - 16 - 70) / 64 = 235 / 64 = 3.
        int available = (ClientRectangle.Bottom - SectionsBottomMargin - top
                         - libraryRecentSection!.FixedHeight - SectionSpacing - localRecentSection!.FixedHeight) / RecentItemHeight;
        (int libraryShown, int localShown) = StartPageSectionLayout.Allocate(available, libraryRecentSection.Rows.Count,
                                                                             localRecentSection.Rows.Count,
                                                                             libraryRecentSection.IsExpanded, localRecentSection.IsExpanded);
        // Section tab indexes continue after the new-project links.
        int tabIndex = newProjectLinks.Count;
        top = LayoutRecentSection(libraryRecentSection, libraryShown, top, ref tabIndex) + SectionSpacing;
        LayoutRecentSection(localRecentSection, localShown, top, ref tabIndex);
    }

    private static int LayoutRecentSection(RecentSection section, int shownRows, int top, ref int tabIndex)
    {
        // Returns the y just below the section's last element, so the caller can place the next
        // section under it.
        section.Header.Top = top;
        section.Header.TabIndex = tabIndex++;
        int y = top + SectionHeaderHeight;
        for (int i = 0; i < section.Rows.Count; i++)
        {
            StartPageLinkLabelPanel row = section.Rows[i];
            // Rows beyond the allocation are hidden but stay in the section.
            row.Visible = i < shownRows;
            if (row.Visible)
            {
                SetRowContentLeft(row, SectionContentLeft);
                row.Top = y;
                row.TabIndex = tabIndex++;
                y += RecentItemHeight;
            }
        }
        if (section.EmptyLabel != null)
        {
            section.EmptyLabel.Visible = section.IsEmptyShown;
            if (section.IsEmptyShown)
            {
                // Centered vertically in its 30 px slot.
                section.EmptyLabel.Top = y + (SectionEmptyHeight - section.EmptyLabel.Height) / 2;
                y += SectionEmptyHeight;
            }
        }
        section.BrowseLink.Visible = section.IsExpanded;
        section.CreateNewLink.Visible = section.IsExpanded;
        if (section.IsExpanded)
        {
            // Browse and create-new share one centered row, with create-new 8 px to the right of
            // browse.
            section.BrowseLink.Top = y + (SectionBrowseHeight - section.BrowseLink.Height) / 2;
            section.BrowseLink.TabIndex = tabIndex++;
            section.CreateNewLink.Top = section.BrowseLink.Top;
            section.CreateNewLink.Left = section.BrowseLink.Right + SectionButtonSpacing;
            section.CreateNewLink.TabIndex = tabIndex++;
            y += SectionBrowseHeight;
        }
        return y;
    }

    /// <summary>
    /// <para>
    /// UpdateBrowserPanel
    /// </para>
    /// </summary>
    private void UpdateBrowserPanel()
    {
        // Document is only available after a navigation has happened.
        if (webBrowser != null && (webBrowser.Document != null))
        {
            webBrowser.Document.BackColor = panelBrowser.BackColor;
        }
    }

    /// <summary>
    /// <para>
    /// OnDragEnter
    /// </para>
    /// </summary>
    /// <param name="drgevent">Drgevent</param>
    protected override void OnDragEnter(DragEventArgs drgevent)
    {
        base.OnDragEnter(drgevent);
        // Only the first dropped file is checked; Copy, Move and Scroll are allowed when its
        // extension matches a SupportedFilter entry, otherwise the effect is left as it was.
        if (drgevent.Data.GetDataPresent(DataFormats.FileDrop, false))
        {
            var s = ((string[]?)drgevent.Data
                                        .GetData(DataFormats.FileDrop))![
                0];
            var f = new FileInfo(s);
            var e = f.Extension;
            var ss = SupportedFilter!.Split(m_sep);
            for (int i = 0; i < ss.Length; i++)
            {
                if (string.Compare(ss.GetValue(i).ToString(), e, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    drgevent.Effect = DragDropEffects.Scroll | DragDropEffects.Move | DragDropEffects.Copy;
                    break;
                }
            }
        }
    }

    /// <summary>
    /// <para>
    /// OnDragDrop
    /// </para>
    /// </summary>
    /// <param name="drgevent">Drgevent</param>
    protected override void OnDragDrop(DragEventArgs drgevent)
    {
        base.OnDragDrop(drgevent);
        var s = (string[]?)drgevent.Data
                                   .GetData(DataFormats.FileDrop);
        // Opens the first dropped file, leaving OpenFile's own checks to decide what happens.
        OpenFile(s![0], false);
    }

    #region StartPageBase

    /// <summary>
    /// Also decides display names and whether a missing file may still be opened.
    /// </summary>
    public IRecentProjectsPolicy RecentProjectsPolicy { get; }

    public void RefreshRecentFilesShown()
    {
        // Called when the recent files list changes. Renames the links in place when only titles changed, recreates the whole list otherwise.
        if (!TryRenameRecentLinks())
        {
            (Control? focusedControl, var focusedFileName) = FindFocus();
            LoadRecentList();
            KeepFocus((focusedControl, focusedFileName));
        }
        // Listeners are notified on both the rename path and the rebuild path.
        MruListChange?.Invoke(this, EventArgs.Empty);
    }

    private (Control?, string?) FindFocus()
    {
        // Records the focused direct child and the file of any focused recent row, so focus can
        // reach the same file even if its row was recreated.
        Control? focusedControl = Controls.Cast<Control>().FirstOrDefault(control => control.ContainsFocus);
        string? focusedFileName = recentList.FirstOrDefault(link => link.ContainsFocus)?.FileName;
        return (focusedControl, focusedFileName);
    }

    private void KeepFocus((Control? Control, string? FileName) focus)
    {
        var (focusedControl, focusedFileName) = focus;
        // Nothing had focus before, so there is nothing to restore.
        if (focusedControl == null) return;
        if (!focusedControl.IsDisposed && focusedControl.ContainsFocus) return;
        if (!focusedControl.IsDisposed && focusedControl.CanFocus)
        {
            focusedControl.Focus();
        }
        else
        {
            // Fallback order: the row for the same file, any focusable row, the browse link, then
            // the first focusable new-project link.
            StartPageLinkLabelPanel? toFocus =
                recentList.FirstOrDefault(link => link.CanFocus && link.FileName == focusedFileName)
                ?? recentList.FirstOrDefault(link => link.CanFocus)
                ?? (browseLinkLabel?.CanFocus != true ? newProjectLinks.FirstOrDefault(link => link.CanFocus) : browseLinkLabel);
            toFocus?.Focus();
        }
    }

    private void DisposeRecentLinks()
    {
        foreach (StartPageLinkLabelPanel link in recentList)
        {
            link.Dispose();
        }
        recentList.Clear();
    }

    private bool TryRenameRecentLinks()
    {
        if (mruManager == null)
        {
            return false;
        }
        IReadOnlyList<string> shownFilenames = mruManager.GetShownFiles();
        // The expected row count mirrors LoadRecentList's cap: the smallest of shown files,
        // RememberCount and 20.
        int existingCount = Math.Min(shownFilenames.Count, Math.Min(mruManager.RememberCount, recentmax));
        // Compare each link's file name in MRU order: any change of files or their order needs a rebuild.
        if (recentList.Count != existingCount || recentList.Where((link, i) => link.FileName != shownFilenames[i]).Any())
        {
            return false; // Rows changed too: let LoadRecentList recreate them.
        }
        foreach (StartPageLinkLabelPanel link in recentList)
        {
            // Only the display texts change; rows, order and tab indexes stay as they are.
            link.Text = GetRecentFileText(link.FileName);
        }
        if (IsSplit)
        {
            SplitIntoSections(); // The rename-only path must still move rows between the library and local sections.
            UpdateRecentList();
        }
        return true;
    }

    /// <summary>
    /// The policy's name takes precedence, and the manager's name is used when the policy returns
    /// null.
    /// </summary>
    private string GetRecentFileText(string filename) =>
        RecentProjectsPolicy.GetDisplayName(filename) ?? mruManager!.GetDisplayName(filename);

    #endregion

    #region Options

    public bool ConfirmDelete
    {
        get => confirmdelete;
        set => confirmdelete = value;
    }

    private bool Confirm()
    {
        // A true flag means deletion proceeds without any dialog.
        if (confirmdelete)
        {
            return true;
        }
        return MessageBoxEx.Show(Zaldaren.Resources.Properties.Resources.DeleteConfirmation,
                                 Zaldaren.Resources.Properties.Resources.Confirmation,
                                 MessageBoxButtons.YesNo,
                                 MessageBoxIcon.Question,
                                 ref confirmdelete,
                                 Zaldaren.Resources.Properties.Resources.DontAskAgain)
               == DialogResult.Yes;
    }

    public void BeginUpdate()
    {
        updateCount++;
    }

    public void EndUpdate()
    {
        updateCount--;
        // Only the outermost EndUpdate triggers the reload.
        if (updateCount == 0)
        {
            ReloadWebPage();
        }
    }

    private bool Updating => updateCount > 0;

    private void ReloadWebPage()
    {
        // The reload is deferred while updates are pending.
        if (Updating)
        {
            return;
        }
        UpdateBrowserPanel();
        if (webBrowser != null)
        {
            // Skipped while disposing; navigation exceptions are swallowed.
            if (webBrowser != null && !Disposing)
            {
                try
                {
                    webBrowser.Navigate(startPageContent.Uri);
                }
                catch
                {
                }
            }
        }
    }

    #endregion

    #region Control Overrides

    protected override void OnVisibleChanged(EventArgs e)
    {
        base.OnVisibleChanged(e);
        // When visible is set to true the control should be brought to the front
        // of the Z-Order and reset the recent file list.
        if (Visible)
        {
            // Each time the page becomes visible, the MRU list is refreshed and the rows are
            // rebuilt.
            BringToFront();
            ClearRecentList();
            UpdateControls();
        }
    }

    #endregion

    #region IStartPage

    /// <summary>
    /// Returns a new list, so changes made by callers do not reach the manager.
    /// </summary>
    IList<string> IStartPage.MRU => new List<string>(MruListValues());

    void IStartPage.AddToMRU(string fileName) => AddFile(fileName);

    /// <summary>
    /// This public removal path also notifies listeners and rebuilds the rows.
    /// </summary>
    public void RemoveFromMRU(string fileName) => DeleteProjectFromMru(fileName);

    void IStartPage.Open(string fileName) => OpenFile(fileName);

    void IStartPage.Show() => Show();

    void IStartPage.Hide() => Hide();

    bool IStartPage.Visible => Visible;

    void IStartPage.Invalidate() => Invalidate();

    #endregion

    #region StartPageWithAccount

    public event EventHandler<StartPageSummaryEventArgs>? Summary; // Fired to signal updates in the account summary.

    public void OnSummary(StartPageSummaryEventArgs e) => Summary?.Invoke(this, e);

    /// <summary>
    /// Groups a section's header, buttons, optional empty label and rows; the expanded state is
    /// read from the header.
    /// </summary>
    private sealed class RecentSection
    {
        public RecentSection(StartPageLinkLabelPanel header, StartPageLinkLabelPanel browseLink, StartPageLinkLabelPanel createNewLink, Label? emptyLabel)
        {
            Header = header;
            BrowseLink = browseLink;
            CreateNewLink = createNewLink;
            EmptyLabel = emptyLabel;
        }

        public StartPageLinkLabelPanel Header { get; }
        public StartPageLinkLabelPanel BrowseLink { get; }
        public StartPageLinkLabelPanel CreateNewLink { get; }
        public Label? EmptyLabel { get; }
        public List<StartPageLinkLabelPanel> Rows { get; } = new List<StartPageLinkLabelPanel>();

        public bool IsExpanded => Header.IsExpanded.GetValueOrDefault();

        public bool IsEmptyShown => IsExpanded && EmptyLabel != null && Rows.Count == 0;

        /// <summary>
        /// An expanded, empty library section needs 36 + 30 + 34 = 100 px, an expanded section with
        /// rows 70 px, and a collapsed one 36 px.
        /// </summary>
        public int FixedHeight => SectionHeaderHeight + (IsEmptyShown ? SectionEmptyHeight : 0) + (IsExpanded ? SectionBrowseHeight : 0);
    }

    /// <summary>
    /// <para>
    /// Plain text label for the section's empty-state message, drawn without mnemonic prefixes.
    /// </para>
    /// </summary>
    private sealed class SectionEmptyLabel : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // NoPrefix draws '&' literally instead of treating it as a mnemonic underline.
            gdi32.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor, TextFormatFlags.NoPrefix);
        }
    }

    #endregion
}
