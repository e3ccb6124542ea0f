/*
 * Edits a player's list of resource links and the description shown above them. It keeps three
 * things in step: the PlayerResources.Items model, the ListView rows with their ImageList icons
 * keyed by each item's Guid string, and the preview player. Add, edit, revert, remove and move
 * actions change the model and the rows together, set the change flag, and end in
 * UpdateControlsAsync. That method refreshes button states and layout and, unless told not to,
 * pushes the whole list and the description to the preview. SaveData writes back only after
 * LoadData has completed.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Configuration;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Xml;
using Zaldaren.Analytics;

using Zaldaren.Design.Publish;

namespace Zaldaren.Design.UI.PlayerProperties
{
    /// <summary>
    /// Kept out of the designer toolbox; it derives from BasePlayerPropertiesTab, which supplies
    /// PlayerData, PreviewTab and the change and loading flags used below.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class PlayerResourcesTab : BasePlayerPropertiesTab
    {
        /// <summary>
        /// Owns the ImageList created in InitializeComponent and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private Zaldaren.Windows.Forms.PanelEx _panelResources;
        private Zaldaren.Windows.Forms.Metro.MetroLabel _labelResources;
        private Zaldaren.Windows.Forms.Metro.MetroTextBox _textBoxDescription;
        private Zaldaren.Windows.Forms.Metro.MetroLabel _labelDescription;
        /// <summary>
        /// Each row shows the item title with its URL as a subitem, keeps the PlayerResourceItem in
        /// Tag, and uses the item's Guid string as ImageKey.
        /// </summary>
        private ResourcesListView _listView;
        private System.Windows.Forms.ColumnHeader _columnTitle;
        private System.Windows.Forms.ColumnHeader _columnResource;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton _buttonRemove;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton _buttonAdd;
        /// <summary>
        /// Icons are keyed by item Guid string: cleared and refilled in LoadData, appended on add,
        /// and replaced in place on edit or revert so existing row keys stay valid.
        /// </summary>
        private System.Windows.Forms.ImageList _imageList;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton _buttonDown;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton _buttonUp;
        /// <summary>
        /// Docked to fill the same bordered panel as the list; UpdateControlsAsync shows it only
        /// while the list is empty, and clicking it runs the add flow.
        /// </summary>
        private Zaldaren.Windows.Forms.Metro.MetroLabel labelAddItems;
        /// <summary>
        /// Paints a one-pixel frame around the borderless list, coloured by BorderColor.
        /// </summary>
        private Zaldaren.Windows.Forms.PanelEx panelListBorder;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton _buttonEdit;
        private Zaldaren.Windows.Forms.Metro.MetroToolButton _buttonRevert;

        public PlayerResourcesTab(IPlayersFactory factory):base(factory)
        {
            InitializeComponent();

            // The Up and Down click handlers are attached here, while the other buttons are wired
            // inside InitializeComponent.
            _buttonAdd.Image = StockResources.GetImage(StockImages.Add16);
            _buttonEdit.Image = StockResources.GetImage(StockImages.Edit16);
            _buttonRemove.Image = StockResources.GetImage(StockImages.Delete16);
            _buttonRevert.Image = StockResources.GetImage(StockImages.@return16);
            _buttonUp.Image = StockResources.GetImage(StockImages.arrow_up_16);
            _buttonUp.Click += _buttonUp_Click;
            _buttonDown.Image = StockResources.GetImage(StockImages.arrow_down_16);
            _buttonDown.Click += _buttonDown_Click;

            // Single selection lets the move, edit and revert handlers work on one row at a time.
            _listView.MultiSelect = false;
            // The focus and mouse handlers below only invalidate the border panel, so its colour
            // follows focus and hover.
            _listView.KeyDown += ListViewOnKeyDown;
            _listView.GotFocus += _listView_GotFocus;
            _listView.LostFocus += _listView_LostFocus;
            _listView.MouseEnter += _listView_MouseEnter;
            _listView.MouseLeave += _listView_MouseLeave;
            panelListBorder.Paint += panelListBorder_Paint;

            _buttonEdit.Tooltip = Properties.Resources.EditDotDotDot;
            _buttonRemove.Tooltip = Properties.Resources.Delete;
            _buttonAdd.Tooltip = Properties.Resources.AddDotDotDot;
            labelAddItems.Dock = DockStyle.Fill;
            _listView.Dock = DockStyle.Fill;
            UpdateBorderColor();
        }

        /// <summary>
        /// Key values 46 and 8 are Delete and Backspace; either one removes the selection through
        /// the same path as the Remove button.
        /// </summary>
        private void ListViewOnKeyDown(object sender, KeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyValue == 46 || keyEventArgs.KeyValue == 8)
            {
                ButtonRemoveClick(this, EventArgs.Empty);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                components?.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Moves the selected row one place down in both the list view and the model, because
        /// GetResources sends items to the preview in model order. Painting is suspended so the
        /// remove-and-insert does not flicker. A row at index 1 of 4 is removed and reinserted at
        /// index 2.
        /// </summary>
        private async void _buttonDown_Click(object sender, EventArgs e)
        {
            this.SuspendPainting();
            try
            {
                var prevActive = ActiveControl;
                // Focus is cleared while rows move and restored afterwards.
                ActiveControl = null;
                var item = _listView.SelectedItems[0];
                if (item != null)
                {
                    var index = item.Index;
                    _listView.Items.Remove(item);
                    _listView.Items.Insert(index + 1, item);
                    item.Selected = true;
                    change = true;

                    var itemi = item.Tag as PlayerResourceItem;
                    if (itemi != null)
                    {
                        // The model position is looked up on its own rather than reusing the row
                        // index. Math.Min keeps the insert within range after the removal: with 4
                        // items and the item at index 3, Count drops to 3 and min(4, 3) puts it at
                        // the end.
                        index = PlayerResources.Items.IndexOf(itemi);
                        PlayerResources.Items.Remove(itemi);
                        PlayerResources.Items.Insert(Math.Min(index + 1, PlayerResources.Items.Count), itemi);
                    }

                    item.Focused = true;
                    item.Selected = true;
                    await UpdateControlsAsync().ConfigureAwait(true);
                }

                // UpdateControlsAsync may have disabled the button that had focus, for example
                // Down once the row reaches the bottom, so focus falls back to the list.
                if (!prevActive.Enabled)
                    prevActive = _listView;
                ActiveControl = prevActive;
            }
            finally
            {
                this.ResumePainting();
                // Invalidating the parent and its children repaints the whole tab once painting
                // resumes.
                Parent.Invalidate(true);
            }
        }

        /// <summary>
        /// Mirror of the Down handler; Math.Max keeps the model insert at 0 or above, so an item
        /// already first stays first.
        /// </summary>
        private async void _buttonUp_Click(object sender, EventArgs e)
        {
            this.SuspendPainting();
            try
            {
                var prevActive = ActiveControl;
                ActiveControl = null;
                var item = _listView.SelectedItems[0];

                if (item != null)
                {
                    var index = item.Index;
                    _listView.Items.Remove(item);
                    _listView.Items.Insert(index - 1, item);
                    item.Selected = true;
                    change = true;

                    var itemi = item.Tag as PlayerResourceItem;
                    if (itemi != null)
                    {
                        index = PlayerResources.Items.IndexOf(itemi);
                        PlayerResources.Items.Remove(itemi);
                        PlayerResources.Items.Insert(Math.Max(index - 1, 0), itemi);
                    }

                    item.Focused = true;
                    item.Selected = true;
                    await UpdateControlsAsync().ConfigureAwait(true);
                }

                if (!prevActive.Enabled)
                    prevActive = _listView;
                ActiveControl = prevActive;
            }
            finally
            {
                this.ResumePainting();
                Parent.Invalidate(true);
            }
        }

        /// <summary>
        /// Builds the controls and applies localized layout from the resource manager. It wires
        /// label clicks and list double-clicks to the add and edit flows, and also hooks up label
        /// editing, selection changes and description TextChanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlayerResourcesTab));
            this._panelResources = new Zaldaren.Windows.Forms.PanelEx();
            this.panelListBorder = new Zaldaren.Windows.Forms.PanelEx();
            this.labelAddItems = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this._listView = new Zaldaren.Design.UI.PlayerProperties.ResourcesListView();
            this._columnTitle = (System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader());
            this._columnResource = (System.Windows.Forms.ColumnHeader)(new System.Windows.Forms.ColumnHeader());
            this._imageList = (System.Windows.Forms.ImageList)(new System.Windows.Forms.ImageList(this.components));
            this._buttonDown = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this._buttonUp = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this._buttonEdit = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this._buttonRevert = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this._buttonRemove = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this._buttonAdd = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this._textBoxDescription = new Zaldaren.Windows.Forms.Metro.MetroTextBox();
            this._labelDescription = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this._labelResources = new Zaldaren.Windows.Forms.Metro.MetroLabel();
            this._panelResources.SuspendLayout();
            this.panelListBorder.SuspendLayout();
            this.SuspendLayout();
            // 
            // _panelResources
            // 
            this._panelResources.Controls.Add(this.panelListBorder);
            this._panelResources.Controls.Add(this._buttonDown);
            this._panelResources.Controls.Add(this._buttonUp);
            this._panelResources.Controls.Add(this._buttonEdit);
            this._panelResources.Controls.Add(this._buttonRevert);
            this._panelResources.Controls.Add(this._buttonRemove);
            this._panelResources.Controls.Add(this._buttonAdd);
            this._panelResources.Controls.Add(this._textBoxDescription);
            this._panelResources.Controls.Add(this._labelDescription);
            this._panelResources.Controls.Add(this._labelResources);
            resources.ApplyResources(this._panelResources, "_panelResources");
            this._panelResources.Name = "_panelResources";
            // 
            // panelListBorder
            // 
            resources.ApplyResources(this.panelListBorder, "panelListBorder");
            this.panelListBorder.Controls.Add(this.labelAddItems);
            this.panelListBorder.Controls.Add(this._listView);
            this.panelListBorder.Name = "panelListBorder";
            // 
            // labelAddItems
            // 
            this.labelAddItems.Cursor = Cursors.Hand;
            resources.ApplyResources(this.labelAddItems, "labelAddItems");
            this.labelAddItems.Name = "labelAddItems";
            this.labelAddItems.Click += new System.EventHandler(this.labelAddTerms_Click);
            // 
            // _listView
            // 
            this._listView.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this._listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this._columnTitle,
            this._columnResource});
            this._listView.FullRowSelect = true;
            this._listView.Groups.AddRange(new System.Windows.Forms.ListViewGroup[] {
            ((System.Windows.Forms.ListViewGroup)(resources.GetObject("_listView.Groups")))});
            this._listView.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.Nonclickable;
            this._listView.HideSelection = false;
            this._listView.LabelEdit = true;
            resources.ApplyResources(this._listView, "_listView");
            this._listView.MultiSelect = false;
            this._listView.Name = "_listView";
            this._listView.OwnerDraw = true;
            this._listView.ShowGroups = false;
            this._listView.ShowItemToolTips = true;
            this._listView.SmallImageList = this._imageList;
            this._listView.UseCompatibleStateImageBehavior = false;
            this._listView.View = System.Windows.Forms.View.Details;
            this._listView.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ListViewAfterLabelEdit);
            this._listView.SelectedIndexChanged += new System.EventHandler(this.ListViewSelectedIndexChanged);
            this._listView.DoubleClick += new System.EventHandler(this.ButtonEditClick);
            // 
            // _columnTitle
            // 
            resources.ApplyResources(this._columnTitle, "_columnTitle");
            // 
            // _columnResource
            // 
            resources.ApplyResources(this._columnResource, "_columnResource");
            // 
            // _imageList
            // 
            this._imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this._imageList, "_imageList");
            this._imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // _buttonDown
            // 
            resources.ApplyResources(this._buttonDown, "_buttonDown");
            this._buttonDown.Name = "_buttonDown";
            // 
            // _buttonUp
            // 
            resources.ApplyResources(this._buttonUp, "_buttonUp");
            this._buttonUp.Name = "_buttonUp";
            // 
            // _buttonEdit
            // 
            resources.ApplyResources(this._buttonEdit, "_buttonEdit");
            this._buttonEdit.Name = "_buttonEdit";
            this._buttonEdit.Click += new System.EventHandler(this.ButtonEditClick);
            // 
            // _buttonRemove
            // 
            resources.ApplyResources(this._buttonRemove, "_buttonRemove");
            this._buttonRemove.Name = "_buttonRemove";
            this._buttonRemove.Click += new System.EventHandler(this.ButtonRemoveClick);
            // 
            // _buttonRevert
            // 
            resources.ApplyResources(this._buttonRevert, "_buttonRevert");
            this._buttonRevert.Name = "_buttonRevert";
            this._buttonRevert.Click += new System.EventHandler(this.ButtonRevertClick);
            // 
            // _buttonAdd
            // 
            resources.ApplyResources(this._buttonAdd, "_buttonAdd");
            this._buttonAdd.Name = "_buttonAdd";
            this._buttonAdd.Click += new System.EventHandler(this.ButtonAddClick);
            // 
            // _textBoxDescription
            // 
            resources.ApplyResources(this._textBoxDescription, "_textBoxDescription");
            this._textBoxDescription.Name = "_textBoxDescription";
            this._textBoxDescription.TextChanged += new System.EventHandler(this.TextBoxDescriptionTextChanged);
            // 
            // _labelDescription
            // 
            resources.ApplyResources(this._labelDescription, "_labelDescription");
            this._labelDescription.Name = "_labelDescription";
            // 
            // _labelResources
            // 
            resources.ApplyResources(this._labelResources, "_labelResources");
            this._labelResources.LabelType = Zaldaren.Windows.Forms.Metro.MetroLabelType.Header;
            this._labelResources.Name = "_labelResources";
            // 
            // PlayerResourcesTab
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this._panelResources);
            this.Name = "PlayerResourcesTab";
            this._panelResources.ResumeLayout(false);
            this._panelResources.PerformLayout();
            this.panelListBorder.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        /// <summary>
        /// Read on every access, so it always reflects the PlayerData currently assigned to the
        /// tab.
        /// </summary>
        private PlayerResources PlayerResources
        {
            get { return PlayerData.Resources; }
        }

        /// <summary>
        /// Clears only the rows, leaving the model untouched. The try/finally makes sure EndUpdate
        /// runs so the list redraws even if clearing throws.
        /// </summary>
        public override void BeforePlayerChange()
        {
            _listView.BeginUpdate();
            try
            {
                _listView.Items.Clear();
            }
            finally
            {
                _listView.EndUpdate();
            }
        }

        /// <summary>
        /// Set at the end of LoadData; until then SaveData writes nothing back.
        /// </summary>
        protected override bool DataLoaded { get; set; }

        /// <summary>
        /// Rebuilds the description and rows from the model. The loading flag stays set while the
        /// description text is assigned, so TextChanged returns early instead of pushing to the
        /// preview and marking a change. Images are cleared with the rows so keys from an earlier
        /// load do not build up. After loading is reset, UpdateControlsAsync sends the full list to
        /// the preview.
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData();
            loading = true;
            try
            {
                _textBoxDescription.Text = PlayerResources.Description;
                _listView.BeginUpdate();
                try
                {
                    _listView.Items.Clear();
                    _imageList.Images.Clear();
                    foreach (var item in PlayerResources.Items)
                    {
                        var key = item.Guid.ToString();
                        // Items without their own icon share the cached web-page icon.
                        _imageList.Images.Add(key, item.Icon != null ? item.Icon : UrlIcon);
                        var lvi = new ListViewItem(item.Title);
                        lvi.SubItems.Add(item.Url);
                        lvi.Tag = item;
                        lvi.ImageKey = key;
                        _listView.Items.Add(lvi);
                    }
                }
                finally
                {
                    _listView.EndUpdate();
                }
            }
            finally
            {
                loading = false;
            }
            await UpdateControlsAsync().ConfigureAwait(true);
            DataLoaded = true;
        }

        public override void SaveData()
        {
            if (DataLoaded)
            {
                PlayerResources.Description = _textBoxDescription.Text;
                // The project is marked dirty only when some handler has set the change flag.
                if (change)
                    ProjectProvider.Current.MakeDirty(false);
            }
                
        }

        /// <summary>
        /// Loaded from stock resources on first use and reused for every row without an icon.
        /// </summary>
        private Image _urlicon;
        private Image UrlIcon
        {
            get
            {
                if (_urlicon == null)
                {
                    _urlicon = StockResources.GetImage(StockImages.WebPage16);
                }
                return _urlicon;
            }
        }

        private void UpdateBorderColor()
        {
            panelListBorder.Invalidate();
        }

        /// <summary>
        /// Returns grey in design mode; otherwise uses the focused border colour while the list has
        /// focus or the pointer is over it, and the normal colour the rest of the time.
        /// </summary>
        private Color BorderColor
        {
            get
            {
                if (IDE.DesignMode) return Color.Gray;

                if (_listView.Focused || MouseIsOver)
                    return MetroTheme.ColorTable.TextBoxBorderColorFocused;

                return MetroTheme.ColorTable.TextBoxBorderColor;
            }
        }


        private bool MouseIsOver
        {
            get
            {
                // Compares the Win32 window under the cursor with the list's handle, so hovering
                // the border panel or the empty-list label does not count.
                return user32.WindowFromPoint(new POINT(Control.MousePosition)) ==
                       _listView.Handle;
            }
        }

        private void _listView_MouseLeave(object sender, EventArgs e)
        {
            UpdateBorderColor();
        }

        private void _listView_MouseEnter(object sender, EventArgs e)
        {
            UpdateBorderColor();
        }

        private void _listView_LostFocus(object sender, EventArgs e)
        {
            UpdateBorderColor();
        }

        private void _listView_GotFocus(object sender, EventArgs e)
        {
            UpdateBorderColor();
        }

        private void panelListBorder_Paint(object sender, PaintEventArgs e)
        {
            using (var pen = new Pen(BorderColor))
            {
                var rect = panelListBorder.ClientRectangle;
                // The rectangle is shrunk by one because DrawRectangle's outline spans width+1 by
                // height+1 pixels. A 100x50 client area therefore draws from 0,0 to 99,49, inside
                // the panel.
                rect.Width--;
                rect.Height--;
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        private async void TextBoxDescriptionTextChanged(object sender, EventArgs e)
        {
            // Changes made by LoadData are not forwarded to the preview.
            if (loading)
                return;

            await UpdateResourcesDescriptionTextAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Wraps the description in an HTML paragraph, aligned right when the display language is
        /// right-to-left. The font name is XML-encoded and the text HTML-encoded so typed markup
        /// shows as text. Without a preview it returns before storing the description, and SaveData
        /// then writes it back from the text box.
        /// </summary>
        private async Task UpdateResourcesDescriptionTextAsync()
        {
            if (PreviewTab == null)
                return;

            await PreviewTab.UpdateResourceDescriptionAsync(
                string.Format(
                    "<p align='{0}'><font face='{1}' style='font-size: 11px;' size='11' color='{2}'>{3}</font></p>",
                    PlayerData.GetRightToLeft(ProjectProvider.Current.Languages.DisplayLanguage) ? "right" : "left",
                    XmlHelper.Encode(PlayerData.FontName),
                    PlayerData.DefaultHtmlForeColor,
                    Html.HtmlEncode(_textBoxDescription.Text))).ConfigureAwait(true);
            this.change = true;
            PlayerData.Resources.Description = _textBoxDescription.Text;
        }

        private void TextBoxDescriptionLostFocus(object sender, EventArgs e)
        {
            if ((PreviewTab != null) &&
                (!PlayerData.AllCharsEmbedded(PlayerData.Resources.Description, FontStyle.Regular)))
            {
                PlayerPropertyAnalytics.TrackPreviewGeneration("resources:description-changed");
                PreviewTab.Refresh();
            }
        }

        private async void ListViewSelectedIndexChanged(object sender, EventArgs e)
        {
            // Passing false refreshes button states and layout only, without rebuilding the
            // preview on every selection change.
            await UpdateControlsAsync(false).ConfigureAwait(true);
        }

        /// <summary>
        /// Remove, Edit and Revert follow the focused row, while Up and Down follow the single
        /// selected row. For example, selecting row 0 of 3 disables Up and enables Down; a lone row
        /// disables both.
        /// </summary>
        public async Task UpdateControlsAsync(bool updatePlayer = true)
        {
            labelAddItems.Visible = _listView.Items.Count <= 0;

            var selectedSI = _listView.FocusedItem;
            _buttonRemove.Enabled = selectedSI != null;
            _buttonEdit.Enabled = selectedSI != null;


            var project = ProjectProvider.Current;
            // Revert appears only in a multi-language project that is showing a non-primary
            // language, and is enabled only when the focused item has variants in that language.
            var hasRevert = project != null && project.IsMultiLanguageProject && !project.Languages.IsDisplayingPrimaryLanguage();
            _buttonRevert.Visible = hasRevert;
            if (hasRevert)
            {
                var resource = selectedSI?.Tag as PlayerResourceItem;
                var language = project.Languages.DisplayLanguage;
                _buttonRevert.Enabled = resource?.HasVariants(language) ?? false;
                _buttonRevert.Tooltip = string.Format(Properties.Resources.RevertToSourceResourceTooltip, project.Languages.PrimaryLanguage.DisplayNativeName);
            }

            selectedSI = _listView.SelectedItems.Count == 1 ? _listView.SelectedItems[0] : null;
            _buttonUp.Enabled = selectedSI != null && selectedSI.Index > 0;
            _buttonDown.Enabled = selectedSI != null && selectedSI.Index < _listView.Items.Count - 1;
            _listView.Visible = _listView.Items.Count > 0;

            // Only the classic player type shows the description box. Otherwise the list moves up
            // to where the box starts, and its height stretches to 6 pixels above Add: with Add at
            // 300 and the list at 120, the height is 174.
            _textBoxDescription.Visible = PlayerData.PlayerType == "classic";
            _labelDescription.Visible = PlayerData.PlayerType == "classic";
            panelListBorder.Top = PlayerData.PlayerType == "classic"
                ? _textBoxDescription.Bottom + 6
                : _textBoxDescription.Top;
            panelListBorder.Height = _buttonAdd.Top - panelListBorder.Top - 6;

            if (updatePlayer)
                await UpdatePlayerAsync().ConfigureAwait(true);
        }

        public async Task UpdateTextColorAsync(IPlayerColorSchemeColor icolor)
        {
            // Null schemes and schemes with no fill colours are ignored.
            if (icolor == null)
                return;

            if (icolor.Fill.Colors.Count == 0)
                return;

            await UpdatePlayerAsync().ConfigureAwait(true);
            await UpdateResourcesDescriptionTextAsync().ConfigureAwait(true);
        }

        public async Task UpdatePlayerAsync()
        {
            // Does nothing while disposing or when no preview tab is attached.
            if (Disposing || PreviewTab == null)
                return;

            // create the bwResource collection
            List<bwResource> resources = GetResources();

            // update the player
            await PreviewTab.UpdateResourcesAsync(resources).ConfigureAwait(true);

            // update description text
            await UpdateResourcesDescriptionTextAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Builds the preview's resource list in model order, with the title and URL for the
        /// display language in multi-language projects. The key comes from CommonUtils.GetUniqueKey
        /// with the item Guid.
        /// </summary>
        private List<bwResource> GetResources()
        {
            List<bwResource> resources = new List<bwResource>();

            foreach (PlayerResourceItem item in PlayerResources.Items)
            {
                string icon = "";
                // Only classic players get icon files: each is saved into "<ContentName>_content"
                // under the preview output folder; other player types get an empty icon string.
                if (PlayerData.PlayerType == "classic")
                {
                    var fdir = Path.Combine(PreviewTab.OutputFolder, ProjectProvider.Current.PlayerPublishSettings.ContentName + "_content");
                    icon = item.SaveIconImage(fdir);
                    // Backslashes become forward slashes, so C:\out\x_content\a.png becomes
                    // C:/out/x_content/a.png.
                    icon = Path.Combine(fdir, icon).Replace("\\", "/", StringComparison.Ordinal);
                }

                var project = ProjectProvider.Current;
                var title = (project.IsMultiLanguageProject)
                    ? item.GetSanitizedTitleForLanguage(project.Languages.DisplayLanguage)
                    : item.SanitizedTitle;

                var url = (project.IsMultiLanguageProject)
                    ? item.GetUrlForLanguage(project.Languages.DisplayLanguage)
                    : item.Url;

                resources.Add(new bwResource(url, icon, title, CommonUtils.GetUniqueKey(item.Guid)));
            }

            return resources;
        }

        /// <summary>
        /// The selection is copied to an array first because removing rows changes SelectedItems
        /// during the loop. Rows whose Tag is not a PlayerResourceItem are removed from the view
        /// only.
        /// </summary>
        private async void ButtonRemoveClick(object sender, EventArgs e)
        {
            if (_listView.SelectedIndices.Count > 0)
            {
                var index = _listView.SelectedIndices[0];
                var items = new ListViewItem[_listView.SelectedItems.Count];
                _listView.SelectedItems.CopyTo(items, 0);
                foreach (var item in items)
                {
                    if (item.Tag is PlayerResourceItem resource)
                    {
                        PlayerResources.Items.Remove(resource);
                        change = true;
                    }

                    item.Remove();
                }

                // Selection moves to the row that took the removed one's place, or to the new last
                // row: with 3 rows, removing index 2 selects index 1.
                if (_listView.Items.Count > 0)
                {
                    if (index >= _listView.Items.Count)
                        index = _listView.Items.Count - 1;
                    _listView.Items[index].Selected = true;
                }
            }

            // Runs even when nothing was selected, as when Delete is pressed on an empty
            // selection.
            await UpdateControlsAsync().ConfigureAwait(true);
        }

        private async void ListViewAfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A null or empty label cancels the edit, so the row keeps its old title and the model
            // is not touched.
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }

            var item = _listView.Items[e.Item].Tag as PlayerResourceItem;
            if (item != null)
            {
                // The list view commits the row text itself; only the model title is set here
                // before the preview refresh.
                item.Title = e.Label;
                await UpdateControlsAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// The getter returns the focused row's item, or null when no row is focused or its Tag is
        /// not a PlayerResourceItem.
        /// </summary>
        private PlayerResourceItem SelectedResource
        {
            get
            {
                var item = _listView.FocusedItem;
                return item == null ? null : item.Tag as PlayerResourceItem;
            }
            set
            {
                _listView.BeginUpdate();
                try
                {
                    _listView.SelectedItems.Clear();
                    foreach (var item in _listView.Items)
                    {
                        if (((ListViewItem)item).Tag != value) continue;
                        ((ListViewItem)item).Selected = true;
                        _listView.FocusedItem = (ListViewItem)item;
                        break;
                    }
                }
                finally
                {
                    _listView.EndUpdate();
                }

            }
        }


        /// <summary>
        /// A new item is edited in the dialog in add mode. Only when the dialog confirms is it
        /// added to the model, its icon registered, and a selected, focused row appended;
        /// cancelling leaves everything unchanged.
        /// </summary>
        private async void ButtonAddClick(object sender, EventArgs e)
        {
            var item = new PlayerResourceItem();
            if (PlayerResourceEditor.Show(item, ParentForm, formAdd: true))
            {
                PlayerResources.Items.Add(item);
                change = true;
                var key = item.Guid.ToString();
                _imageList.Images.Add(key, item.Icon != null ? item.Icon : UrlIcon);
                var lvi = new ListViewItem(item.Title);
                lvi.SubItems.Add(item.Url);
                lvi.Tag = item;
                lvi.ImageKey = key;
                // The previous selection is cleared so only the new row ends up selected.
                _listView.SelectedItems.Clear();
                _listView.Items.Add(lvi);
                lvi.Selected = true;
                lvi.Focused = true;
                _listView.Focus();
                await UpdateControlsAsync().ConfigureAwait(true);
            }
        }

        /// <summary>
        /// Drops the item's settings for the display language so the primary language's values
        /// apply, then rebuilds its row at the same position.
        /// </summary>
        private async void ButtonRevertClick(object sender, EventArgs e)
        {
            // revert the selected item to the source language settings
            var item = _listView.FocusedItem;
            var resource = item?.Tag as PlayerResourceItem;
            if (resource == null) return;

            // delete all the settings in the displayed language so the source language applies
            resource.RemoveVariants(ProjectProvider.Current.Languages.DisplayLanguage);
            change = true;

            // revert the icon if it is a file resource
            if (resource.IsFileResource)
            {
                // For file resources the small system icon of OriginalUrl is read, copied to a
                // bitmap, and the icon handle disposed.
                var icon = shell32.GetFileIcon(resource.OriginalUrl, IconSize.Small);
                if (icon != null)
                {
                    resource.Icon = icon.ToBitmap();
                    icon.Dispose();
                }
            }
            
            // now recreate
            var index = _listView.Items.IndexOf(item);
            _listView.Items.Remove(item);
            var key = resource.Guid.ToString();
            // The image is replaced at its existing key index, so the rebuilt row's ImageKey still
            // points at it.
            _imageList.Images[_imageList.Images.IndexOfKey(key)] = resource.Icon != null
                ? resource.Icon
                : UrlIcon;
            var lvi = new ListViewItem(resource.Title);
            lvi.SubItems.Add(resource.Url);
            lvi.Tag = resource;
            lvi.ImageKey = key;
            _listView.Items.Insert(index, lvi);
            lvi.Selected = true;
            lvi.Focused = true;
            await UpdateControlsAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// The dialog edits the item in place. On confirmation the focused row is rebuilt at the
        /// same index with a refreshed icon; cancelling leaves the row as it was.
        /// </summary>
        private async void ButtonEditClick(object sender, EventArgs e)
        {
            var item = SelectedResource;
            if (item != null)
            {
                if (PlayerResourceEditor.Show(item, ParentForm, formAdd: false))
                {
                    change = true;

                    var index = _listView.Items.IndexOf(_listView.FocusedItem);
                    _listView.Items.Remove(_listView.FocusedItem);
                    var key = item.Guid.ToString();
                    _imageList.Images[_imageList.Images.IndexOfKey(key)] = item.Icon != null
                        ? item.Icon
                        : UrlIcon;
                    var lvi = new ListViewItem(item.Title);
                    lvi.SubItems.Add(item.Url);
                    lvi.Tag = item;
                    lvi.ImageKey = key;
                    _listView.Items.Insert(index, lvi);
                    lvi.Selected = true;
                    lvi.Focused = true;
                    await UpdateControlsAsync().ConfigureAwait(true);
                }
            }
        }

        /// <summary>
        /// Identifies this tab as "resources" to the property-tab host.
        /// </summary>
        public override string ActiveTabString
        {
            get { return "resources"; }
        }

        /// <summary>
        /// Forwards the empty-list label's click to the add flow.
        /// </summary>
        private void labelAddTerms_Click(object sender, EventArgs e)
        {
            this.ButtonAddClick(sender, e);
        }

    }
}
