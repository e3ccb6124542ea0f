using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.ContentLibrary.View.Internal;

internal sealed partial class TeamSlidesPane
{
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel panelTables;
    private System.Windows.Forms.PictureBox dragCursorImage;
    private Panel panelSlides;
    private TeamSlidesTable tableTeamSlides;
    private System.Windows.Forms.Panel panelPreview;
    private TeamSlidesItemPreview teamSlidesItemPreview;
    private TeamFolders folders;
    private System.Windows.Forms.Panel panelTop;
    private Zaldaren.Windows.Forms.Metro.MetroLabel labelDisplayMode;
    private DisplayModeComboBox comboBoxDisplayMode;
    private System.Windows.Forms.Panel panelDisplayMode;
    private SortingLabel labelSorting;
    private SortingComboBox comboBoxSorting;
    private System.Windows.Forms.Panel panelSorting;
    private SearchTextBox textBoxSearch;
    private System.Windows.Forms.Panel panelSearch;
    private ContextLabel labelContext;
    private ZoomSlider sliderZoom;
    private Panel panelBottom;
    private TeamSlidesNewFolderButton buttonAddFolder;

    /// <summary>
    /// Lays the pane out as the other browser panes are: the context, search, sorting and display
    /// mode along the top, the folders on the left of the projects or slides table, the preview on
    /// the right, and the new folder button and zoom slider along the bottom. Reads
    /// teamSlidesBrowserModel, so the constructor assigns it first.
    /// </summary>
    private void InitializeComponent()
    {
        var model = this.teamSlidesBrowserModel;
        this.components = new System.ComponentModel.Container();
        this.panelTop = new BorderedPanel() { BottomBorderColor = model.ColorTable.PanelBorderColor };
        this.labelContext = new ContextLabel();
        this.panelSearch = new System.Windows.Forms.Panel();
        this.textBoxSearch = new SearchTextBox(model.SearchTextBox, model.TabFocusManager);
        this.panelSorting = new System.Windows.Forms.Panel();
        this.labelSorting = new SortingLabel(model.SortingSelection);
        this.comboBoxSorting = new SortingComboBox(model.SortingSelection, model.ColorTable, model.TabFocusManager);
        this.panelDisplayMode = new System.Windows.Forms.Panel();
        this.labelDisplayMode = new Zaldaren.Windows.Forms.Metro.MetroLabel();
        this.comboBoxDisplayMode = new DisplayModeComboBox(model.DisplayModeComboBox, model.ColorTable, model.TabFocusManager);
        this.panelTables = new System.Windows.Forms.Panel();
        this.panelSlides = new Panel();
        this.tableTeamSlides = new TeamSlidesTable(model.Items, model.Marquee, model.WindowSettings.ZoomLevel, model.ColorTable, model.ViewOptions, model.ItemSelection, model.DisplayModeComboBox, model.TabFocusManager, model.GetSectionTitle, model.GetNoResultsText);
        this.folders = new TeamFolders(model.TeamFolderRadioButtons, model.ColorTable, model.TabFocusManager, model.FolderSelection);
        this.panelPreview = new System.Windows.Forms.Panel();
        this.teamSlidesItemPreview = new TeamSlidesItemPreview(model.Preview, model.ItemSelection, model.ColorTable);
        this.panelBottom = new Panel();
        this.buttonAddFolder = new TeamSlidesNewFolderButton(model.AddFolderButton);
        this.sliderZoom = new ZoomSlider(model.WindowSettings.ZoomLevel, model.TabFocusManager);
        this.dragCursorImage = new System.Windows.Forms.PictureBox();
        this.panelTop.SuspendLayout();
        this.panelTables.SuspendLayout();
        this.panelSlides.SuspendLayout();
        this.panelPreview.SuspendLayout();
        this.panelBottom.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.dragCursorImage).BeginInit();
        this.SuspendLayout();
        // 
        // labelContext
        // 
        this.labelContext.Dock = System.Windows.Forms.DockStyle.Left;
        this.labelContext.Name = "labelContext";
        this.labelContext.TabIndex = 0;
        // 
        // textBoxSearch
        // 
        this.textBoxSearch.Location = new System.Drawing.Point(5, 12);
        this.textBoxSearch.Size = new System.Drawing.Size(240, 30);
        this.textBoxSearch.TabIndex = 0;
        // 
        // panelSearch
        // 
        this.panelSearch.AutoSize = true;
        this.panelSearch.Controls.Add(this.textBoxSearch);
        this.panelSearch.Dock = System.Windows.Forms.DockStyle.Right;
        this.panelSearch.Name = "panelSearch";
        this.panelSearch.Padding = new System.Windows.Forms.Padding(0, 0, 8, 0);
        this.panelSearch.TabIndex = 3;
        // 
        // labelSorting
        // 
        this.labelSorting.AutoSize = true;
        this.labelSorting.Dock = System.Windows.Forms.DockStyle.Right;
        this.labelSorting.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Normal;
        this.labelSorting.MaximumSize = new System.Drawing.Size(0, 30);
        this.labelSorting.MinimumSize = new System.Drawing.Size(0, 30);
        this.labelSorting.TabIndex = 0;
        this.labelSorting.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // comboBoxSorting
        // 
        this.comboBoxSorting.Dock = System.Windows.Forms.DockStyle.Right;
        this.comboBoxSorting.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxSorting.Size = new System.Drawing.Size(150, 30);
        this.comboBoxSorting.TabIndex = 1;
        // 
        // panelSorting
        // 
        this.panelSorting.AutoSize = true;
        this.panelSorting.Controls.Add(this.labelSorting);
        this.panelSorting.Controls.Add(this.comboBoxSorting);
        this.panelSorting.Dock = System.Windows.Forms.DockStyle.Right;
        this.panelSorting.Name = "panelSorting";
        this.panelSorting.Padding = new System.Windows.Forms.Padding(5, 12, 17, 16);
        this.panelSorting.TabIndex = 2;
        // 
        // labelDisplayMode
        // 
        this.labelDisplayMode.AutoSize = true;
        this.labelDisplayMode.Dock = System.Windows.Forms.DockStyle.Right;
        this.labelDisplayMode.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Normal;
        this.labelDisplayMode.MaximumSize = new System.Drawing.Size(0, 30);
        this.labelDisplayMode.MinimumSize = new System.Drawing.Size(0, 30);
        this.labelDisplayMode.Text = model.DisplayModeComboBox.Label;
        this.labelDisplayMode.TabIndex = 0;
        this.labelDisplayMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
        // 
        // comboBoxDisplayMode
        // 
        this.comboBoxDisplayMode.Dock = System.Windows.Forms.DockStyle.Right;
        this.comboBoxDisplayMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.comboBoxDisplayMode.Size = new System.Drawing.Size(120, 30);
        this.comboBoxDisplayMode.TabIndex = 1;
        // 
        // panelDisplayMode
        // 
        this.panelDisplayMode.AutoSize = true;
        this.panelDisplayMode.Controls.Add(this.labelDisplayMode);
        this.panelDisplayMode.Controls.Add(this.comboBoxDisplayMode);
        this.panelDisplayMode.Dock = System.Windows.Forms.DockStyle.Right;
        this.panelDisplayMode.Name = "panelDisplayMode";
        this.panelDisplayMode.Padding = new System.Windows.Forms.Padding(5, 12, 17, 16);
        this.panelDisplayMode.TabIndex = 1;
        this.panelDisplayMode.Visible = model.DisplayModeComboBox.Visible;
        // 
        // panelTop
        // 
        this.panelTop.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.panelTop.Controls.Add(this.panelSearch);
        this.panelTop.Controls.Add(this.panelSorting);
        this.panelTop.Controls.Add(this.panelDisplayMode);
        this.panelTop.Controls.Add(this.labelContext);
        this.panelTop.Location = new System.Drawing.Point(0, 0);
        this.panelTop.Name = "panelTop";
        this.panelTop.Size = new System.Drawing.Size(1024, 62);
        this.panelTop.TabIndex = 0;
        // 
        // tableTeamSlides
        // 
        this.tableTeamSlides.AutoScroll = true;
        this.tableTeamSlides.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tableTeamSlides.ForeColor = model.ColorTable.TableForeColor;
        this.tableTeamSlides.GridSpacing = 8L;
        this.tableTeamSlides.Name = "tableTeamSlides";
        this.tableTeamSlides.PaintState = (Zaldaren.Drawing.Imaging.PaintState)0x000F0000;
        this.tableTeamSlides.StageHeight = 600;
        this.tableTeamSlides.StagePadding = 0;
        this.tableTeamSlides.StageWidth = 586;
        this.tableTeamSlides.TabIndex = 1;
        this.tableTeamSlides.ZoomPercent = 100F;
        // 
        // folders
        // 
        this.folders.BackColor = model.ColorTable.SidePanelBackColor;
        this.folders.Dock = System.Windows.Forms.DockStyle.Left;
        this.folders.Name = "folders";
        this.folders.Size = new System.Drawing.Size(200, 627);
        this.folders.TabIndex = 0;
        // 
        // panelSlides
        // 
        this.panelSlides.Controls.Add(this.tableTeamSlides);
        this.panelSlides.Controls.Add(this.folders);
        this.panelSlides.Dock = System.Windows.Forms.DockStyle.Fill;
        this.panelSlides.Name = "panelSlides";
        this.panelSlides.TabIndex = 0;
        // 
        // panelTables
        // 
        this.panelTables.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.panelTables.Controls.Add(this.panelSlides);
        this.panelTables.Location = new System.Drawing.Point(0, 61);
        this.panelTables.Name = "panelTables";
        this.panelTables.Size = new System.Drawing.Size(705, 674);
        this.panelTables.TabIndex = 1;
        // 
        // teamSlidesItemPreview
        // 
        this.teamSlidesItemPreview.BackColor = model.ColorTable.SidePanelBackColor;
        this.teamSlidesItemPreview.Dock = System.Windows.Forms.DockStyle.Fill;
        this.teamSlidesItemPreview.Name = "teamSlidesItemPreview";
        this.teamSlidesItemPreview.TabIndex = 0;
        // 
        // panelPreview
        // 
        this.panelPreview.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
        this.panelPreview.Controls.Add(this.teamSlidesItemPreview);
        this.panelPreview.Location = new System.Drawing.Point(704, 61);
        this.panelPreview.MinimumSize = new System.Drawing.Size(320, 0);
        this.panelPreview.Name = "panelPreview";
        this.panelPreview.Size = new System.Drawing.Size(320, 674);
        this.panelPreview.TabIndex = 2;
        // 
        // buttonAddFolder
        // 
        this.buttonAddFolder.Location = new System.Drawing.Point(12, 4);
        this.buttonAddFolder.Name = "buttonAddFolder";
        this.buttonAddFolder.Size = new System.Drawing.Size(176, 26);
        this.buttonAddFolder.TabIndex = 0;
        // 
        // sliderZoom
        // 
        this.sliderZoom.Location = new System.Drawing.Point(212, 9);
        this.sliderZoom.Name = "sliderZoom";
        this.sliderZoom.Size = new System.Drawing.Size(145, 19);
        this.sliderZoom.TabIndex = 1;
        // 
        // panelBottom
        // 
        this.panelBottom.Anchor = System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right | System.Windows.Forms.AnchorStyles.Bottom;
        this.panelBottom.Controls.Add(this.buttonAddFolder);
        this.panelBottom.Controls.Add(this.sliderZoom);
        this.panelBottom.Location = new System.Drawing.Point(0, 735);
        this.panelBottom.Name = "panelBottom";
        this.panelBottom.Size = new System.Drawing.Size(1024, 33);
        this.panelBottom.TabIndex = 3;
        // 
        // dragCursorImage
        // 
        this.dragCursorImage.BackColor = System.Drawing.Color.Transparent;
        this.dragCursorImage.Name = "dragCursorImage";
        this.dragCursorImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
        this.dragCursorImage.TabStop = false;
        this.dragCursorImage.Visible = false;
        // 
        // TeamSlidesPane
        // 
        this.AllowDrop = true;
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
        this.BackColor = model.ColorTable.WindowColor;
        this.Controls.Add(this.dragCursorImage);
        this.Controls.Add(this.panelTop);
        this.Controls.Add(this.panelTables);
        this.Controls.Add(this.panelPreview);
        this.Controls.Add(this.panelBottom);
        this.Name = "TeamSlidesPane";
        this.Size = new System.Drawing.Size(1024, 768);
        this.panelTop.ResumeLayout(false);
        this.panelTop.PerformLayout();
        this.panelTables.ResumeLayout(false);
        this.panelSlides.ResumeLayout(false);
        this.panelPreview.ResumeLayout(false);
        this.panelBottom.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.dragCursorImage).EndInit();
        this.ResumeLayout(false);
    }
}
