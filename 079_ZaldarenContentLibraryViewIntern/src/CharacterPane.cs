/*
 * A WinForms control that shows one of four item tables at a time: characters, illustrated
 * expressions, illustrated poses or photographic poses. Beside the tables sit a preview panel, a
 * top bar for navigation and sorting, and a bottom zoom slider. The constructor subscribes to the
 * model's page and perspective events, and disposal unsubscribes them. On load and on every page
 * change, the table for the page reloads its layers, the other panels are hidden and its own panel
 * is shown. Events raised off the UI thread are re-sent through Invoke, and
 * ObjectDisposedException is swallowed.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using TabControl = Zaldaren.ContentLibrary.View.Characters.TabControl;
using Zaldaren.ContentLibrary.ViewModel;
using Zaldaren.ContentLibrary.ViewModel.Characters;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using CropType = Zaldaren.ThreeSixty.Model.CropType;
using Timer = System.Windows.Forms.Timer;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed class CharacterPane : UserControl
{
    /// <summary>
    /// Each table gets one of these aspect ratios, chosen once at construction from the model's
    /// CropType. A full-crop pose uses 4:6, about 0.667, and every other case uses 1.
    /// </summary>
    private const float CharactersHeadshotAspectRatio = 1;
    private const float CharactersFullAspectRatio = 1;
    private const float PosesHeadshotAspectRatio = 1;
    private const float PosesFullAspectRatio = 4.0f / 6.0f;
    /// <summary>
    /// These paddings go only to the characters table.
    /// </summary>
    private const int CharacterMetaHorizontalPaddingPixels = 0;
    private const int CharacterMetaVerticalPaddingPixels = 10;

    private readonly ICharacterBrowserModel characterBrowserModel;

    /// <summary>
    /// The model field must be set before InitializeComponent, because building the child controls
    /// reads from it. The handlers are detached on Disposed so the model stops calling into a
    /// disposed control.
    /// </summary>
    internal CharacterPane(ICharacterBrowserModel characterBrowserModel)
    {
        this.characterBrowserModel = characterBrowserModel;

        InitializeComponent();

        characterBrowserModel.Notifications.PageChanged += notifications_PageChanged;
        characterBrowserModel.Selection.PerspectiveChanged += selection_PerspectiveChanged;

        Disposed += delegate
        {
            characterBrowserModel.Notifications.PageChanged -= notifications_PageChanged;
            characterBrowserModel.Selection.PerspectiveChanged -= selection_PerspectiveChanged;
        };
    }

    /// <summary>
    /// The current page is shown once at load rather than waiting for the first PageChanged event.
    /// </summary>
    protected override void OnLoad(EventArgs eventArgs)
    {
        base.OnLoad(eventArgs);

        ShowPage(characterBrowserModel.Page);
    }

    /// <summary>
    /// Off the UI thread, the handler calls itself again through Invoke so ShowPage runs on the UI
    /// thread. If the control is disposed during this, the exception is ignored.
    /// </summary>
    private void notifications_PageChanged(object? sender, EventArgs<Page> eventArgs)
    {
        try
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => notifications_PageChanged(sender, eventArgs)));
                return;
            }

            ShowPage(eventArgs.Value);
        }
        catch (ObjectDisposedException)
        {
        }
    }

    /// <summary>
    /// A page not listed returns at once, so the panel already showing stays visible.
    /// </summary>
    private void ShowPage(Page page)
    {
        switch (page)
        {
            default:
                return;
            
            case Page.Characters:
                ShowCharacters();
                break;

            case Page.IllustratedExpressions:
                ShowIllustratedExpressions();
                break;

            case Page.IllustratedPoses:
                ShowIllustratedPoses();
                break;

            case Page.PhotographicPoses:
                ShowPhotographicPoses();
                break;
        }
    }

    /// <summary>
    /// A perspective change reloads the table only on the two illustrated pages. Other pages ignore
    /// it, and no panel is switched.
    /// </summary>
    private void selection_PerspectiveChanged(object? sender, EventArgs eventArgs)
    {
        try
        {
            if (InvokeRequired)
            {
                Invoke(new MethodInvoker(() => selection_PerspectiveChanged(sender, eventArgs)));
                return;
            }

            switch (characterBrowserModel.Page)
            {
                case Page.IllustratedExpressions:
                    LoadIllustratedExpressions();
                    break;

                case Page.IllustratedPoses:
                    LoadIllustratedPoses();
                    break;
            }
        }
        catch (ObjectDisposedException)
        {
        }
    }

    private void LoadCharacters()
    {
        tableCharacters.LoadLayers();
    }
    
    private void LoadPhotographicPoses()
    {
        tablePhotographicPoses.LoadLayers();
    }

    private void LoadIllustratedPoses()
    {
        tableIllustratedPoses.LoadLayers();
    }

    private void LoadIllustratedExpressions()
    {
        tableIllustratedExpressions.LoadLayers();
    }

    /// <summary>
    /// Each Show method reloads its table, hides the other panels and then shows its own. Only this
    /// page resizes its panel to match panelTables.
    /// </summary>
    private void ShowCharacters()
    {
        LoadCharacters();

        panelIllustratedExpressions.Hide();
        panelIllustratedPoses.Hide();
        panelPhotographicPoses.Hide();

        characterFilters.Show();

        panelCharacters.Size = panelTables.Size;
        panelCharacters.Show();

        // Focus goes to the table only when tabNavigation is not focused, so keyboard use of the
        // tabs is not interrupted.
        if (!tabNavigation.Focused)
            tableCharacters.Select();
    }

    private void ShowPhotographicPoses()
    {
        LoadPhotographicPoses();

        panelCharacters.Hide();
        characterFilters.Hide();

        panelIllustratedExpressions.Hide();
        panelIllustratedPoses.Hide();

        panelPhotographicPoses.Show();

        if (!tabNavigation.Focused)
            tablePhotographicPoses.Select();
    }

    private void ShowIllustratedPoses()
    {
        LoadIllustratedPoses();

        panelCharacters.Hide();
        characterFilters.Hide();

        panelIllustratedExpressions.Hide();
        panelPhotographicPoses.Hide();

        panelIllustratedPoses.Show();

        if (!tabNavigation.Focused)
            tableIllustratedPoses.Select();
    }

    private void ShowIllustratedExpressions()
    {
        LoadIllustratedExpressions();

        panelCharacters.Hide();
        characterFilters.Hide();

        panelIllustratedPoses.Hide();
        panelPhotographicPoses.Hide();

        panelIllustratedExpressions.Show();

        if (!tabNavigation.Focused)
            tableIllustratedExpressions.Select();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
            components.Dispose();

        base.Dispose(disposing);
    }

    /// <summary>
    /// The two illustrated tables get a lambda that reads the model's collection when called. The
    /// characters and photographic tables get the collection value once. The filter panels are 200
    /// wide if ShowFilters is set at construction, and 0 wide otherwise.
    /// </summary>
    private void InitializeComponent()
    {
        panelPreview = new System.Windows.Forms.Panel();
        characterPreview = new CharacterPreview(characterBrowserModel.Preview, characterBrowserModel.Selection, characterBrowserModel.ColorTable, characterBrowserModel.TabFocusManager) 
            {LeftBorderColor = characterBrowserModel.ColorTable.PanelBorderColor};
        characterFilters = new Filters(characterBrowserModel.FilterItems, characterBrowserModel.TabFocusManager) {RightBorderColor = characterBrowserModel.ColorTable.PanelBorderColor};
        panelTables = new System.Windows.Forms.Panel();
        panelIllustratedPoses = new Panel();
        tableIllustratedPoses = new IllustratedCharacterPosesTable(() => characterBrowserModel.IllustratedPoses, characterBrowserModel.Marquee, characterBrowserModel.WindowSettings.ZoomLevel, 
            characterBrowserModel.ColorTable, characterBrowserModel.ViewOptions, characterBrowserModel.Selection, characterBrowserModel.TabFocusManager, characterBrowserModel.CropType == CropType.Headshot ? PosesHeadshotAspectRatio : PosesFullAspectRatio);
        panelIllustratedExpressions = new Panel();
        tableIllustratedExpressions = new IllustratedCharacterExpressionsTable(() => characterBrowserModel.IllustratedExpressions, characterBrowserModel.Marquee, characterBrowserModel.WindowSettings.ZoomLevel, 
            characterBrowserModel.ColorTable, characterBrowserModel.ViewOptions, characterBrowserModel.Selection, characterBrowserModel.TabFocusManager);
        panelCharacters = new Panel();
        tableCharacters = new ItemsTable<ICharacterMeta>(characterBrowserModel.Items, characterBrowserModel.Marquee, characterBrowserModel.WindowSettings.ZoomLevel, 
            characterBrowserModel.ColorTable, characterBrowserModel.ViewOptions, characterBrowserModel.Selection, characterBrowserModel.TabFocusManager, characterBrowserModel.TrialInfo, 
            characterBrowserModel.CropType == CropType.Headshot ? CharactersHeadshotAspectRatio : CharactersFullAspectRatio, CharacterMetaHorizontalPaddingPixels, CharacterMetaVerticalPaddingPixels);
        panelTop = new BorderedPanel {BottomBorderColor = characterBrowserModel.ColorTable.PanelBorderColor};
        panelNavigation = new Panel();
        panelSorting = new Panel();
        tabNavigation = new TabControl(characterBrowserModel.Navigation, characterBrowserModel.TabFocusManager);
        labelSorting = new SortingLabel(characterBrowserModel.SortingSelection);
        comboBoxSorting = new SortingComboBox(characterBrowserModel.SortingSelection, characterBrowserModel.ColorTable, characterBrowserModel.TabFocusManager);
        panelPhotographicPoses = new Panel();
        tablePhotographicPoses = new PhotographicCharacterPosesTable(characterBrowserModel.PhotographicPoses, characterBrowserModel.Marquee, characterBrowserModel.WindowSettings.ZoomLevel, 
            characterBrowserModel.ColorTable, characterBrowserModel.ViewOptions, characterBrowserModel.Selection, characterBrowserModel.TabFocusManager, characterBrowserModel.CropType == CropType.Headshot ? PosesHeadshotAspectRatio : PosesFullAspectRatio);
        photographicPoseFilters = new Filters(characterBrowserModel.PoseFilterItems, characterBrowserModel.TabFocusManager) {RightBorderColor = characterBrowserModel.ColorTable.PanelBorderColor};
        panelBottom = new BorderedPanel {TopBorderColor = characterBrowserModel.ColorTable.PanelBorderColor};
        sliderZoom = new ZoomSlider(characterBrowserModel.WindowSettings.ZoomLevel, characterBrowserModel.TabFocusManager);
        panelPreview.SuspendLayout();
        panelTables.SuspendLayout();
        panelIllustratedPoses.SuspendLayout();
        panelIllustratedExpressions.SuspendLayout();
        panelCharacters.SuspendLayout();
        panelPhotographicPoses.SuspendLayout();
        tabNavigation.SuspendLayout();
        panelBottom.SuspendLayout();
        SuspendLayout();
        // 
        // panelPreview
        // 
        panelPreview.Controls.Add(characterPreview);
        panelPreview.Location = new System.Drawing.Point(704, 61);
        panelPreview.MinimumSize = new System.Drawing.Size(320, 0);
        panelPreview.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
        panelPreview.Name = "panelPreview";
        panelPreview.Size = new System.Drawing.Size(320, 675);
        panelPreview.TabIndex = 2;
        // 
        // characterPreview
        // 
        characterPreview.BackColor = characterBrowserModel.ColorTable.SidePanelBackColor;
        characterPreview.Dock = DockStyle.Fill;
        characterPreview.Location = new System.Drawing.Point(16, 22);
        characterPreview.Name = "characterPreview";
        characterPreview.Size = new System.Drawing.Size(228, 439);
        characterPreview.TabIndex = 0;
        // 
        // panelTables
        // 
        panelTables.Controls.Add(panelCharacters);
        panelTables.Controls.Add(panelIllustratedPoses);
        panelTables.Controls.Add(panelIllustratedExpressions);
        panelTables.Controls.Add(panelPhotographicPoses);
        panelTables.Anchor = (AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right | AnchorStyles.Bottom);
        panelTables.Location = new System.Drawing.Point(0, 61);
        panelTables.Size = new System.Drawing.Size(705, 675);
        panelTables.Name = "panelTables";
        panelTables.TabIndex = 1;
        // 
        // panelIllustratedPoses
        // 
        panelIllustratedPoses.Controls.Add(tableIllustratedPoses);
        panelIllustratedPoses.Dock = DockStyle.Fill;
        panelIllustratedPoses.Location = new System.Drawing.Point(0, 68);
        panelIllustratedPoses.Name = "panelIllustratedPoses";
        panelIllustratedPoses.TabIndex = 1;
        // 
        // tableIllustratedPoses
        // 
        tableIllustratedPoses.Dock = DockStyle.Fill;
        tableIllustratedPoses.ForeColor = characterBrowserModel.ColorTable.TableForeColor;
        tableIllustratedPoses.GridSpacing = 8;
        tableIllustratedPoses.Location = new System.Drawing.Point(2, 2);
        tableIllustratedPoses.Name = "tableIllustratedPoses";
        tableIllustratedPoses.PaintState = Zaldaren.Drawing.Imaging.PaintState.Desktop;
        tableIllustratedPoses.StageHeight = 570;
        tableIllustratedPoses.StagePadding = 0;
        tableIllustratedPoses.StageWidth = 582;
        tableIllustratedPoses.TabIndex = 6;
        tableIllustratedPoses.ZoomPercent = 100F;
        tableIllustratedPoses.TabIndex = 0;
        // 
        // panelIllustratedExpressions
        // 
        panelIllustratedExpressions.Controls.Add(tableIllustratedExpressions);
        panelIllustratedExpressions.Dock = DockStyle.Fill;
        panelIllustratedExpressions.Location = new System.Drawing.Point(0, 68);
        panelIllustratedExpressions.Name = "panelIllustratedExpressions";
        panelIllustratedExpressions.TabIndex = 2;
        // 
        // tableIllustratedExpressions
        // 
        tableIllustratedExpressions.Dock = DockStyle.Fill;
        tableIllustratedExpressions.ForeColor = characterBrowserModel.ColorTable.TableForeColor;
        tableIllustratedExpressions.GridSpacing = 8;
        tableIllustratedExpressions.Location = new System.Drawing.Point(0, 0);
        tableIllustratedExpressions.Name = "tableIllustratedExpressions";
        tableIllustratedExpressions.PaintState = Zaldaren.Drawing.Imaging.PaintState.Desktop;
        tableIllustratedExpressions.StageHeight = 574;
        tableIllustratedExpressions.StagePadding = 0;
        tableIllustratedExpressions.StageWidth = 586;
        tableIllustratedExpressions.TabIndex = 0;
        tableIllustratedExpressions.ZoomPercent = 100F;
        // 
        // tableCharacters
        // 
        tableCharacters.AutoScroll = true;
        tableCharacters.Dock = DockStyle.Fill;
        tableCharacters.ForeColor = characterBrowserModel.ColorTable.TableForeColor;
        tableCharacters.GridSpacing = 8;
        tableCharacters.Location = new System.Drawing.Point(250, 0);
        tableCharacters.Name = "tableCharacters";
        tableCharacters.PaintState = Zaldaren.Drawing.Imaging.PaintState.Desktop;
        tableCharacters.StageHeight = 574;
        tableCharacters.StagePadding = 0;
        tableCharacters.StageWidth = 586;
        tableCharacters.TabIndex = 2;
        tableCharacters.ZoomPercent = 100F;
        // 
        // characterFilters
        // 
        characterFilters.BackColor = characterBrowserModel.ColorTable.SidePanelBackColor;
        characterFilters.Dock = DockStyle.Left;
        characterFilters.Name = "characterFilters";
        characterFilters.Location = new System.Drawing.Point(0, 0);
        characterFilters.Size = characterBrowserModel.ViewOptions.ShowFilters ? new System.Drawing.Size(200, 600) : new System.Drawing.Size(0, 0);
        characterFilters.TabIndex = 1;
        // 
        // panelCharacters
        // 
        panelCharacters.Controls.Add(tableCharacters);
        panelCharacters.Controls.Add(characterFilters);
        panelCharacters.Dock = DockStyle.Fill;
        panelCharacters.Location = new System.Drawing.Point(0, 68);
        panelCharacters.Size = new System.Drawing.Size(800, 600);
        panelCharacters.Name = "panelCharacters";
        panelCharacters.TabIndex = 0;
        // 
        // panelNavigation
        // 
        panelNavigation.Name = "panelNavigation";
        panelNavigation.Controls.Add(tabNavigation);
        panelNavigation.Dock = DockStyle.Fill;
        panelNavigation.Padding = new Padding(6, 0, 0, 4);
        panelNavigation.TabIndex = 0;
        // 
        // panelSorting
        // 
        panelSorting.AutoSize = true;
        panelSorting.Name = "panelSorting";
        panelSorting.Controls.Add(labelSorting);
        panelSorting.Controls.Add(comboBoxSorting);
        panelSorting.Dock = DockStyle.Right;
        panelSorting.Padding = new Padding(5, 12, 17, 16);
        panelSorting.Size = new System.Drawing.Size(0, 61);
        panelSorting.TabIndex = 1;
        // 
        // panelTop
        // 
        panelTop.Name = "panelTop";
        panelTop.Controls.Add(panelNavigation);
        panelTop.Controls.Add(panelSorting);
        panelTop.Anchor = (AnchorStyles) (AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top);
        panelTop.Location = new System.Drawing.Point(0, 0);
        panelTop.Size = new System.Drawing.Size(1024, 62);
        panelTop.TabIndex = 0;
        // 
        // tabNavigation
        // 
        tabNavigation.BackgroundImageLayout = ImageLayout.Center;
        tabNavigation.Dock = DockStyle.Fill;
        tabNavigation.Location = new System.Drawing.Point(0, 0);
        tabNavigation.Name = "tabNavigation";
        tabNavigation.TabIndex = 0;
        // 
        // labelSorting
        // 
        labelSorting.AutoSize = true;
        labelSorting.Dock = DockStyle.Right;
        labelSorting.LabelType = MetroLabelType.Normal;
        labelSorting.Location = new System.Drawing.Point(0, 0);
        labelSorting.MaximumSize = new System.Drawing.Size(0, 30);
        labelSorting.MinimumSize = new System.Drawing.Size(0, 30);
        labelSorting.Size = new System.Drawing.Size(0, 30);
        labelSorting.TabIndex = 0;
        labelSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // comboBoxSorting
        // 
        comboBoxSorting.Dock = DockStyle.Right;
        comboBoxSorting.Location = new System.Drawing.Point(0, 0);
        comboBoxSorting.Size = new System.Drawing.Size(150, 30);
        comboBoxSorting.DropDownStyle = ComboBoxStyle.DropDownList;
        comboBoxSorting.TabIndex = 1;
        // 
        // photographicPoseFilters
        // 
        photographicPoseFilters.BackColor = characterBrowserModel.ColorTable.SidePanelBackColor;
        photographicPoseFilters.Dock = DockStyle.Left;
        photographicPoseFilters.Name = "photographicPoseFilters";
        photographicPoseFilters.Location = new System.Drawing.Point(0, 0);
        photographicPoseFilters.Size = characterBrowserModel.ViewOptions.ShowFilters? new System.Drawing.Size(200, 600) : new System.Drawing.Size(0, 0);
        photographicPoseFilters.TabIndex = 0;
        // 
        // tablePhotographicPoses
        // 
        tablePhotographicPoses.AutoScroll = true;
        tablePhotographicPoses.Dock = DockStyle.Fill;
        tablePhotographicPoses.Location = new System.Drawing.Point(250, 0);
        tablePhotographicPoses.ForeColor = characterBrowserModel.ColorTable.TableForeColor;
        tablePhotographicPoses.GridSpacing = 8;
        tablePhotographicPoses.Name = "tablePhotographicPoses";
        tablePhotographicPoses.PaintState = Zaldaren.Drawing.Imaging.PaintState.Desktop;
        tablePhotographicPoses.StageHeight = 241;
        tablePhotographicPoses.StagePadding = 0;
        tablePhotographicPoses.StageWidth = 304;
        tablePhotographicPoses.ZoomPercent = 100F;
        tablePhotographicPoses.TabIndex = 1;
        // 
        // panelPhotographicPoses
        // 
        panelPhotographicPoses.Controls.Add(tablePhotographicPoses);
        panelPhotographicPoses.Controls.Add(photographicPoseFilters);
        panelPhotographicPoses.Dock = DockStyle.Fill;
        panelPhotographicPoses.Location = new System.Drawing.Point(0, 68);
        panelPhotographicPoses.Size = new System.Drawing.Size(800, 600);
        panelPhotographicPoses.Name = "panelPhotographicPoses";
        panelPhotographicPoses.TabIndex = 3;
        // 
        // panelBottom
        // 
        panelBottom.Controls.Add(sliderZoom);
        panelBottom.Anchor = (AnchorStyles)AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
        panelBottom.Location = new System.Drawing.Point(0, 735);
        panelBottom.Name = "panelBottom";
        panelBottom.Size = new System.Drawing.Size(1064, 33);
        panelBottom.TabIndex = 3;
        // 
        // sliderZoom
        // 
        sliderZoom.Location = new System.Drawing.Point(0, 9);
        sliderZoom.Name = "sliderZoom";
        sliderZoom.Size = new System.Drawing.Size(145, 19);
        sliderZoom.TabIndex = 0;
        // 
        // CharacterPane
        // 
        AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        AutoScaleMode = AutoScaleMode.None;
        BackColor = Color.FromArgb(50, 50, 50);
        Controls.Add(panelTop);
        Controls.Add(panelBottom);
        Controls.Add(panelTables);
        Controls.Add(panelPreview);
        Name = "CharacterPane";
        Size = new System.Drawing.Size(1024, 768);
        panelPreview.ResumeLayout(false);
        panelPreview.PerformLayout();
        panelTables.ResumeLayout(false);
        panelIllustratedPoses.ResumeLayout(false);
        panelIllustratedExpressions.ResumeLayout(false);
        panelCharacters.ResumeLayout(false);
        panelPhotographicPoses.ResumeLayout(false);
        tabNavigation.ResumeLayout(false);
        panelBottom.ResumeLayout(false);
        panelBottom.PerformLayout();
        ResumeLayout(false);
    }

    /// <summary>
    /// This field is never assigned in the code shown, so the null check in Dispose skips it.
    /// </summary>
    private System.ComponentModel.IContainer? components;
    private System.Windows.Forms.Panel panelTables;
    private Panel panelCharacters;
    private ItemsTable<ICharacterMeta> tableCharacters;
    private Panel panelIllustratedExpressions;
    private IllustratedCharacterExpressionsTable tableIllustratedExpressions;
    private Panel panelIllustratedPoses;
    private IllustratedCharacterPosesTable tableIllustratedPoses;
    private Panel panelPhotographicPoses;
    private PhotographicCharacterPosesTable tablePhotographicPoses;
    private Filters photographicPoseFilters;
    private System.Windows.Forms.Panel panelPreview;
    private CharacterPreview characterPreview;
    private Filters characterFilters;
    private System.Windows.Forms.Panel panelTop;
    private TabControl tabNavigation;
    private System.Windows.Forms.Panel panelNavigation;
    private SortingLabel labelSorting;
    private SortingComboBox comboBoxSorting;
    private System.Windows.Forms.Panel panelSorting;
    private System.Windows.Forms.Panel panelBottom;
    private ZoomSlider sliderZoom;
}
