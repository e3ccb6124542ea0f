/*
 * A user control that edits a player's text labels in a two-column grid of description and value,
 * with a combo box of string tables (custom tables first, then built-in master tables) and buttons
 * to load, save and revert. Setting PlayerData runs LoadTables to fill and select the combo, then
 * LoadStrings to build GridListString rows, which the grid reads back through the IGridListGroup
 * members. Edits return from each row's OnItemEvent to UpdateStringValue. The project's display
 * language decides the mode: in the primary language edits go into the selected table; in a
 * variant language with the localization feature they are stored as per-language overrides;
 * otherwise the grid is read-only. Changes are reported outward through StringTableDataChanged,
 * StringTableDirtied, PlayerStringTextChanged, LanguageChange and OnUpdateTextChanges.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Configuration;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Triggers.UI;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Model.Text;
using Zaldaren.Utility;
using Zaldaren.Resources;
using Zaldaren.Translation;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Windows.Forms.VisualStyles;

namespace Zaldaren.Design.UI.PlayerTemplate
{
    [ToolboxItem(false)]
    public partial class StringTableControl : BaseUserControl, IGridListGroup, ITextHostProvider
    {
        private PanelEx panelTop;
        private MetroToolButton imageButtonLoad;
        private MetroToolButton imageButtonSave;
        private MetroToolButton imageButtonRevert;
        private MetroComboBox comboBoxFiles;
        private MetroLabel labelFiles;
        private GridList gridList;
        private MetroLabel lableLabels;
        private MetroButton buttonUpdatePlayer;
        private System.ComponentModel.Container components;

        /// <summary>
        /// Pixel gap between tool buttons, added to the revert button's width when that width is
        /// handed to the files combo.
        /// </summary>
        private const int ToolButtonGap = 5;

        /// <summary>
        /// Source of the tables, the selected table and the localized overrides; StringTables,
        /// LoadStrings and LoadTables read it without a null check, so it has to be set before they
        /// run.
        /// </summary>
        private IPlayerData playerData;
        /// <summary>
        /// Rows currently shown, rebuilt from scratch on every LoadStrings; the grid gets a copy of
        /// it as an array, and the revert handler searches it to reselect a row.
        /// </summary>
        private List<GridListString> strings;
        /// <summary>
        /// Value of the selected row captured when its editor opens; it is compared with the
        /// committed value when the editor closes, and Validate writes it back on rejection. It is
        /// only overwritten on the next open.
        /// </summary>
        private string initialText;

        /// <summary>
        /// Bit mask ANDed with each string's Products in LoadStrings; a string sharing no bit with
        /// it is hidden.
        /// </summary>
        private KnownProducts knownProductFilter = KnownProducts.All;

        /// <summary>
        /// Empty body with no base call, so the base class's enabled-change handling, including
        /// raising EnabledChanged, does not run for this control.
        /// </summary>
        protected override void OnEnabledChanged(EventArgs e)
        {
        }

        /// <summary>
        /// Reads the language mode once; button enabling, revert visibility, combo width and
        /// value-column editability are set only here and are not refreshed if the display language
        /// changes later.
        /// </summary>
        public StringTableControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
            // The editor opening and closing drive the capture of initialText, the commit and the
            // change notification in gridList_RichTextBoxDisplayed.
            gridList.RichTextBoxDisplayed += gridList_RichTextBoxDisplayed;

            // Must run after InitializeComponent, because it replaces the designer's grid settings
            // with the columns, row height and numbering used at run time.
            InitGridList();

            // Loading, saving and choosing tables are allowed in the primary language, or in a
            // variant language only when text labels can be localized there.
            bool enableLoadAndSaveButtons = ProjectFile.Current.Project.Languages.IsDisplayingPrimaryLanguage() || IsLocalizingTextLabels;
            imageButtonLoad.Image = StockResources.GetSharedImage(StockImages.Open);
            imageButtonLoad.Enabled = enableLoadAndSaveButtons;
            imageButtonSave.Image = StockResources.GetSharedImage(StockImages.Save);
            imageButtonSave.Enabled = enableLoadAndSaveButtons;

            // SelectedIndexChanged also fires when LoadTables sets SelectedIndex from code; the
            // handler goes through the SelectedTable setter, which ignores the value outside the
            // primary language or when the table is unchanged.
            comboBoxFiles.SelectedIndexChanged += comboBoxFiles_SelectedIndexChanged;
            comboBoxFiles.Enabled = enableLoadAndSaveButtons;

            // tooltips
            buttonUpdatePlayer.Tooltip = Zaldaren.Design.Properties.Resources.UpdatePreview;
            imageButtonSave.Tooltip = Zaldaren.Design.Properties.Resources.SaveDotDotDot;
            imageButtonLoad.Tooltip = Zaldaren.Design.Properties.Resources.LoadDotDotDot;
            gridList.LockedLastGroupCheckText = Zaldaren.Design.Properties.Resources.DisplayQuizResults;

            // Localization revert button. Shown only when localizing text labels.
            imageButtonRevert.Image = StockResources.GetSharedImage(StockImages.Delete);
            imageButtonRevert.Visible = IsLocalizingTextLabels;
            // With a revert button 24 pixels wide, the combo grows by 24 + 5 = 29 pixels when the
            // button is hidden.
            if (!imageButtonRevert.Visible)
            {
                // Reclaim the revert button's width for the wider files dropdown in normal mode.
                comboBoxFiles.Width += imageButtonRevert.Width + ToolButtonGap;
            }

            // Starts disabled; UpdateRevertButtonState enables it only when the selected row has
            // an override for the display language.
            imageButtonRevert.Enabled = false;
            // PrimaryLanguage may be null; the null name is formatted as an empty string in the
            // tooltip.
            string referenceLanguageName = ProjectFile.Current.Project.Languages.PrimaryLanguage?.DisplayNativeName;
            imageButtonRevert.Tooltip = string.Format(Zaldaren.Design.Properties.Resources.RevertToSourceTextLabelTooltip, referenceLanguageName);
            imageButtonRevert.AccessibleName = imageButtonRevert.Tooltip;
            gridList.SelectedItemChanged += gridList_SelectedItemChanged;
        }

        private void comboBoxFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Anything other than a PlayerStringTable is ignored, so choosing a heading entry does
            // not change the table.
            if (comboBoxFiles.SelectedEnum is PlayerStringTable table)
            {
                SelectedTable = table;
            }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Releases the designer components container only on explicit disposal and nulls it so
            // a second call does nothing.
            if (disposing && components != null)
            {
                components.Dispose();
                components = null;
            }
        }

        #region Component Designer generated code

        /// <summary>
        /// Designer layout. Here SelectionChangeCommitted is wired, and it fires for user choices;
        /// SelectedIndexChanged, wired in the constructor, also fires for selections made from
        /// code. Grid values set here for RowHeight, NumberingStyle and Columns are replaced later
        /// by InitGridList.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(StringTableControl));
            panelTop = new PanelEx();
            buttonUpdatePlayer = new MetroButton();
            imageButtonSave = new MetroToolButton();
            lableLabels = new MetroLabel();
            imageButtonLoad = new MetroToolButton();
            gridList = new GridList();
            comboBoxFiles = new MetroComboBox();
            labelFiles = new MetroLabel();
            imageButtonRevert = new MetroToolButton();
            panelTop.SuspendLayout();
            SuspendLayout();
            // 
            // panelTop
            // 
            resources.ApplyResources(panelTop, "panelTop");
            panelTop.Controls.Add(buttonUpdatePlayer);
            panelTop.Controls.Add(imageButtonSave);
            panelTop.Controls.Add(lableLabels);
            panelTop.Controls.Add(imageButtonLoad);
            panelTop.Controls.Add(gridList);
            panelTop.Controls.Add(comboBoxFiles);
            panelTop.Controls.Add(labelFiles);
            panelTop.Controls.Add(imageButtonRevert);
            panelTop.Name = "panelTop";
            // 
            // buttonUpdatePlayer
            // 
            resources.ApplyResources(buttonUpdatePlayer, "buttonUpdatePlayer");
            buttonUpdatePlayer.Name = "buttonUpdatePlayer";
            buttonUpdatePlayer.Click += new EventHandler(buttonUpdatePlayer_Click);
            // 
            // imageButtonSave
            // 
            resources.ApplyResources(imageButtonSave, "imageButtonSave");
            imageButtonSave.Name = "imageButtonSave";
            imageButtonSave.Click += imageButtonSave_Click;
            // 
            // lableLabels
            // 
            resources.ApplyResources(lableLabels, "lableLabels");
            lableLabels.LabelType = MetroLabelType.Header;
            lableLabels.Name = "lableLabels";
            // 
            // imageButtonLoad
            // 
            resources.ApplyResources(imageButtonLoad, "imageButtonLoad");
            imageButtonLoad.Name = "imageButtonLoad";
            imageButtonLoad.Click += imageButtonLoad_Click;
            // 
            // gridList
            // 
            resources.ApplyResources(gridList, "gridList");
            gridList.AllowBigThumbnail = false;
            gridList.AllowControlMultiSelect = false;
            gridList.AllowDragDrop = false;
            gridList.AllowDrop = true;
            gridList.AllowHeaderSelection = true;
            gridList.AllowMultiSelect = true;
            gridList.AllowNullSelection = true;
            gridList.BackColor = System.Drawing.Color.FromArgb(118, 128, 138);
            gridList.CausesValidation = false;
            gridList.CheckCheckBoxOnClick = false;
            gridList.Columns = null;
            gridList.DisplayCountMode = GridListDisplayCount.Unlimited;
            gridList.EditableGroupHeaders = true;
            gridList.FixedRowCount = 0;
            gridList.Group = null;
            gridList.GroupHeaderHeight = 35;
            gridList.HeaderHeight = 23;
            gridList.InMouseDown = false;
            gridList.InMouseUp = false;
            gridList.LastGroupLocked = false;
            gridList.LockedLastGroupCheckText = "Display Quiz Results";
            gridList.Name = "gridList";
            gridList.NumberingStyle = GridListNumberingStyle.None;
            gridList.NumberingWidth = 30;
            gridList.OverrideUndoRedo = false;
            gridList.Project = null;
            gridList.RowHeight = 24;
            gridList.SelectChildrenWithGroupHeader = false;
            gridList.SelectedGroup = null;
            gridList.SelectedItem = null;
            gridList.SelectedRow = null;
            gridList.ShowGroupIncludeCombo = false;
            gridList.ShowGroupIncludeOption = false;
            gridList.ShowHeader = true;
            gridList.ShowItemLinks = true;
            gridList.ShowScrollbar = true;
            gridList.SmallListMode = false;
            gridList.SuspendUpdates = false;
            gridList.TextHostProvider = null;
            gridList.UseFixedRowCount = false;
            // 
            // comboBoxFiles
            // 
            resources.ApplyResources(comboBoxFiles, "comboBoxFiles");
            comboBoxFiles.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxFiles.Name = "comboBoxFiles";
            comboBoxFiles.SelectionChangeCommitted += comboBoxFiles_SelectionChangeCommitted;
            // 
            // labelFiles
            // 
            resources.ApplyResources(labelFiles, "labelFiles");
            labelFiles.Name = "labelFiles";
            // 
            // imageButtonRevert
            // 
            resources.ApplyResources(imageButtonRevert, "imageButtonRevert");
            imageButtonRevert.Name = "imageButtonRevert";
            imageButtonRevert.Click += imageButtonRevert_Click;
            // 
            // StringTableControl
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(panelTop);
            Name = "StringTableControl";
            panelTop.ResumeLayout(false);
            panelTop.PerformLayout();
            ResumeLayout(false);

        }


        #endregion

        /// <summary>
        /// The label's visibility stands for both controls; the getter reports only the label.
        /// </summary>
        public bool ShowFilesCombo
        {
            get
            {
                return labelFiles.Visible;
            }
            set
            {
                labelFiles.Visible = value;
                comboBoxFiles.Visible = value;
            }
        }

        public string FilesComboLabel
        {
            get
            {
                return labelFiles.Text;
            }
            set
            {
                labelFiles.Text = value;
            }
        }

        /// <summary>
        /// Changing the filter does not reload the grid; it takes effect on the next LoadStrings.
        /// </summary>
        public KnownProducts KnownProductFilter
        {
            get => knownProductFilter;
            set => knownProductFilter = value;
        }

        /// <summary>
        /// Hidden from designer serialization. Setting null keeps the previous combo and grid
        /// contents. LoadTables may already trigger a reload through SelectedIndexChanged, but
        /// LoadStrings runs again afterwards, so the grid is rebuilt even when the selected table
        /// did not change.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public IPlayerData PlayerData
        {
            get
            {
                return playerData;
            }
            set
            {
                playerData = value;
                if (value != null)
                {
                    LoadTables();
                    LoadStrings();
                }
            }
        }

        /// <summary>
        /// Throws NullReferenceException if PlayerData is null.
        /// </summary>
        private PlayerStringTables StringTables => PlayerData.StringTables;

        /// <summary>
        /// Selected string table (from combo box)
        /// </summary>
        private IPlayerStringTable SelectedTable
        {
            get { return PlayerData.StringTable; }
            // Only the primary language can switch the project's table, and only to a different
            // instance. Variant choices are kept by RememberVariantTable instead. After switching,
            // the grid is reloaded before LanguageChange is raised.
            set
            {
                if (ProjectFile.Current.Project.Languages.IsDisplayingPrimaryLanguage() &&
                    !ReferenceEquals(PlayerData.StringTable, value))
                {
                    PlayerData.StringTable = value;
                    LoadStrings();
                    LanguageChange?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// True whenever the display language is not the project's primary language.
        /// </summary>
        private static bool IsDisplayingVariantLanguage => !ProjectFile.Current.Project.Languages.IsDisplayingPrimaryLanguage();

        /// <summary>
        /// Editing overrides needs both a variant display language and the
        /// LocalizationPlayerStrings feature; a variant language without the feature leaves the
        /// grid read-only.
        /// </summary>
        private static bool IsLocalizingTextLabels => Features.LocalizationPlayerStrings.IsAvailable(false) &&
                                                      IsDisplayingVariantLanguage;

        /// <summary>
        /// Looks up the table name recorded for the display language and resolves it by name.
        /// Returns null in the primary language, when nothing is recorded (null is passed as the
        /// default), or when no loaded table has that name.
        /// </summary>
        private PlayerStringTable ChosenVariantTable()
        {
            if (!IsDisplayingVariantLanguage)
            {
                return null;
            }

            var languages = ProjectFile.Current.Project.Languages;
            string tableName = PlayerData.LocalizedTextLabelTables.Get(languages, languages.DisplayLanguage, null);
            return tableName == null ? null : StringTables.FindTableByName(tableName);
        }

        /// <summary>
        /// Choosing the project's own table clears the record, so ChosenVariantTable returns null
        /// and callers fall back to SelectedTable, which gives the same result. Any other table is
        /// stored by name, so a table later missing from StringTables resolves to null.
        /// </summary>
        private void RememberVariantTable(PlayerStringTable table)
        {
            var languages = ProjectFile.Current.Project.Languages;
            if (ReferenceEquals(table, PlayerData.StringTable))
            {
                PlayerData.LocalizedTextLabelTables.Clear(languages.DisplayLanguage);
            }
            else
            {
                PlayerData.LocalizedTextLabelTables.Set(languages.DisplayLanguage, table.Name);
            }
        }

        /// <summary>
        /// The table's own value is passed as the default, so a string without an override shows
        /// its source value. A new PlayerString is built with the same Id, description and
        /// products, so the table's instance is not changed.
        /// </summary>
        private IPlayerString ApplyLocalizedValue(PlayerString playerString)
        {
            if (!IsDisplayingVariantLanguage)
            {
                return playerString;
            }

            var languages = ProjectFile.Current.Project.Languages;
            string localizedValue = PlayerData.LocalizedTextLabels.Get(languages, languages.DisplayLanguage, playerString.Id,
                                                                       playerString.Value);
            return new PlayerString(playerString.Id, localizedValue, playerString.Description, playerString.Products);
        }

        /// <summary>
        /// Primary language: the owning table updates its string and returns the result. Variant
        /// without the feature: the edit is dropped and the old string returned. Variant with the
        /// feature: the value is stored as an override for the display language, and a new
        /// PlayerString carrying it is returned for the row to hold.
        /// </summary>
        private IPlayerString UpdateStringValue(IPlayerStringTable owningPlayerStringTable, PlayerString playerString, string newValue)
        {
            if (!IsDisplayingVariantLanguage)
            {
                return owningPlayerStringTable.UpdateStringValue(playerString, newValue);
            }

            if (!IsLocalizingTextLabels)
            {
                return playerString;
            }

            var languages = ProjectFile.Current.Project.Languages;
            PlayerData.SetLocalizedTextLabel(languages, languages.DisplayLanguage, playerString.Id, newValue);
            return new PlayerString(playerString.Id, newValue, playerString.Description, playerString.Products);
        }

        /// <summary>
        /// Prefers the description of the same Id in the table for the UI culture. If the UI is
        /// French and the French table has the Id, its description is shown; otherwise the string's
        /// own description is used.
        /// </summary>
        private string GetCurrentUILanguageDescription(IPlayerStringTable currentLanguageStringTable, IPlayerString playerString)
        {
            if (currentLanguageStringTable != null)
            {
                IPlayerString current = currentLanguageStringTable.Strings.FirstOrDefault((item) => item.Id == playerString.Id);
                if (current != null)
                {
                    return current.Description;
                }
            }

            return playerString.Description;
        }

        /// <summary>
        /// Returns null when no loaded table has the UI culture's language code;
        /// GetCurrentUILanguageDescription handles that null.
        /// </summary>
        private IPlayerStringTable GetCurrentLanguageStringTable()
        {
            var languageCode = ZaldarenCultureCodeInfo.GetCode(Workspace.ZaldarenCulture);
            PlayerStringTable currentTable = StringTables.Tables.Find((table) => table.LanguageCode == languageCode);
            return currentTable;
        }

        /// <summary>
        /// Always starts from an empty list, so with no selected table or no strings the grid is
        /// cleared rather than left stale.
        /// </summary>
        private void LoadStrings()
        {
            strings = new List<GridListString>();
            if (PlayerData.StringTable != null && PlayerData.StringTable.Strings != null)
            {
                IPlayerStringTable currentLanguageStringTable = GetCurrentLanguageStringTable();
                // Keeps a string only if its Products shares a bit with KnownProductFilter and
                // ValidateString accepts it; a string whose products do not overlap the filter is
                // dropped.
                List<IPlayerString> playerStrings = PlayerData.StringTable.Strings
                                                              .Cast<IPlayerString>()
                                                              .Where((playerString) => (playerString.Products & KnownProductFilter) != 0 &&
                                                                                       ValidateString(playerString))
                                                              .ToList();

                foreach (IPlayerString playerString in playerStrings)
                {
                    // Each string's description is replaced through the selected table by the
                    // UI-language description before the row is built.
                    IPlayerString updatedPlayerString = PlayerData.StringTable.UpdateStringDescription((PlayerString)playerString,
                                                                                                       GetCurrentUILanguageDescription(
                                                                                                           currentLanguageStringTable,
                                                                                                           playerString));
                    // Rows whose description ends up null or empty are left out, so the grid never
                    // shows a nameless label. The value shown is the override for the display
                    // language when there is one.
                    if (!string.IsNullOrEmpty(updatedPlayerString.Description))
                    {
                        strings.Add(new GridListString(this, ApplyLocalizedValue((PlayerString)updatedPlayerString), PlayerData.StringTable));
                    }
                }
            }

            // Points the grid at this control as its group and refreshes it after strings is
            // rebuilt; the revert button is then re-evaluated for the current selection.
            gridList.Group = this;
            gridList.UpdateGrid();
            UpdateRevertButtonState();
        }

        /// <summary>
        /// Hides text labels whose associated feature isn't available
        /// </summary>
        /// <param name="stringToValidate"></param>
        /// <returns></returns>
        protected virtual bool ValidateString(IPlayerString stringToValidate)
        {
            // Virtual, so a derived control can hide further strings; by default a string is
            // hidden when its associated feature is not available.
            return PlayerStringExtensions.IsAssociatedFeatureAvailable(stringToValidate);
        }

        #region IGridListGroup Members

        /// <summary>
        /// For items that are IBlock, opens the value column's editor with the block's range
        /// selected; both ends start at 0 before GetRange fills them.
        /// </summary>
        public void SelectItem(IGridListItem item)
        {
            gridList.SelectedItem = item;
            if (item is IBlock block)
            {
                int startIndex = 0;
                int endIndex = 0;
                block.GetRange(ref startIndex, ref endIndex);
                gridList.EditSelectedItem("dataIDValue", startIndex, endIndex);
            }
        }

        public void Commit()
        {
            gridList.Commit();
        }

        #endregion

        #region Events

        public event PlayerStringTextChangedEventHandler PlayerStringTextChanged;

        public event EventHandler StringTableDataChanged;

        public event EventHandler StringTableDirtied;

        public event EventHandler LanguageChange;

        #endregion

        /// <summary>
        /// Builds the list as an optional Custom heading followed by the non-master tables, then a
        /// Built-in heading followed by the master tables. With custom tables A and B and masters
        /// EN and FR the items are Custom, A, B, Built-in, EN, FR. BeginUpdate and EndUpdate are
        /// paired in try/finally so the combo redraws even if building throws.
        /// </summary>
        private void LoadTables()
        {
            comboBoxFiles.BeginUpdate();
            try
            {
                comboBoxFiles.Items.Clear();

                // When displaying a non-primary language, prefer the table chosen for that language;
                // otherwise fall back to the currently selected table.
                IPlayerStringTable targetTable = ChosenVariantTable() ?? SelectedTable;
                // -1 means no item matched the target table yet.
                int selectIndex = -1;
                int itemIndex;
                // The Custom heading is added only when at least one non-master table exists.
                if (HasCustomTable())
                {
                    comboBoxFiles.Items.Add(new StringTableComboBoxItem(Zaldaren.Design.Properties.Resources.Custom));
                    foreach (var stringTable in PlayerData.StringTables.Tables)
                    {
                        if (!stringTable.IsMaster)
                        {
                            itemIndex = comboBoxFiles.Items.Add(new StringTableComboBoxItem(stringTable));
                            if (IsEqual(stringTable, targetTable))
                            {
                                selectIndex = itemIndex;
                            }
                        }
                    }
                }

                // Starts at the Built-in heading and is moved to the English master table's entry
                // when one exists.
                var builtInIndex = comboBoxFiles.Items.Add(new StringTableComboBoxItem(Zaldaren.Design.Properties.Resources.BuiltIn));
                foreach (var stringTable in PlayerData.StringTables.Tables)
                {
                    if (stringTable.IsMaster)
                    {
                        bool displayPlayerStringTable = false;
                        IPlayerStringTable displayTable = stringTable;
                        // When the project's table has a master table's name (ordinal match), its
                        // entry shows the project's instance instead of the loaded master, and
                        // matching uses that instance.
                        if (PlayerData.StringTable != null && string.CompareOrdinal(PlayerData.StringTable.Name, stringTable.Name) == 0)
                        {
                            displayPlayerStringTable = true;
                            displayTable = PlayerData.StringTable;
                        }

                        itemIndex = comboBoxFiles.Items.Add(new StringTableComboBoxItem(displayTable));

                        if (displayPlayerStringTable ? IsEqual(PlayerData.StringTable, targetTable) : IsEqual(stringTable, targetTable))
                        {
                            selectIndex = itemIndex;
                        }

                        // Remembers the English master table as the default for variant languages.
                        if (stringTable.LanguageCode == ZaldarenCultureCodeInfo.GetCode(ZaldarenCultureCode.English))
                        {
                            builtInIndex = itemIndex;
                        }
                    }
                }

                // Nothing matched: a variant language falls back to the English built-in entry
                // (index 4 in the example above), or to the Built-in heading without one; the
                // primary language falls back to ListProjectTable.
                if (selectIndex == -1)
                {
                    selectIndex = IsDisplayingVariantLanguage ? builtInIndex : ListProjectTable();
                }

                // Setting the index fires SelectedIndexChanged and so may reach the SelectedTable
                // setter.
                comboBoxFiles.SelectedIndex = selectIndex;
            }
            finally
            {
                comboBoxFiles.EndUpdate();
            }

            if (comboBoxFiles.Items.Count > 0)
            {
                // Shows one row more than the item count, capped at 20 rows: 6 items give 7 rows,
                // 30 items give 20.
                comboBoxFiles.DropDownHeight = Math.Min((comboBoxFiles.Items.Count + 1) * ObjectComboDrawing.ComboItemsHeight,
                                                        20 * ObjectComboDrawing.ComboItemsHeight);
                comboBoxFiles.DropDownWidth = 220;
            }
        }

        /// <summary>
        /// Finds the entry whose table has the project table's name (ordinal) and replaces it with
        /// an entry wrapping the project's own instance. If none matches, a Custom heading is
        /// ensured at index 0 and the project table is inserted at index 1, directly under it.
        /// </summary>
        private int ListProjectTable()
        {
            IPlayerStringTable playerStringTableToMatch = PlayerData.StringTable;
            StringTableComboBoxItem comboItemToMatch = new StringTableComboBoxItem(playerStringTableToMatch);
            for (int i = 0; i < comboBoxFiles.Items.Count; i++)
            {
                // Entries whose value is not a table, such as headings, are skipped.
                if (((IMetroComboBoxItem)comboBoxFiles.Items[i]).Value is IPlayerStringTable playerStringTable &&
                    string.CompareOrdinal(playerStringTable.Name, playerStringTableToMatch.Name) == 0)
                {
                    comboBoxFiles.Items[i] = comboItemToMatch;
                    return i;
                }
            }

            if (!HasCustomTable())
            {
                comboBoxFiles.Items.Insert(0, new StringTableComboBoxItem(Zaldaren.Design.Properties.Resources.Custom));
            }

            comboBoxFiles.Items.Insert(1, comboItemToMatch);
            return 1;
        }

        /// <summary>
        /// Any non-master table counts as custom.
        /// </summary>
        private bool HasCustomTable()
        {
            return PlayerData.StringTables.Tables.Exists((table) => !table.IsMaster);
        }

        /// <summary>
        /// The two columns are bound by data IDs that must match the value keys built in
        /// GridListString. The value column is editable rich text only when an edit can be stored;
        /// otherwise it is plain text.
        /// </summary>
        private void InitGridList()
        {
            GridListColumn col1 = new GridListColumn(Zaldaren.Design.Properties.Resources.ButtonsSlashMessages, "dataIDName",
                                                     GridListItemDisplayType.Text, 50, GridListColumnWidthType.Stretch);
            GridListItemDisplayType dataIDValueDisplayType = ProjectFile.Current.Project.Languages
                                                                        .IsDisplayingPrimaryLanguage() ||
                                                             IsLocalizingTextLabels
                                                                 ? GridListItemDisplayType.EditableRichtext
                                                                 : GridListItemDisplayType.Text;
            // Both columns stretch from 50, so they split the width evenly.
            GridListColumn col2 = new GridListColumn(Zaldaren.Design.Properties.Resources.CustomText, "dataIDValue",
                                                     dataIDValueDisplayType, 50, GridListColumnWidthType.Stretch);
            // Keeps the current font family and sets 8-point regular.
            gridList.Appearance.ItemFont = Fonts.CreateDefaultFont(gridList.Appearance.ItemFont.Name, 8, FontStyle.Regular);

            // Row height, numbering, columns and text handling replace the designer values. Text
            // editors are obtained through GetTextHost because this control is the provider.
            gridList.RowHeight = 60;
            gridList.NumberingStyle = GridListNumberingStyle.Numeric;
            gridList.Columns = new GridListColumn[] { col1, col2 };
            gridList.TextHostProvider = this;
            gridList.TextBox = new SimpleGridListTextBox(this);
        }

        #region Load/Save
        /// <summary>
        /// Virtual, so a derived control can change loading. It picks a file, validates it, copies
        /// outside files into the label folder, reloads the table and then either imports overrides
        /// (variant language) or selects the table (primary language).
        /// </summary>
        protected virtual void LoadData()
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                string ext = PlayerStringTables.DefaultExt;
                string folder = StringTables.GetNewTextLabelFolder();

                dialog.DefaultExt = ext;
                dialog.Title = Zaldaren.Design.Properties.Resources.OpenLabelsFile;
                dialog.Filter = string.Format(Zaldaren.Design.Properties.Resources.TextLabelsFilterXX, ext);
                dialog.InitialDirectory = folder;

                // The dialog's start folder is created if missing.
                if (!Directory.Exists(dialog.InitialDirectory))
                {
                    Directory.CreateDirectory(dialog.InitialDirectory);
                }

                if (Dialog.ShowDialog(dialog) == DialogResult.OK)
                {
                    string fileToLoad = dialog.FileName;
                    if (!string.IsNullOrEmpty(fileToLoad))
                    {
                        // An invalid file ends the load without a change.
                        if (!StringTables.Validate(fileToLoad))
                        {
                            return;
                        }

                        var fileName = Path.GetFileName(fileToLoad);
                        var fileNameWithoutExt = Path.GetFileNameWithoutExtension(fileToLoad);

                        // "Import" table from other folder (any folder that's not currently in use by the project)
                        if (!Path.GetDirectoryName(fileToLoad).Contains(Path.GetDirectoryName(folder), StringComparison.OrdinalIgnoreCase))
                        {
                            // The name stored in the file is read to check for a clash; a file of
                            // the same name already in the folder, or an existing table of that
                            // name, stops the import with a warning.
                            var name = PlayerStrings.LoadFromFile(fileToLoad)
                                                    .Name;
                            if (File.Exists(Path.Combine(folder, fileName)) || StringTables.HasTableNamed(name))
                            {
                                MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.PlayerTextLabelsExistSelectUniqueName);
                                return;
                            }

                            // The copy gets the default extension, so C:\Other\Labels.txt would
                            // become Labels plus the default extension inside the label folder.
                            fileName = Path.Combine(folder, fileNameWithoutExt + ext);
                            File.Copy(fileToLoad, fileName);
                        }
                        else
                        {
                            fileName = fileToLoad;
                        }

                        // Master tables cannot be loaded as files, so a reload that yields a
                        // master table is refused with the same warning.
                        PlayerStringTable playerStringTable = StringTables.ReloadFromFile(fileName, playerData.FrameDefaultData);
                        if (playerStringTable != null && playerStringTable.IsMaster)
                        {
                            MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.PlayerTextLabelsExistSelectUniqueName);
                            return;
                        }

                        // A null reload result stops the variant branch before any import.
                        if (IsDisplayingVariantLanguage)
                        {
                            if (playerStringTable == null)
                            {
                                return;
                            }

                            // Import only override values into the selected variant language
                            // instead of switching the whole project's string table.
                            ImportVariantTable(playerStringTable);
                            LoadTables();
                            StringTableDataChanged?.Invoke(this, EventArgs.Empty);
                        }
                        else
                        {
                            // Select the newly loaded string table
                            SelectedTable = playerStringTable;
                            LoadTables();
                            OnDataChanged(EventArgs.Empty);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Virtual, so a derived control can change saving. The file name without extension must
        /// not match a built-in table; the saved file is then reloaded as a table, which becomes
        /// the variant choice or the project's table.
        /// </summary>
        protected virtual void SaveData()
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                string ext = PlayerStringTables.DefaultExt;
                dialog.DefaultExt = ext;
                dialog.Title = Zaldaren.Design.Properties.Resources.SaveLabelsFile;
                dialog.Filter = string.Format(Zaldaren.Design.Properties.Resources.TextLabelsFilterXX, ext);
                dialog.InitialDirectory = StringTables.GetNewTextLabelFolder();

                if (!Directory.Exists(dialog.InitialDirectory))
                {
                    Directory.CreateDirectory(dialog.InitialDirectory);
                }

                if (Dialog.ShowDialog(dialog) == DialogResult.OK)
                {
                    // Saving over a built-in name, such as a file named like an existing master
                    // table, is refused.
                    if (StringTables.HasBuiltInNamed(Path.GetFileNameWithoutExtension(dialog.FileName)))
                    {
                        MessageBoxEx.ShowWarning(Zaldaren.Resources.Properties.Resources.PlayerTextLabelsExistSelectUniqueName);
                        return;
                    }

                    // Keep SelectedTable the same
                    IPlayerStringTable tableToSave = IsDisplayingVariantLanguage
                        ? PlayerData.LocalizedStringTable
                        : SelectedTable;
                    // In a variant language the localized table is written, not the project's
                    // table.
                    tableToSave.SaveToFile(dialog.FileName);
                    var currentPlayerStringTable = StringTables.ReloadFromFile(dialog.FileName, playerData.FrameDefaultData);
                    // If reloading the saved file fails, the combo and selection are left as they
                    // were.
                    if (currentPlayerStringTable == null)
                    {
                        return;
                    }

                    if (IsDisplayingVariantLanguage)
                    {
                        RememberVariantTable(currentPlayerStringTable);
                    }
                    else
                    {
                        SelectedTable = currentPlayerStringTable;
                    }

                    LoadTables();
                    // After the rebuild, the entry holding exactly this instance is selected; if
                    // none holds it, the selection made by LoadTables stays.
                    SetSelectedComboTable(currentPlayerStringTable);
                }
            }
        }

        private void SetSelectedComboTable(IPlayerStringTable table)
        {
            // Matching is by reference, not by name.
            foreach (IMetroComboBoxItem item in comboBoxFiles.Items)
            {
                if (ReferenceEquals(item.Value, table))
                {
                    comboBoxFiles.SelectedItem = item;
                    return;
                }
            }
        }

        private void imageButtonLoad_Click(object sender, EventArgs e)
        {
            LoadData();
        }

        private void imageButtonSave_Click(object sender, EventArgs e)
        {
            SaveData();
        }
        #endregion

        #region Event handlers

        /// <summary>
        /// Reverts the selected text label (in the current display language) to its original
        /// source value, so dataIDValue falls back to the master table's value again.
        /// </summary>
        private void imageButtonRevert_Click(object sender, EventArgs e)
        {
            if (!(gridList.SelectedItem is GridListString selectedString))
            {
                return;
            }

            var languages = ProjectFile.Current.Project.Languages;
            string revertedId = selectedString.PlayerString.Id;
            // Removing the override for this Id and display language makes the next LoadStrings
            // fall back to the table's value through ApplyLocalizedValue.
            PlayerData.LocalizedTextLabels.Clear(languages, languages.DisplayLanguage, revertedId);

            LoadStrings();

            // Rows are new objects after the rebuild, so the reverted row is found again by Id
            // (ordinal) and reselected.
            GridListString restored = strings.FirstOrDefault(
                item => string.Equals(item.PlayerString.Id, revertedId, StringComparison.Ordinal));
            gridList.SelectedItem = restored;

            // Announces the restored value to screen readers as a completed action.
            gridList.AccessibilityObject.RaiseAutomationNotification(
                System.Windows.Forms.Automation.AutomationNotificationKind.ActionCompleted,
                System.Windows.Forms.Automation.AutomationNotificationProcessing.ImportantMostRecent,
                string.Format(Zaldaren.Design.Properties.Resources.TextLabelRevertedAnnouncement,
                              restored.PlayerString.Value));

            // Asks listeners to refresh the preview with the reverted text.
            OnUpdateTextChanges?.Invoke(this, EventArgs.Empty);
        }

        private void gridList_SelectedItemChanged(object sender, EventArgs e)
        {
            UpdateRevertButtonState();
        }

        /// <summary>
        /// Outside localizing mode, or before PlayerData is set, the button is not touched and
        /// stays as the constructor left it.
        /// </summary>
        private void UpdateRevertButtonState()
        {
            if (!IsLocalizingTextLabels || PlayerData == null)
            {
                return;
            }

            var languages = ProjectFile.Current.Project.Languages;
            // Enabled only for a string row that has an override for the display language.
            imageButtonRevert.Enabled = gridList.SelectedItem is GridListString selectedString
                                        && PlayerData.LocalizedTextLabels.HasTranslationForLanguage(languages, languages.DisplayLanguage, selectedString.PlayerString.Id);
        }

        private void comboBoxFiles_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // In a variant language, a commit while the list is closed only rebuilds the combo,
            // which reselects the recorded table and so undoes the pick. A commit with the list
            // open goes on to OnDataChanged.
            if (IsDisplayingVariantLanguage && !comboBoxFiles.DroppedDown)
            {
                // Keep the grid itself displaying the primary language; just reload
                // the combo box to reflect the newly chosen per-language table.
                LoadTables();
                return;
            }

            OnDataChanged(EventArgs.Empty);
        }

        private void OnDataChanged(EventArgs e)
        {
            // Only entries holding a PlayerStringTable act; headings are ignored and no event is
            // raised.
            if (comboBoxFiles.SelectedItem is IMetroComboBoxItem item &&
                item.Value is PlayerStringTable playerStringTable)
            {
                if (IsDisplayingVariantLanguage)
                {
                    // Choosing the table already in effect for the language (recorded, or else the
                    // project's) does nothing.
                    if (ReferenceEquals(playerStringTable, ChosenVariantTable() ?? SelectedTable))
                    {
                        return;
                    }

                    ImportVariantTable(playerStringTable);
                }
                else
                {
                    SelectedTable = playerStringTable;
                }

                // Raised after either the import or the table switch.
                StringTableDataChanged?.Invoke(this, e);
            }
        }

        /// <summary>
        /// Imports only the override values of the supplied table into the currently selected
        /// variant language, recording the chosen base table.
        /// </summary>
        private void ImportVariantTable(PlayerStringTable table)
        {
            var languages = ProjectFile.Current.Project.Languages;
            PlayerData.ImportLocalizedTextLabels(languages, languages.DisplayLanguage, table);
            RememberVariantTable(table);
            // The grid is rebuilt so the imported overrides appear, then the preview is asked to
            // refresh.
            LoadStrings();
            OnUpdateTextChanges?.Invoke(this, EventArgs.Empty);
        }

        private void gridList_RichTextBoxDisplayed(object sender, GridList.RichTextBoxDisplayedEventArgs e)
        {
            // A non-null TextControl means the editor has opened; the row's value at that moment
            // is kept for comparison.
            if (gridList.SelectedItem is GridListString && e.TextControl != null)
            {
                initialText = ((GridListString)gridList.SelectedItem).PlayerString.Value;
            }
            
            // A null TextControl means the editor has closed.
            if (e.TextControl == null)
            {
                // Raised on every close, whether or not the text changed.
                if (StringTableDirtied != null)
                {
                    StringTableDirtied(this, EventArgs.Empty);
                }

                // In the primary language the table is flagged modified once, and the combo is
                // rebuilt only that first time.
                if (!IsDisplayingVariantLanguage && !SelectedTable.Modified)
                {
                    SelectedTable.Modified = true;
                    LoadTables();
                }

                if (gridList.SelectedItem is GridListString gridString && initialText != null)
                {
                    // Committing stores the edit through the row's OnItemEvent. If "Next" was
                    // changed to "Continue", the value now differs from initialText, and listeners
                    // are told only if Validate accepts the change.
                    e.Commit();
                    if (gridString.PlayerString.Value != initialText
                        && gridString.Validate(initialText))
                    {
                        NotifyPlayerStringTextChanged(gridString.PlayerString);
                    }
                }

                // The edit may have created an override, so the revert button is re-evaluated.
                UpdateRevertButtonState();
            }
        }

        #endregion

        private void NotifyPlayerStringTextChanged(IPlayerString playerString)
        {
            if (PlayerStringTextChanged != null)
            {
                PlayerStringTextChanged(this, new PlayerStringTextChangedEventArgs(playerString));
            }
        }

        /// <summary>
        /// Hands the grid a copy of the current rows.
        /// </summary>
        IGridListItem[] IGridListGroup.GridListItems
        {
            get { return strings.ToArray(); }
        }

        public string ID
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The rows come only from the selected table, so the grid may neither add nor remove them.
        /// </summary>
        IGridListItem IGridListGroup.AddItem()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Null fonts and black colours are returned for both the default and alternate rich text
        /// styles.
        /// </summary>
        GdiFont IGridListGroup.DefaultRTFFont
        {
            get { return null; }
        }

        Color IGridListGroup.DefaultRTFColor
        {
            get { return Color.Black; }
        }

        GdiFont IGridListGroup.AlternateRTFFont
        {
            get { return null; }
        }

        Color IGridListGroup.AlternateRTFColor
        {
            get { return Color.Black; }
        }

        void IGridListGroup.RemoveItem(IGridListItem item)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// These group settings are fixed; their setters throw NotSupportedException.
        /// </summary>
        bool IGridListGroup.Randomize
        {
            get { return false; }
            set { throw new NotSupportedException(); }
        }

        int IGridListGroup.IncludeCount
        {
            get { return 0; }
            set { throw new NotSupportedException(); }
        }

        string IGridListGroup.Title
        {
            get { return string.Empty; }
            set { throw new NotSupportedException(); }
        }

        bool IGridListGroup.Expanded
        {
            get { return true; }
            set { throw new NotSupportedException(); }
        }

        // Raised when the preview should be updated with the text changes
        public event EventHandler OnUpdateTextChanges;

        /// <summary>
        /// Lets the user push text edits to the preview on demand.
        /// </summary>
        private void buttonUpdatePlayer_Click(object sender, EventArgs e)
        {
            OnUpdateTextChanges?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Each text control gets its own host, whose context menu events go to the two handlers
        /// below.
        /// </summary>
        public ITextHost GetTextHost(ITextControl textControl)
        {
            GridListTextHost gridListTextHost = new GridListTextHost(textControl);
            gridListTextHost.BeforeShowContextMenu += (_, args) => BeforeShowContextMenu(args.Value);
            gridListTextHost.AfterShowContextMenu += (_, args) => AfterShowContextMenu(args.Value);
            return gridListTextHost;
        }

        internal void BeforeShowContextMenu(ITextEditor textEditor)
        {
            // Only the grid's own text box starts an edit session around the menu; other editors
            // are left alone.
            if (ReferenceEquals(textEditor.Control, gridList.TextBox))
            {
                gridList.BeginEdit();
            }
        }

        internal void AfterShowContextMenu(ITextEditor textEditor)
        {
            // Triggers, hyperlinks and the trigger provider are cleared on every editor after the
            // menu closes.
            textEditor.TriggerProvider = null;
            textEditor.Hyperlinks = null;
            textEditor.Triggers = null;

            if (ReferenceEquals(textEditor.Control, gridList.TextBox))
            {
                // Ends the edit started in BeforeShowContextMenu and returns focus to the grid's
                // text box when it can take it.
                gridList.EndEdit();
                if (gridList.TextBox.CanFocus)
                {
                    gridList.TextBox.Focus();
                }
            }
        }

        /// <summary>
        /// One grid row per player string. Its two values are keyed to the column data IDs, and it
        /// holds the control so edits go through the control's language rules.
        /// </summary>
        private sealed class GridListString : IGridListItem
        {
            /// <summary>
            /// Must match the value column's data ID and the literal used in SelectItem.
            /// </summary>
            internal const string DataIdValue = "dataIDValue";

            private readonly StringTableControl stringTableControl;

            private readonly IPlayerStringTable owningPlayerStringTable;
            private readonly GridListItemValues values;

            public IPlayerString PlayerString { get; private set; }

            public GridListString(StringTableControl stringTableControl, IPlayerString playerString, IPlayerStringTable owner)
            {
                this.stringTableControl = stringTableControl;
                PlayerString = playerString;
                // The table the row was built from; in the primary language, edits are applied
                // through it.
                owningPlayerStringTable = owner;
                values = new GridListItemValues();
                GridListItemValue val = new GridListItemValue("dataIDName");
                val.Value = PlayerString.Description;
                values.Add(val);
                val = new GridListItemValue(DataIdValue);
                val.Value = PlayerString.Value;
                values.Add(val);
            }

            /// <summary>
            /// Shows the description as the row's text.
            /// </summary>
            public override string ToString()
            {
                return PlayerString.Description;
            }

            GridListItemValues IGridListItem.Values
            {
                get { return values; }
            }

            GridListItemLinkType IGridListItem.Link
            {
                get { return GridListItemLinkType.none; }
                set { throw new NotSupportedException(); }
            }

            /// <summary>
            /// The row's ID is the player string's Id, which the revert handler also uses to find
            /// rows.
            /// </summary>
            string IGridListItem.ID
            {
                get { return PlayerString.Id; }
            }

            bool IGridListItem.Visible
            {
                get { return true; }
                set { throw new NotSupportedException(); }
            }

            // Displays a warning dialog if trying to rename a variable to something that doesn't match what we expect
            // returns false if validation fails and we've reverted the text back to initialText
            internal bool Validate(string initialText)
            {
                // Passes when the Id supports no variables or the value still contains every
                // expected token. Otherwise the missing tokens are listed one per line in a Yes/No
                // warning.
                if (!(Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.SupportsVariables(PlayerString.Id) &&
                      !Zaldaren.Player.PlayerStrings.InfoKnownFrameDefString.ContainsExpectedVariableTokens(
                           PlayerString.Id, PlayerString.Value, out var missing)))
                {
                    return true;
                }

                // Show dialog since string no longer contains the current variable
                var result = MessageBoxEx.ShowWarning(string.Format(Design.Properties.Resources.PlayerLabelExpectedVariablesFormatString, string.Join(Environment.NewLine, missing)), MessageBoxButtons.YesNo);

                // Any answer other than Yes, including closing the dialog, writes initialText back
                // into the value cell and returns false, so no change is reported.
                if (result != DialogResult.Yes)
                {
                    // Revert changes since user did not expect the variable to no longer render
                    values.FirstOrDefault(value => value.DataID == DataIdValue).Value = initialText;

                    return false;
                }

                return true;
            }

            /// <summary>
            /// Only ValueChanged is handled; the returned string replaces PlayerString, so in a
            /// variant language the row holds a new copy while the table's string stays unchanged.
            /// </summary>
            void IGridListItem.OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values)
            {
                // A changed value is where an edit is stored. It goes through the control so the
                // current language mode decides where the value is written.
                if (eventType == GridListItemEvent.ValueChanged)
                {
                    PlayerString = stringTableControl.UpdateStringValue(owningPlayerStringTable, (PlayerString)PlayerString, val.Value.ToString());
                }
            }
        }
    }
}
