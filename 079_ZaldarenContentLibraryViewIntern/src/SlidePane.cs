using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Templates;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using MetroTextBox = Zaldaren.Windows.Forms.Metro.MetroTextBox;
using SearchTextBox = Zaldaren.Windows.Forms.Metro.SearchTextBox;
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.ContentLibrary.View.Internal;

/// <summary>
/// Shows an in-place text box for renaming, driven by the view model's RenameStateChanged event,
/// and hands the typed name back to the host. Initialize must be called before any rename can
/// start.
/// </summary>
internal sealed class Renameable : IDisposable
{
    /// <summary>
    /// Serializes teardown of the text box, so overlapping commit or cancel calls hide and dispose
    /// it at most once. A later caller finds the field null and returns.
    /// </summary>
    private readonly SemaphoreSlim renameSemaphore = new(1);
    private readonly IRenameHost renameHost;

    /// <summary>
    /// Set by StartRename and cleared by DisposeRenameTextBox, so it is non-null only while a
    /// rename is showing.
    /// </summary>
    private MetroTextBox? renameTextBox;
    private IRenameable? viewModel;

    public Renameable(IRenameHost renameHost)
    {
        this.renameHost = renameHost;
    }

    /// <summary>
    /// Subscribes before checking IsRenaming. A view model that is already renaming shows the box
    /// at once, and later state changes are still heard.
    /// </summary>
    public void Initialize(IRenameable initialViewModel)
    {
        viewModel = initialViewModel;
        viewModel.RenameStateChanged += ViewModelOnRenameStateChanged;

        if (viewModel.IsRenaming)
        {
            StartRename();
        }
    }

    /// <summary>
    /// Detaches the handlers before disposing, so no event reaches this object after teardown.
    /// </summary>
    public void Dispose()
    {
        if (viewModel is not null)
        {
            viewModel.RenameStateChanged -= ViewModelOnRenameStateChanged;
        }

        if (renameTextBox is not null)
        {
            renameTextBox.LostFocus -= RenameTextBoxLostFocus;
            renameTextBox.KeyDown -= RenameTextBoxKeyDown;
            renameTextBox.Dispose();
        }

        renameSemaphore.Dispose();
    }

    /// <summary>
    /// Does nothing when no rename is active, so the host can call it on every layout.
    /// </summary>
    public void SetBounds(Rectangle bounds)
    {
        renameTextBox?.SetBounds(bounds.Left, bounds.Top, bounds.Width, bounds.Height);
    }

    /// <summary>
    /// Resets the selection and scrolls to the caret first, so a long name shows from its start
    /// before all text is selected.
    /// </summary>
    public void SelectTextAndFocus()
    {
        if (renameTextBox is null)
        {
            return;
        }

        renameTextBox.SelectionStart = 0;
        renameTextBox.SelectionLength = 0;
        renameTextBox.ScrollToCaret();
        renameTextBox.SelectAll();
        renameTextBox.Focus();
    }

    /// <summary>
    /// A repeated start request keeps the existing box and its typed text instead of creating a
    /// second one.
    /// </summary>
    private void StartRename()
    {
        if (renameTextBox is not null)
        {
            return;
        }
        
        // The box starts with the host's current text and alignment, and 255 caps the length of a
        // new name.
        renameTextBox = new MetroTextBox
        {
            MaxLength = 255,
            Text = renameHost.Text,
            TextAlign = renameHost.TextAlign,
        };

        renameTextBox.LostFocus += RenameTextBoxLostFocus;
        renameTextBox.KeyDown += RenameTextBoxKeyDown;

        renameHost.ShowTextBox(renameTextBox);
    }

    private async Task CancelRenameAsync()
    {
        await DisposeRenameTextBox().ConfigureAwait(true);
    }

    /// <summary>
    /// Reads the text before disposal, because disposal sets the field to null. The box is hidden
    /// before the host rename runs under a wait cursor.
    /// </summary>
    private async Task CommitRenameAsync()
    {
        var newName = renameTextBox!.Text;

        await DisposeRenameTextBox().ConfigureAwait(true);

        using (new WaitCursor())
        {
            await renameHost.RenameAsync(newName).ConfigureAwait(true);
        }
    }

    /// <summary>
    /// Handlers are detached before HideTextBox, so focus leaving the box while it is hidden does
    /// not raise LostFocus into another commit.
    /// </summary>
    private async Task DisposeRenameTextBox()
    {
        await renameSemaphore.WaitAsync().ConfigureAwait(true);

        try
        {
            if (renameTextBox is null)
            {
                return;
            }

            renameTextBox.LostFocus -= RenameTextBoxLostFocus;
            renameTextBox.KeyDown -= RenameTextBoxKeyDown;

            renameHost.HideTextBox(renameTextBox);
            renameTextBox.Dispose();
            renameTextBox = null;
        }
        finally
        {
            // Released in finally, so a throwing HideTextBox or Dispose does not leave later
            // callers waiting.
            renameSemaphore.Release();
        }
    }

    /// <summary>
    /// Only Enter commits. Marking the key handled and suppressed keeps the keystroke from being
    /// processed further.
    /// </summary>
    private async void RenameTextBoxKeyDown(object? sender, KeyEventArgs e)
    {
        if (e.KeyCode != Keys.Enter)
        {
            return;
        }

        e.Handled = true;
        e.SuppressKeyPress = true;
        await CommitRenameAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// Leaving the box also commits, so clicking elsewhere keeps the typed name.
    /// </summary>
    private async void RenameTextBoxLostFocus(object? sender, EventArgs e)
    {
        await CommitRenameAsync().ConfigureAwait(true);
    }

    /// <summary>
    /// True starts a rename. False cancels it, discarding the text without calling the host. The
    /// cancel task goes to ForceExceptionsToForeground because this handler does not await it.
    /// </summary>
    private void ViewModelOnRenameStateChanged(object? sender, EventArgs<bool> e)
    {
        if (e.Value)
        {
            StartRename();
        }
        else
        {
            CancelRenameAsync().ForceExceptionsToForeground();
        }
    }
}

/// <summary>
/// Slide grid that builds one section per package, titled with the package's localized name.
/// </summary>
internal sealed class SlideItemsTable : ItemsTable<ISlideMeta>
{
    private readonly ILocalizer localizer;

    internal SlideItemsTable(IItems items,
                             IMarquee marquee,
                             IZoomLevel zoomLevel,
                             IMetroColorTable colorTable,
                             IContentLibraryViewOptions viewOptions,
                             ISuspendable suspendableSelection,
                             ITabFocusManager tabFocusManager,
                             ITrialInfo<ISlideMeta> trialInfo,
                             ILocalizer localizer,
                             float aspectRatio,
                             int horizontalPaddingPixels,
                             int verticalPaddingPixels)
        : base(items,
               marquee,
               zoomLevel,
               colorTable,
               viewOptions,
               suspendableSelection,
               tabFocusManager,
               trialInfo,
               aspectRatio,
               horizontalPaddingPixels,
               verticalPaddingPixels)
    {
        this.localizer = localizer;
    }

    /// <summary>
    /// Outside a trial, all items go into unlocked sections. In a trial, sections of available
    /// items come first and the rest follow in sections flagged as locked. For example, packages A
    /// and B with one locked slide in A yield sections A, B, then a locked A.
    /// </summary>
    protected override void AddItems(IEnumerable<IItem> items, ICollection<Layer> selectedLayers)
    {
        var slideMetaItems = items.Cast<IMetaItem<ISlideMeta>>().ToList();

        if (!TrialInfo.IsUserInTrial)
        {
            CreateSections(slideMetaItems, selectedLayers, false);
            return;
        }

        var availableSlidesInTrial = slideMetaItems.Where(slideMetaItem => TrialInfo.IsAvailableInTrial(slideMetaItem.Meta)).ToList();
        // Except works by equality and drops duplicates, so an item listed twice lands at most
        // once among the locked ones.
        var unavailableSlidesInTrial = slideMetaItems.Except(availableSlidesInTrial);
        CreateSections(availableSlidesInTrial, selectedLayers, false);
        CreateSections(unavailableSlidesInTrial, selectedLayers, true);
    }

    private void CreateSections(IEnumerable<IMetaItem<ISlideMeta>> slideMetaItems, ICollection<Layer> selectedLayers, bool renderLockedIndication)
    {
        // GroupBy keeps the order in which packages first appear, so section order follows item
        // order.
        var sectionsByPackage = slideMetaItems.GroupBy(metaItem => metaItem.Meta.PackageReference);
        foreach (var grouping in sectionsByPackage)
        {
            CreateSection(localizer.GetLocalization(grouping.Key.Name), renderLockedIndication, grouping, selectedLayers);
        }
    }
}

/// <summary>
/// Slide browser pane made of three parts, all bound to one template browser model. A top bar holds
/// context, search and sorting. The slide grid has filters on its left, and a preview sits on the
/// right.
/// </summary>
internal sealed class SlidePane : UserControl
{
    /// <summary>
    /// Passed with the paddings into the slide table. 4 / 3f forces float division, since 4 / 3
    /// would be the integer 1.
    /// </summary>
    private const float AspectRatio = 4 / 3f;
    private const int HorizontalPaddingPixels = 10;
    private const int VerticalPaddingPixels = 10;

    private readonly ITemplateBrowserModel templateBrowserModel;

    private System.Windows.Forms.Panel panelTables;
    private Panel panelSlides;
    private ItemsTable<ISlideMeta> tableSlides;
    private System.Windows.Forms.Panel panelPreview;
    private SlidePreview slidePreview;
    private Filters slideFilters;
    private System.Windows.Forms.Panel panelTop;
    private SortingLabel labelSorting;
    private SortingComboBox comboBoxSorting;
    private System.Windows.Forms.Panel panelSorting;
    private SearchTextBox textBoxSearch;
    private System.Windows.Forms.Panel panelSearch;
    private ContextLabel labelContext;
    private ZoomSlider sliderZoom;

    /// <summary>
    /// InitializeComponent must run first, because it creates the labels and panels set below.
    /// Search and sorting visibility follow the view options.
    /// </summary>
    internal SlidePane(ITemplateBrowserModel templateBrowserModel)
    {
        this.templateBrowserModel = templateBrowserModel;
        InitializeComponent();
        labelContext.Text = templateBrowserModel.Context;
        panelSearch.Visible = templateBrowserModel.ViewOptions.ShowSearch;
        panelSorting.Visible = templateBrowserModel.ViewOptions.ShowSorting;
    }

    /// <summary>
    /// Layers load here rather than in the constructor, then the table takes focus.
    /// </summary>
    protected override void OnLoad(EventArgs e)
    {
        base.OnLoad(e);
        LoadSlides();
        tableSlides.Select();
    }

    private void LoadSlides()
    {
        tableSlides.LoadLayers();
    }
    
    #region Windows Form Designer generated code

    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Creates every child, then suspends layout while properties are set. Filters get zero size
    /// when ShowFilters is false. The zoom slider is docked at the bottom of the filter panel.
    /// </summary>
    private void InitializeComponent()
    {
        this.panelPreview = new System.Windows.Forms.Panel();
        this.slidePreview = new Zaldaren.ContentLibrary.View.Internal.SlidePreview(templateBrowserModel.Preview, templateBrowserModel.Selection, templateBrowserModel.ColorTable, Zaldaren.Configuration.Instances.BuildConfiguration) { LeftBorderColor = templateBrowserModel.ColorTable.PanelBorderColor };
        this.slideFilters = new Zaldaren.ContentLibrary.View.Internal.Filters(templateBrowserModel.FilterItems, templateBrowserModel.TabFocusManager) { RightBorderColor = templateBrowserModel.ColorTable.PanelBorderColor };
        this.panelTables = new System.Windows.Forms.Panel();
        this.panelSlides = new Panel();
        this.tableSlides = new SlideItemsTable(templateBrowserModel.Items, templateBrowserModel.Marquee, templateBrowserModel.WindowSettings.ZoomLevel, templateBrowserModel.ColorTable, templateBrowserModel.ViewOptions, templateBrowserModel.Selection, templateBrowserModel.TabFocusManager, templateBrowserModel.TrialInfo, templateBrowserModel.Localizer, AspectRatio, HorizontalPaddingPixels, VerticalPaddingPixels);
        this.panelTop = new BorderedPanel() { BottomBorderColor = templateBrowserModel.ColorTable.PanelBorderColor };
        this.panelSorting = new Panel();
        this.labelSorting = new SortingLabel(templateBrowserModel.SortingSelection);
        this.comboBoxSorting = new SortingComboBox(templateBrowserModel.SortingSelection, templateBrowserModel.ColorTable, templateBrowserModel.TabFocusManager);
        this.panelSearch = new Panel();
        this.textBoxSearch = new Zaldaren.Windows.Forms.Metro.SearchTextBox(templateBrowserModel.SearchTextBox, templateBrowserModel.TabFocusManager);
        this.labelContext = new Zaldaren.ContentLibrary.View.Internal.ContextLabel();
        this.sliderZoom = new Zaldaren.ContentLibrary.View.Internal.ZoomSlider(templateBrowserModel.WindowSettings.ZoomLevel, templateBrowserModel.TabFocusManager);
        this.panelPreview.SuspendLayout();
        this.panelTables.SuspendLayout();
        this.panelSlides.SuspendLayout();
        this.SuspendLayout();
        // 
        // panelPreview
        // 
        this.panelPreview.Controls.Add(this.slidePreview);
        this.panelPreview.Location = new System.Drawing.Point(704, 61);
        this.panelPreview.MinimumSize = new System.Drawing.Size(320, 0);
        this.panelPreview.Name = "panelPreview";
        this.panelPreview.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right);
        this.panelPreview.Size = new System.Drawing.Size(320, 708);
        this.panelPreview.TabIndex = 2;
        // 
        // slidePreview
        // 
        this.slidePreview.BackColor = templateBrowserModel.ColorTable.SidePanelBackColor;
        this.slidePreview.Dock = System.Windows.Forms.DockStyle.Fill;
        this.slidePreview.Location = new System.Drawing.Point(16, 22);
        this.slidePreview.Name = "slidePreview";
        this.slidePreview.Size = new System.Drawing.Size(228, 472);
        this.slidePreview.TabIndex = 0;
        // 
        // panelTables
        // 
        this.panelTables.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
        this.panelTables.Controls.Add(this.panelSlides);
        this.panelTables.Location = new System.Drawing.Point(0, 61);
        this.panelTables.Name = "panelTables";
        this.panelTables.Size = new System.Drawing.Size(705, 708);
        this.panelTables.TabIndex = 1;
        // 
        // panelSlides
        // 
        this.panelSlides.Controls.Add(this.tableSlides);
        this.panelSlides.Controls.Add(this.slideFilters);
        this.panelSlides.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelSlides.Location = new System.Drawing.Point(0, 68);
        this.panelSlides.Name = "panelSlides";
        this.panelSlides.Size = new System.Drawing.Size(800, 627);
        this.panelSlides.TabIndex = 0;
        // 
        // tableSlides
        // 
        this.tableSlides.AutoScroll = true;
        this.tableSlides.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableSlides.ForeColor = templateBrowserModel.ColorTable.TableForeColor;
        this.tableSlides.GridSpacing = 8L;
        this.tableSlides.Location = new System.Drawing.Point(250, 0);
        this.tableSlides.Name = "tableSlides";
        this.tableSlides.PaintState = (Zaldaren.Drawing.Imaging.PaintState)0x000F0000;
        this.tableSlides.StageHeight = 600;
        this.tableSlides.StagePadding = 0;
        this.tableSlides.StageWidth = 586;
        this.tableSlides.TabIndex = 2;
        this.tableSlides.ZoomPercent = 100F;
        // 
        // slideFilters
        // 
        this.slideFilters.BackColor = templateBrowserModel.ColorTable.SidePanelBackColor;
        this.slideFilters.Controls.Add(this.sliderZoom);
        this.slideFilters.Dock = System.Windows.Forms.DockStyle.Left;
        this.slideFilters.Location = new System.Drawing.Point(0, 0);
        this.slideFilters.Name = "slideFilters";
        this.slideFilters.Padding = new System.Windows.Forms.Padding(1, 1, 1, 11);
        this.slideFilters.Size = templateBrowserModel.ViewOptions.ShowFilters ? new System.Drawing.Size(200, 627) : new System.Drawing.Size(0, 0);
        this.slideFilters.TabIndex = 0;
        // 
        // panelSorting
        // 
        this.panelSorting.AutoSize = true;
        this.panelSorting.Controls.Add(this.labelSorting);
        this.panelSorting.Controls.Add(this.comboBoxSorting);
        this.panelSorting.Dock = System.Windows.Forms.DockStyle.Right;
        this.panelSorting.Location = new System.Drawing.Point(0, 0);
        this.panelSorting.Name = "panelSorting";
        this.panelSorting.Padding = new System.Windows.Forms.Padding(5, 12, 17, 16);
        this.panelSorting.Size = new System.Drawing.Size(0, 61);
        this.panelSorting.TabIndex = 1;
        // 
        // panelSearch
        // 
        this.panelSearch.AutoSize = true;
        this.panelSearch.Controls.Add(this.textBoxSearch);
        this.panelSearch.Dock = System.Windows.Forms.DockStyle.Right;
        this.panelSearch.Location = new System.Drawing.Point(0, 0);
        this.panelSearch.Name = "panelSearch";
        this.panelSearch.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
        this.panelSearch.Size = new System.Drawing.Size(0, 61);
        this.panelSearch.TabIndex = 1;
        // 
        // panelTop
        // 
        this.panelTop.Controls.Add(this.panelSearch);
        this.panelTop.Controls.Add(this.panelSorting);
        this.panelTop.Controls.Add(this.labelContext);
        this.panelTop.Anchor = (System.Windows.Forms.AnchorStyles)(AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
        this.panelTop.Location = new System.Drawing.Point(0, 0);
        this.panelTop.Name = "panelTop";
        this.panelTop.Size = new System.Drawing.Size(1024, 62);
        this.panelTop.TabIndex = 0;
        // 
        // labelSorting
        // 
        this.labelSorting.AutoSize = true;
        this.labelSorting.Dock = System.Windows.Forms.DockStyle.Right;
        this.labelSorting.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Normal;
        this.labelSorting.Location = new System.Drawing.Point(0, 0);
        this.labelSorting.MaximumSize = new System.Drawing.Size(0, 30);
        this.labelSorting.MinimumSize = new System.Drawing.Size(0, 30);
        this.labelSorting.Size = new System.Drawing.Size(0, 30);
        this.labelSorting.TabIndex = 0;
        this.labelSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // comboBoxSorting
        // 
        this.comboBoxSorting.Dock = System.Windows.Forms.DockStyle.Right;
        this.comboBoxSorting.Location = new System.Drawing.Point(0, 0);
        this.comboBoxSorting.Size = new System.Drawing.Size(150, 30);
        this.comboBoxSorting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxSorting.TabIndex = 1;
        // 
        // textBoxSearch
        // 
        this.textBoxSearch.Location = new System.Drawing.Point(5, 12);
        this.textBoxSearch.Size = new System.Drawing.Size(300, 30);
        this.textBoxSearch.TabIndex = 0;
        // 
        // labelContext
        // 
        this.labelContext.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        this.labelContext.Location = new System.Drawing.Point(11, 0);
        this.labelContext.Size = new System.Drawing.Size(450, 53);
        this.labelContext.TabIndex = 0;
        // 
        // sliderZoom
        // 
        this.sliderZoom.Location = new System.Drawing.Point(26, 0);
        this.sliderZoom.Dock = System.Windows.Forms.DockStyle.Bottom;
        this.sliderZoom.Name = "sliderZoom";
        this.sliderZoom.Size = new System.Drawing.Size(145, 19);
        this.sliderZoom.TabIndex = 99;
        // 
        // SlidePane
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = Color.FromArgb(50,50,50);
        this.Controls.Add(this.panelTop);
        this.Controls.Add(this.panelTables);
        this.Controls.Add(this.panelPreview);
        this.Name = "SlidePane";
        this.Size = new System.Drawing.Size(1024, 768);
        this.panelPreview.ResumeLayout(false);
        this.panelPreview.PerformLayout();
        this.panelTables.ResumeLayout(false);
        this.panelSlides.ResumeLayout(false);
        this.ResumeLayout(false);
    }
    #endregion
}
