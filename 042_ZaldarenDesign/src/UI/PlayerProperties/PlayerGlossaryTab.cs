/*
 * Shows a player's glossary terms in an owner-drawn, sorted, multi-select list box, and lets the
 * user add, edit, remove, import and export them through dialogs or through an inline text box
 * placed over a selected item. Every edit changes the list items and PlayerData.Glossary.Terms
 * together, sets the change flag that SaveData turns into a dirty project, and usually ends in
 * UpdateControlsAsync, which re-enables buttons and sends the full term list to the preview tab.
 * Inline editing works as a small state machine kept in a few fields. A delayed click on an
 * already selected item opens the box over the term or the definition area. Enter or losing focus
 * commits the edit, and Escape or blank text discards it.
 */
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Design.Properties;
using Zaldaren.Drawing;
using Zaldaren.Player;
using Zaldaren.Resources;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using Zaldaren.Design.Publish.Player;

namespace Zaldaren.Design.UI.PlayerProperties
{
    using Resources = Zaldaren.Design.Properties.Resources;

    /// <summary>
    /// ToolboxItem(false) keeps the tab out of the designer toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public sealed class PlayerGlossaryTab : BasePlayerPropertiesTab
    {
        #region enums

        /// <summary>
        /// Tells which part of the selected item the inline text box is editing. While it is None,
        /// the inline box's KeyUp handler only reacts to Escape, and LostFocus does nothing.
        /// </summary>
        private enum InlineEditMode
        {
            None,
            Term,
            Definition
        }
        #endregion

        #region Constructors

        public PlayerGlossaryTab(IPlayersFactory factory) : base(factory)
        {
            InitializeComponent();
            
            buttonGlossaryEmpty.Text = Environment.NewLine + Resources.AddGlossaryTermToPlayerFrame;
            buttonGlossaryEmpty.Image = StockResources.GetSharedImage(StockImages.AddButtonImage);
            // Matching the pressed and hover colors to the list background keeps the empty-state
            // button from changing color under the mouse.
            buttonGlossaryEmpty.FlatAppearance.MouseDownBackColor = listBoxTerms.BackColor;
            buttonGlossaryEmpty.FlatAppearance.MouseOverBackColor = listBoxTerms.BackColor;
            labelAddTerms.Visible = false;

            buttonAdd.Image = StockResources.GetSharedImage(StockImages.NewNormalSmall);
            buttonEdit.Image = StockResources.GetSharedImage(StockImages.PropertiesNormal);
            buttonRemove.Image = StockResources.GetSharedImage(StockImages.DeleteNormal);
            buttonExport.Image = StockResources.GetSharedImage(StockImages.ExportNormalSmall);
            buttonImport.Image = StockResources.GetSharedImage(StockImages.ImportNormalSmall);

            buttonEdit.Tooltip = Resources.EditDotDotDot;
            buttonRemove.Tooltip = Resources.Delete;
            buttonAdd.Tooltip = Resources.AddDotDotDot;
            buttonExport.Tooltip = Resources.GlossaryExport;
            buttonImport.Tooltip = Resources.GlossaryImport;

            // The inline box starts hidden and is shown only by listBoxTerms_MouseClick after
            // IsValidClickToEnterInlineMode passes.
            textBoxGlossaryInlineEdit.Visible = false;

            buttonExport.Visible = true;
            buttonImport.Visible = true;
        }

        #endregion

        #region designer

        private PanelEx panelResources;
        private MetroLabel labelGlossary;
        private MetroToolButton buttonRemove;
        private MetroToolButton buttonAdd;
        private MetroToolButton buttonExport;
        private MetroToolButton buttonImport;
        private PlayerListBox listBoxTerms;
        private MetroToolButton buttonEdit;
        private MetroLabel labelAddTerms;
        private Button buttonGlossaryEmpty;
        private PlayerGlossaryInlineEditTextBox textBoxGlossaryInlineEdit;

        /// <summary>
        /// Builds the control tree. The empty-state button and the inline box are children of
        /// listBoxTerms, so their locations are list client coordinates, which matches the item
        /// rectangles used to place the box. OwnerDrawVariable hands row height and painting to
        /// MeasureItem and DrawItem. MultiExtended allows the multi-selection that Remove and
        /// Ctrl+A rely on. buttonAdd, labelAddTerms and buttonGlossaryEmpty all share
        /// buttonAdd_Click.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(PlayerGlossaryTab));
            panelResources = new PanelEx();
            labelAddTerms = new MetroLabel();
            buttonEdit = new MetroToolButton();
            listBoxTerms = new PlayerListBox();
            buttonRemove = new MetroToolButton();
            buttonAdd = new MetroToolButton();
            buttonExport = new MetroToolButton();
            buttonImport = new MetroToolButton();
            labelGlossary = new MetroLabel();
            textBoxGlossaryInlineEdit = new PlayerGlossaryInlineEditTextBox();
            buttonGlossaryEmpty = new Button();
            panelResources.SuspendLayout();
            listBoxTerms.SuspendLayout();
            SuspendLayout();
            // 
            // panelResources
            // 
            panelResources.Controls.Add(labelAddTerms);
            panelResources.Controls.Add(buttonEdit);
            panelResources.Controls.Add(listBoxTerms);
            panelResources.Controls.Add(buttonRemove);
            panelResources.Controls.Add(buttonAdd);
            panelResources.Controls.Add(buttonExport);
            panelResources.Controls.Add(buttonImport);
            panelResources.Controls.Add(labelGlossary);
            resources.ApplyResources(panelResources, "panelResources");
            panelResources.Name = "panelResources";
            panelResources.SizeChanged += new EventHandler(panelResources_SizeChanged);
            // 
            // labelAddTerms
            // 
            labelAddTerms.Cursor = Cursors.Hand;
            resources.ApplyResources(labelAddTerms, "labelAddTerms");
            labelAddTerms.Name = "labelAddTerms";
            labelAddTerms.Click += new EventHandler(buttonAdd_Click);
            // 
            // buttonGlossaryEmpty
            // 
            resources.ApplyResources(buttonGlossaryEmpty, "buttonGlossaryEmpty");
            buttonGlossaryEmpty.Name = "buttonGlossaryEmpty";
            buttonGlossaryEmpty.Cursor = Cursors.Hand;
            buttonGlossaryEmpty.Click += new EventHandler(buttonAdd_Click);
            // 
            // buttonEdit
            // 
            resources.ApplyResources(buttonEdit, "buttonEdit");
            buttonEdit.Name = "buttonEdit";
            buttonEdit.Click += new EventHandler(buttonEdit_Click);
            // 
            // textBoxGlossaryInlineEdit
            // 
            resources.ApplyResources(textBoxGlossaryInlineEdit, "textBoxGlossaryInlineEdit");
            textBoxGlossaryInlineEdit.Name = "textBoxGlossaryInlineEdit";
            textBoxGlossaryInlineEdit.AcceptsReturn = false;
            textBoxGlossaryInlineEdit.KeyUp += new KeyEventHandler(textBoxGlossaryInlineEdit_KeyUp);
            textBoxGlossaryInlineEdit.DoubleClick += new EventHandler(textBoxGlossaryInlineEdit_DoubleClick);
            textBoxGlossaryInlineEdit.LostFocus += new EventHandler(textBoxGlossaryInlineEdit_LostFocus);
            // 
            // listBoxTerms
            // 
            listBoxTerms.Controls.Add(buttonGlossaryEmpty);
            listBoxTerms.Controls.Add(textBoxGlossaryInlineEdit);
            resources.ApplyResources(listBoxTerms, "listBoxTerms");
            listBoxTerms.DrawMode = DrawMode.OwnerDrawVariable;
            listBoxTerms.FormattingEnabled = true;
            listBoxTerms.Name = "listBoxTerms";
            listBoxTerms.DrawItem += new DrawItemEventHandler(listBoxTerms_DrawItem);
            listBoxTerms.MeasureItem += new MeasureItemEventHandler(listBoxTerms_MeasureItem);
            listBoxTerms.SelectedIndexChanged += new EventHandler(listBoxTerms_SelectedIndexChanged);
            listBoxTerms.DoubleClick += new EventHandler(listBoxTerms_DoubleClick);
            listBoxTerms.SelectionMode = SelectionMode.MultiExtended;
            listBoxTerms.KeyUp += new KeyEventHandler(listBoxTerms_KeyUp);
            listBoxTerms.MouseClick += new MouseEventHandler(listBoxTerms_MouseClick);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(buttonRemove, "buttonRemove");
            buttonRemove.Name = "buttonRemove";
            buttonRemove.Click += new EventHandler(buttonRemove_Click);
            // 
            // buttonAdd
            // 
            resources.ApplyResources(buttonAdd, "buttonAdd");
            buttonAdd.Name = "buttonAdd";
            buttonAdd.Click += new EventHandler(buttonAdd_Click);
            // 
            // buttonExport
            // 
            resources.ApplyResources(buttonExport, "buttonExport");
            buttonExport.Name = "buttonExport";
            buttonExport.Click += new EventHandler(buttonExport_Click);
            // 
            // buttonImport
            // 
            resources.ApplyResources(buttonImport, "buttonImport");
            buttonImport.Name = "buttonImport";
            buttonImport.Click += new EventHandler(buttonImport_Click);
            // 
            // labelGlossary
            // 
            resources.ApplyResources(labelGlossary, "labelGlossary");
            labelGlossary.LabelType = MetroLabelType.Header;
            labelGlossary.Name = "labelGlossary";
            // 
            // PlayerGlossaryTab
            // 
            resources.ApplyResources(this, "$this");
            Controls.Add(panelResources);
            Name = "PlayerGlossaryTab";
            panelResources.ResumeLayout(false);
            panelResources.PerformLayout();
            listBoxTerms.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        #region fields

        /// <summary>
        /// Holds the index of the single selected item as last seen by SelectedIndexChanged, or -1
        /// when none or several are selected. A click opens inline editing only while this still
        /// matches the selection.
        /// </summary>
        private int currentSelectedIndex = -1;
        /// <summary>
        /// Smallest height given to the definition box, even when the computed space is smaller or
        /// negative.
        /// </summary>
        private const int minimumInlineEditHeight = 30;
        /// <summary>
        /// Distance from the item top to the single-line term box.
        /// </summary>
        private const int inlineEditTermYOffset = 10;
        /// <summary>
        /// Distance from the end of the term text to the multiline definition box.
        /// </summary>
        private const int inlineEditDefinitionYOffset = 24;
        /// <summary>
        /// A click that lands within this many milliseconds after the selection moved does not open
        /// the inline editor. For example, selecting at time T sets validInlineClickTime to T + 300
        /// ms.
        /// </summary>
        private const int millisecondsBeforeValidInlineClick = 300;
        private InlineEditMode inlineEditMode = InlineEditMode.None;
        private DateTime validInlineClickTime;
        /// <summary>
        /// Set only while TryInlineEditCommit runs. It stops LostFocus, which fires when the
        /// overwrite message box takes focus, from starting a second commit.
        /// </summary>
        private bool tryingInlineCommit;

        //visual constants
        private const int glossaryItemLeftPadding = 10;
        /// <summary>
        /// These paddings are shared by MeasureItem, DrawGlossaryTerm and the inline box placement.
        /// Changing one in only some of those places puts the inline box out of line with the drawn
        /// text.
        /// </summary>
        private const int glossaryItemRightPadding = 5;
        private const int glossaryItemTopPadding = 15;
        private const int glossaryItemBottomPadding = 15;
        private const int glossaryItemPaddingBetweenTermAndDefinition = 8;
        /// <summary>
        /// Horizontal inset at both ends of the separator line under unselected items.
        /// </summary>
        private const int glossaryItemLinePadding = 15;

        #endregion
      
        #region properties

        /// <summary>
        /// Reads PlayerData.Glossary on every access, so it reflects a Terms collection that was
        /// replaced by an import.
        /// </summary>
        private PlayerGlossary Glossary
        {
            get
            {
                return PlayerData.Glossary;
            }
        }

        protected override bool DataLoaded { get; set; }

        #endregion
        #region members

        /// <summary>
        /// The base call loads the player data before the list is filled from it. DataLoaded is set
        /// only after the controls and the preview have been refreshed, so a SaveData before that
        /// point does not mark the project dirty.
        /// </summary>
        public override async void LoadData()
        {
            base.LoadData(); // load playerdata
            PopulateListBoxTerms();
            await UpdateControlsAsync().ConfigureAwait(true);
            DataLoaded = true;
        }

        /// <summary>
        /// Writes nothing itself. It only marks the project dirty when data was loaded and a
        /// handler set change.
        /// </summary>
        public override void SaveData()
        {
            if (DataLoaded && this.change)
            {
                ProjectProvider.Current.MakeDirty(false);
            }
        }

        /// <summary>
        /// Rebuilds button state from the list. The empty-state button shows only with zero items,
        /// Remove needs at least one selected item, Edit needs exactly one, and Export needs any
        /// item. Each call also rebuilds the preview.
        /// </summary>
        private async Task UpdateControlsAsync()
        {
            buttonGlossaryEmpty.Visible = listBoxTerms.Items.Count == 0;

            buttonRemove.Enabled = listBoxTerms.SelectedIndex >= 0;
            buttonEdit.Enabled = listBoxTerms.SelectedItems.Count == 1;
            buttonExport.Enabled = listBoxTerms.Items.Count > 0;

            await UpdatePlayerAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// A color scheme change only needs the preview to be rebuilt from the current terms.
        /// </summary>
        public async Task UpdateTextColorAsync(IPlayerColorSchemeColor icolor)
        {
            await UpdatePlayerAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Skips the work while the control is being disposed. Otherwise it maps each term to a
        /// bwTerm (Term to Title, Definition to Text, TranslationId copied) and passes a freshly
        /// built list to the preview tab.
        /// </summary>
        public async Task UpdatePlayerAsync()
        {
            if (Disposing)
            {
                return;
            }
            await this.PreviewTab.UpdateGlossaryAsync(this.Glossary.Terms.Select(t => new bwTerm()
            {
                Title = t.Term,
                Text = t.Definition,
                TranslationId = t.TranslationId
            }).ToList()).ConfigureAwait(true);
        }

        /// <summary>
        /// Rebuilds the items from Glossary.Terms between BeginUpdate and EndUpdate. The finally
        /// block makes redrawing resume even if adding throws.
        /// </summary>
        private void PopulateListBoxTerms()
        {
            listBoxTerms.BeginUpdate();
            try
            {
                listBoxTerms.Items.Clear();
                foreach (var term in Glossary.Terms)
                {
                    listBoxTerms.Items.Add(term);
                }
                // A sorted ListBox keeps items in item-text order and also inserts later additions
                // in that order. For this reason the other handlers remove and re-add an item
                // after changing its text instead of editing it in place.
                listBoxTerms.Sorted = true;
            }
            finally
            {
                listBoxTerms.EndUpdate();
            }
            // Selects the first item when there are items but no selection, so the Edit and Remove
            // buttons have a target.
            if (listBoxTerms.Items.Count > 0 && listBoxTerms.SelectedIndex == -1)
            {
                listBoxTerms.SelectedIndex = 0;
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Asks for confirmation only when more than one term is selected. Removes the terms from
        /// both the glossary and the list, then reselects near the old position.
        /// </summary>
        private async void buttonRemove_Click(object sender, EventArgs e)
        {
            if (listBoxTerms.SelectedItems.Count > 0)
            {
                if (listBoxTerms.SelectedItems.Count > 1)
                {
                    var dResult = MessageBoxEx.Show(Resources.GlossaryMultiDeletePrompt, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                    if (dResult != DialogResult.Yes)
                    {
                        return;
                    }
                }

                // In a multi-select list, SelectedIndex is the lowest selected index.
                int selIndex = listBoxTerms.SelectedIndex;
                var terms = new PlayerGlossaryTerm[listBoxTerms.SelectedItems.Count];
                // The selection is copied first because removing items changes SelectedItems while
                // the loop runs.
                listBoxTerms.SelectedItems.CopyTo(terms, 0);

                foreach (var term in terms)
                {
                    Glossary.Terms.Remove(term);
                    listBoxTerms.Items.Remove(term);
                }
                if (listBoxTerms.Items.Count > 0)
                {
                    // Clamps the reselection to the new last item. For example, with items 0 to 4,
                    // removing 3 and 4 leaves selIndex 3 and a count of 3, so index 2 is selected.
                    if (selIndex >= listBoxTerms.Items.Count)
                    {
                        selIndex = listBoxTerms.Items.Count - 1;
                    }
                    listBoxTerms.SelectedIndex = selIndex;
                }
                await UpdateControlsAsync().ConfigureAwait(true);
                change = true;
            }
        }

        /// <summary>
        /// Also handles labelAddTerms and the empty-state button.
        /// </summary>
        private async void buttonAdd_Click(object sender, EventArgs e)
        {
            await AddTermAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Fills a blank term through the editor dialog and does nothing if the dialog is
        /// cancelled. When FindTerm reports an existing term, the user must confirm the overwrite.
        /// The new Term and Definition are then copied into the existing object, so its other
        /// properties are kept. Otherwise the new term is appended.
        /// </summary>
        private async Task AddTermAsync()
        {
            var newTerm = new PlayerGlossaryTerm();
            if (PlayerGlossaryEditor.Show(newTerm, ParentForm))
            {
                var foundTerm = Glossary.FindTerm(newTerm.Term);
                if (foundTerm != null)
                {
                    if (MessageBoxEx.Show(string.Format(Resources.TermXExistConfirm, newTerm.Term.Trim()), Resources.ConfirmOwerwrite, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }
                    foundTerm.Term = newTerm.Term;
                    foundTerm.Definition = newTerm.Definition;
                    // The existing term is re-inserted so the sorted list re-sorts and remeasures
                    // it. If it is not in the list, only the glossary data changes.
                    var selIndex = listBoxTerms.Items.IndexOf(foundTerm);
                    if (selIndex > -1)
                    {
                        listBoxTerms.BeginUpdate();
                        try
                        {
                            listBoxTerms.Items.RemoveAt(selIndex);
                            listBoxTerms.Items.Add(foundTerm);
                            listBoxTerms.SelectedItems.Clear();
                            listBoxTerms.SelectedItem = foundTerm;
                        }
                        finally
                        {
                            listBoxTerms.EndUpdate();
                        }
                    }
                }
                else
                {
                    Glossary.Terms.Add(newTerm);
                    listBoxTerms.Items.Add(newTerm);
                    listBoxTerms.SelectedItems.Clear();
                    listBoxTerms.SelectedItem = newTerm;
                }
                await UpdateControlsAsync().ConfigureAwait(true);
                change = true;
            }
        }

        private async void buttonImport_Click(object sender, EventArgs e)
        {
            await ImportGlossaryTermsAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// The dialog gets the current terms and returns null when cancelled. Otherwise the
        /// returned collection replaces the glossary's terms wholesale and the list is rebuilt from
        /// it. The success message appears only after the preview refresh.
        /// </summary>
        private async Task ImportGlossaryTermsAsync()
        {
            var newTerms = PlayerGlossaryImportDialog.Show(Glossary.Terms);
            if (newTerms == null)
            {
                return;
            }
            Glossary.Terms = newTerms;
            PopulateListBoxTerms();
            change = true;

            await UpdateControlsAsync().ConfigureAwait(true);
            MessageBoxEx.Show(this, Resources.ImportPlayerGlossarySuccess, Resources.ImportPlayerGlossary);
        }

        private void buttonExport_Click(object sender, EventArgs e)
        {
            ExportGlossaryTerms();
        }

        /// <summary>
        /// Opens the export dialog modelessly on the live Terms collection.
        /// </summary>
        private void ExportGlossaryTerms()
        {
            var exportDialog = new PlayerGlossaryExportDialog(Glossary.Terms);
            exportDialog.Show();
        }

        /// <summary>
        /// Returns null when nothing is selected. In a multi-selection, SelectedItem is the first
        /// selected item.
        /// </summary>
        private PlayerGlossaryTerm SelectedTerm
        {
            get
            {
                return listBoxTerms.SelectedItem as PlayerGlossaryTerm;
            }
            set
            {
                listBoxTerms.SelectedItem = value;
            }
        }

        /// <summary>
        /// Opens the inline editor on the term or the definition, depending on where in the
        /// selected item the click landed. The term height is measured in bold at the list's client
        /// width. A click at or above the item top plus that height plus the bottom padding edits
        /// the term, and a click lower down edits the definition. For example, with the item at
        /// Y=100 and a term height of 16, clicks up to Y=131 edit the term.
        /// </summary>
        private void listBoxTerms_MouseClick(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (!IsValidClickToEnterInlineMode(new Point(e.X, e.Y)))
            {
                return;
            }

            var selectedTerm = listBoxTerms.SelectedItem as PlayerGlossaryTerm;

            var lineHeight = 0;
            using (var graphics = CreateGraphics())
            {
                using (var fontVerify = new Font(listBoxTerms.Font, FontStyle.Bold))
                {
                    lineHeight =
                        TextRenderer
                        .MeasureText(graphics, selectedTerm.Term, fontVerify, new Size(listBoxTerms.ClientSize.Width, 0), 
                        TextFormatFlags.WordBreak)
                        .Height;
                }
            }

            var itemRectangle = listBoxTerms.GetItemRectangle(listBoxTerms.SelectedIndex);
            if (e.Y <= itemRectangle.Y + lineHeight + glossaryItemBottomPadding)
            {
                SetInlineEditBoxForTerm(selectedTerm, itemRectangle, lineHeight); //term should be in edit mode
            }
            else
            {
                SetInlineEditBoxForDefinition(selectedTerm, itemRectangle, lineHeight); //definition should be in edit mode
            }

            ShowInlineEditBox();
        }

        /// <summary>
        /// Determines whether a click enters inline edit mode: exactly one term must be selected,
        /// the click must hit that item, the item must have been selected before the click and
        /// the short delay after the selection changed must have passed.
        /// </summary>
        /// <param name="clickPoint">The point in client coordinates of the list box item click</param>
        private bool IsValidClickToEnterInlineMode(Point clickPoint)
        {
            // The count check comes first and the && chain short-circuits, so SelectedIndices[0]
            // and GetItemRectangle(SelectedIndex) are read only when exactly one item is selected.
            return listBoxTerms.SelectedItems.Count == 1
                && WasSelectedGlossaryItemClickedOn(clickPoint)
                && listBoxTerms.SelectedItem is PlayerGlossaryTerm
                && currentSelectedIndex == listBoxTerms.SelectedIndices[0]
                //timeout
                && validInlineClickTime <= DateTime.Now;
        }

        /// <summary>
        /// Hit-tests a 1x1 rectangle at the click point against the selected item's bounds.
        /// </summary>
        private bool WasSelectedGlossaryItemClickedOn(Point clickPoint)
        {
            return listBoxTerms.GetItemRectangle(listBoxTerms.SelectedIndex).IntersectsWith(
                new Rectangle(clickPoint.X, clickPoint.Y, 1, 1));
        }

        /// <summary>
        /// Puts the caret at the start without selecting any text. BringToFront draws the box above
        /// the list's other child, the empty-state button.
        /// </summary>
        private void ShowInlineEditBox()
        {
            textBoxGlossaryInlineEdit.Visible = true;
            textBoxGlossaryInlineEdit.Focus();
            textBoxGlossaryInlineEdit.SelectionStart = 0;
            textBoxGlossaryInlineEdit.SelectionLength = 0;
            textBoxGlossaryInlineEdit.BringToFront();
        }

        /// <summary>
        /// The box height is the item height minus the term height, the 8 px gap, both 15 px
        /// paddings and 1 more pixel, with a floor of 30. For example, an item 120 high with a term
        /// 16 high gives 120-16-8-15-15-1 = 65. The box sits at the item top plus the term height
        /// plus 24, and spans the item width minus 15.
        /// </summary>
        private void SetInlineEditBoxForDefinition(PlayerGlossaryTerm term, Rectangle itemRectangle, int termHeight)
        {
            var inlineEditHeight = itemRectangle.Height
                - termHeight
                - glossaryItemPaddingBetweenTermAndDefinition
                - glossaryItemTopPadding
                - glossaryItemBottomPadding
                - 1; //hack: sometimes text is cliped by 1 pixel

            textBoxGlossaryInlineEdit.Text = term.Definition;
            textBoxGlossaryInlineEdit.Multiline = true;
            textBoxGlossaryInlineEdit.Location = new Point(
                itemRectangle.X + glossaryItemLeftPadding, 
                itemRectangle.Location.Y + termHeight + inlineEditDefinitionYOffset);
            textBoxGlossaryInlineEdit.Width = itemRectangle.Width - glossaryItemLeftPadding - glossaryItemRightPadding;
            textBoxGlossaryInlineEdit.Height =  (inlineEditHeight > minimumInlineEditHeight) ? inlineEditHeight : minimumInlineEditHeight;
            inlineEditMode = InlineEditMode.Definition;
        }

        /// <summary>
        /// Single-line box at the item top plus 10, exactly as tall as the measured term text and
        /// as wide as the definition box.
        /// </summary>
        private void SetInlineEditBoxForTerm(PlayerGlossaryTerm term, Rectangle itemRectangle, int termHeight)
        {
            textBoxGlossaryInlineEdit.Text = term.Term;
            textBoxGlossaryInlineEdit.Multiline = false;
            textBoxGlossaryInlineEdit.Location = new Point(
                itemRectangle.X + glossaryItemLeftPadding,
                itemRectangle.Y + inlineEditTermYOffset);
            textBoxGlossaryInlineEdit.Width = itemRectangle.Width - glossaryItemLeftPadding - glossaryItemRightPadding;
            textBoxGlossaryInlineEdit.Height = termHeight;
            inlineEditMode = InlineEditMode.Term;
        }

        /// <summary>
        /// A new single selection restarts the click delay. Selecting none or several items resets
        /// the tracked index to -1, so the next single selection restarts the delay too. Buttons
        /// and the preview are refreshed on every change.
        /// </summary>
        private async void listBoxTerms_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (listBoxTerms.SelectedIndices.Count == 1)
            {
                if (currentSelectedIndex != listBoxTerms.SelectedIndices[0])
                {
                    validInlineClickTime = DateTime.Now.AddMilliseconds(millisecondsBeforeValidInlineClick);
                    currentSelectedIndex = listBoxTerms.SelectedIndices[0];
                }
            }
            else
            {
                currentSelectedIndex = -1;
            }

            await UpdateControlsAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Ctrl+A selects every item, with repainting deferred until EndUpdate.
        /// </summary>
        private void listBoxTerms_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.A && e.Control)
            {
                listBoxTerms.BeginUpdate();
                for (int i = 0; i < listBoxTerms.Items.Count; i++)
                {
                    listBoxTerms.SetSelected(i, true);
                }
                listBoxTerms.EndUpdate();
            }
        }

        /// <summary>
        /// Windows calls this when an item is inserted, which is another reason edited items are
        /// removed and re-added. The height is the bold term height at full width, plus the
        /// definition height at the padded width, plus 15+15+8. For example, 16 + 45 + 38 = 99.
        /// Items that are not terms keep the default height.
        /// </summary>
        private void listBoxTerms_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            var item = listBoxTerms.Items[e.Index] as PlayerGlossaryTerm;
            if (item != null)
            {
                var listClientWidth = listBoxTerms.ClientSize.Width;

                int termHeight;
                using (var boldFont = new Font(listBoxTerms.Font, FontStyle.Bold))
                {
                    termHeight = TextRenderer.MeasureText(e.Graphics, item.Term, boldFont, 
                        new Size(listClientWidth, 0), 
                        TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix).Height;
                }
                
                var defHeight = TextRenderer.MeasureText(e.Graphics, item.Definition, 
                    listBoxTerms.Font, 
                    new Size(listClientWidth - glossaryItemLeftPadding - glossaryItemRightPadding, 0), 
                    TextFormatFlags.EndEllipsis
                    | TextFormatFlags.WordEllipsis
                    | TextFormatFlags.WordBreak
                    | TextFormatFlags.NoPrefix).Height;
                // Caps the height at 255, the largest height a variable-height list box item can
                // have. Definitions too long for the capped row are cut off with an ellipsis when
                // drawn.
                e.ItemHeight = Math.Min(
                    (termHeight + defHeight + glossaryItemTopPadding + glossaryItemBottomPadding + glossaryItemPaddingBetweenTermAndDefinition), 
                    255);

                e.ItemWidth = listClientWidth;
            }
        }

        /// <summary>
        /// Skips the -1 index used when the list has no items, and skips items that are not terms.
        /// Drawing runs inside the callback that Painter gives the graphics and bounds to.
        /// </summary>
        private void listBoxTerms_DrawItem(object sender, DrawItemEventArgs e)
        {
            if (e.Index < 0)
            {
                return;
            }

            var itemObj = listBoxTerms.Items[e.Index];
            var term = itemObj as PlayerGlossaryTerm;
            if (term == null)
            {
                return;
            }

            Painter.BufferedPaintItemControlItem(e.Graphics, e.Bounds, Point.Empty, (graphics, paintBounds) =>
            {
                DrawGlossaryTerm(graphics, e.State, paintBounds, term);
            });
        }

        /// <summary>
        /// Fills the background by selection state. Draws the bold, word-wrapped term inside the
        /// padded area, then re-measures it to place the definition 8 px below it. Keeping these
        /// offsets in line with MeasureItem is what keeps the definition inside the row.
        /// </summary>
        private void DrawGlossaryTerm(
            Graphics graphics,
            DrawItemState drawItemState, 
            Rectangle itemBounds, 
            PlayerGlossaryTerm playerGlossaryTerm)
        {
            var bgColor = (drawItemState & DrawItemState.Selected) > 0
                ? MetroTheme.ColorTable.TriggerSelectedColor
                : MetroTheme.ColorTable.WindowColor;

            var textColor = (drawItemState & DrawItemState.Selected) > 0
                ? MetroTheme.ColorTable.ButtonTextColor
                : MetroTheme.ColorTable.LabelTextColor;

            using (var backgroundBrush = new SolidBrush(bgColor))
            {
                graphics.FillRectangle(backgroundBrush, itemBounds);
            }
            var paintBounds = itemBounds;
            paintBounds.Width -= glossaryItemLeftPadding + glossaryItemRightPadding;
            paintBounds.X += glossaryItemLeftPadding;
            paintBounds.Y += glossaryItemTopPadding;
            paintBounds.Height -= glossaryItemTopPadding;

            using (var boldFont = new Font(listBoxTerms.Font, FontStyle.Bold))
            {
                var termFormat = TextFormatFlags.WordBreak | TextFormatFlags.NoPrefix;
                gdi32.DrawText(
                        graphics,
                        playerGlossaryTerm.Term,
                        boldFont,
                        paintBounds,
                        textColor,
                        termFormat);

                //get y end bound of term
                var termHeight = TextRenderer.MeasureText(graphics, playerGlossaryTerm.Term, boldFont, paintBounds.Size, termFormat).Height;

                // For example, for bounds Y=0, Height=99 and a term 16 high, the definition starts
                // at 15+16+8 = 39 with a height of 84-39 = 45, the same 45 that MeasureItem
                // allowed.
                paintBounds.Y = paintBounds.Y + termHeight + glossaryItemPaddingBetweenTermAndDefinition;
                paintBounds.Height -= termHeight + glossaryItemPaddingBetweenTermAndDefinition + glossaryItemBottomPadding;

                gdi32.DrawText(
                    graphics,
                    playerGlossaryTerm.Definition,
                    listBoxTerms.Font,
                    paintBounds,
                    textColor,
                    TextFormatFlags.EndEllipsis
                    | TextFormatFlags.WordEllipsis
                    | TextFormatFlags.WordBreak
                    | TextFormatFlags.NoPrefix);
            }

            //line
            if ((drawItemState & DrawItemState.Selected) == 0)
            {
                using (var nonSelectedLinePen = new Pen(Color.LightGray))
                {
                    // The separator lies on the item's last pixel row, so it stays inside the
                    // item's own bounds.
                    graphics.DrawLine(
                        nonSelectedLinePen,
                        glossaryItemLinePadding, itemBounds.Height + itemBounds.Y - 1,
                        itemBounds.Width - glossaryItemLinePadding, itemBounds.Height + itemBounds.Y - 1);
                }
            }
        }
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            EditGlossaryTerm();
        }

        /// <summary>
        /// Edits a copy, so cancelling the dialog leaves the selected term untouched. Callers reach
        /// this only with a term selected: the Edit button needs exactly one selection, and a
        /// double click routes here only when SelectedTerm is not null.
        /// </summary>
        private void EditGlossaryTerm()
        {
            var term = SelectedTerm;
            var newTerm = new PlayerGlossaryTerm()
            {
                Term = term.Term,
                Definition = term.Definition,
                TranslationGuid = term.TranslationGuid
            };
            if (PlayerGlossaryEditor.Show(newTerm, ParentForm))
            {
                var foundTerm = Glossary.FindTerm(newTerm.Term);
                // The identity check excludes the edited term itself, so keeping the same text
                // asks nothing.
                if (foundTerm != null && foundTerm != SelectedTerm)
                {
                    if (MessageBoxEx.Show(string.Format(Resources.TermXExistConfirm, newTerm.Term), Resources.ConfirmOwerwrite, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) != DialogResult.Yes)
                    {
                        return;
                    }
                    Glossary.Terms.Remove(foundTerm);
                    listBoxTerms.Items.Remove(foundTerm);
                }
                // The copy replaces the original object in both collections. Re-adding it also
                // places it in sorted order.
                Glossary.Terms.Remove(term);
                listBoxTerms.Items.Remove(term);

                Glossary.Terms.Add(newTerm);
                listBoxTerms.Items.Add(newTerm);
                listBoxTerms.SelectedItem = newTerm;
                change = true;
            }
        }

        /// <summary>
        /// With no selection a double click adds a term; otherwise it edits the first selected term
        /// in the dialog.
        /// </summary>
        private async void listBoxTerms_DoubleClick(object sender, EventArgs e)
        {
            if (SelectedTerm == null)
            {
                await AddTermAsync().ConfigureAwait(true);
            }
            else
            {
                EditGlossaryTerm();
            }
        }

        /// <summary>
        /// Centers the label over the list box. For example, with Left=10, Width=300 and a label
        /// width of 100, x = 10 + 100 = 110.
        /// </summary>
        private void panelResources_SizeChanged(object sender, EventArgs e)
        {
            labelAddTerms.Location = new Point(listBoxTerms.Left + (listBoxTerms.Width - labelAddTerms.Width) / 2,
                listBoxTerms.Top + (listBoxTerms.Height - labelAddTerms.Height) / 2);
        }
        #endregion

        #region BasePropertiesTab

        public override string ActiveTabString
        {
            get
            {
                return Resources.Tabglossary;
            }
        }
        #endregion

        #region inline edit implementation

        /// <summary>
        /// Escape always closes the box without saving. Plain Enter commits non-blank text and
        /// discards blank text. Alt+Enter or Shift+Enter in definition mode inserts a line break at
        /// the caret instead of committing.
        /// </summary>
        private void textBoxGlossaryInlineEdit_KeyUp(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
            {
                DisableInlineEditMode();
                e.SuppressKeyPress = true;
                return;
            }

            if (inlineEditMode == InlineEditMode.None)
            {
                return;
            }

            if (e.KeyCode == Keys.Enter)
            {
                //hide enter keydown sound
                e.SuppressKeyPress = true;

                if ((e.Alt || e.Shift)
                    && inlineEditMode == InlineEditMode.Definition)
                {
                    //Windows doesn't support shift-enter/alt-enter to add a new line in multi-line textbox
                    //adding CRLF at caret position manually and resetting caret
                    
                    var originalDefinition = textBoxGlossaryInlineEdit.Text;
                    // For example, with text "abc" and the caret at 1, the text becomes "a", a new
                    // line, then "bc", and the caret moves past the inserted line break.
                    var caretPosition = textBoxGlossaryInlineEdit.SelectionStart;

                    //insert new line
                    textBoxGlossaryInlineEdit.Text =
                        originalDefinition.Substring(0, caretPosition)
                        + Environment.NewLine
                        + originalDefinition.Substring(caretPosition);

                    //move caret
                    textBoxGlossaryInlineEdit.SelectionStart = caretPosition + Environment.NewLine.Length;

                    //scroll the caret into view
                    textBoxGlossaryInlineEdit.ScrollToCaret();
                    return;
                }

                //normal enter key - check for edit validation before close edit box
                var term = listBoxTerms.SelectedItem as PlayerGlossaryTerm;
                if (term == null)
                {
                    return;
                }

                //validate text
                if (IsInlineEditTextValid())
                {
                    TryInlineEditCommit(term);
                }
                else
                {
                    DisableInlineEditMode();
                }
            }
        }

        /// <summary>
        /// Writes the box text directly into the selected term. The finally block clears
        /// tryingInlineCommit on every return path. Returns false only when the user declines to
        /// overwrite a duplicate; in that case the box stays open and the mode is unchanged.
        /// </summary>
        private bool TryInlineEditCommit(PlayerGlossaryTerm term)
        {
            try
            {
                tryingInlineCommit = true;

                if (inlineEditMode == InlineEditMode.Term)
                {
                    //check dupe
                    var matchingTerm = Glossary.FindTerm(textBoxGlossaryInlineEdit.Text);
                    // A different term with the same text is removed from both the glossary and
                    // the list once the user confirms.
                    if (matchingTerm != null && listBoxTerms.SelectedItem != matchingTerm)
                    {
                        if (!InlineEditAllowTermOverwrite(matchingTerm.Term))
                        {
                            return false;
                        }

                        Glossary.Terms.Remove(matchingTerm);
                        listBoxTerms.Items.Remove(matchingTerm);
                    }
                    term.Term = textBoxGlossaryInlineEdit.Text;
                }
                else //definition
                {
                    term.Definition = textBoxGlossaryInlineEdit.Text;
                }

                // Hides the box before the list is changed. The item is then re-added so its sort
                // position and row height follow the new text.
                DisableInlineEditMode();

                //resort since term might have changed
                listBoxTerms.Items.Remove(term);
                listBoxTerms.Items.Add(term);
                listBoxTerms.SelectedItem = term;
                change = true;
                return true;
            }
            finally
            {
                tryingInlineCommit = false;
            }
        }

        /// <summary>
        /// Returns without waiting for the re-attach. The KeyUp handler is detached while the modal
        /// box is open. A thread-pool task waits 250 ms and re-attaches the handler on the UI
        /// thread through Invoke, so a key released during or just after the dialog is not handled
        /// as an inline edit key.
        /// </summary>
        private bool InlineEditAllowTermOverwrite(string matchingTerm)
        {
            //detach key handling while the message box is shown and
            //re-attach it shortly after the message box is closed

            textBoxGlossaryInlineEdit.KeyUp -= textBoxGlossaryInlineEdit_KeyUp;
            var result = MessageBoxEx.Show(string.Format(Resources.TermXExistConfirm, matchingTerm.Trim()),
                Resources.ConfirmOwerwrite, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);

            Task.Run(() =>
            {
                Task.Delay(250).Wait();
                Invoke(new System.Windows.Forms.MethodInvoker(() =>
                {
                    textBoxGlossaryInlineEdit.KeyUp += textBoxGlossaryInlineEdit_KeyUp;
                }));
            });

            return result == DialogResult.Yes;
        }

        /// <summary>
        /// Closes the inline box without saving, then behaves like a double click on the list,
        /// which edits the selected term in the dialog.
        /// </summary>
        private void textBoxGlossaryInlineEdit_DoubleClick(object sender, EventArgs e)
        {
            DisableInlineEditMode();
            listBoxTerms_DoubleClick(sender, e); //enter add 
        }

        /// <summary>
        /// Commits when focus leaves the box with valid text and discards blank text. If the user
        /// refused an overwrite, focus returns to the box so editing can continue.
        /// </summary>
        private void textBoxGlossaryInlineEdit_LostFocus(object sender, EventArgs e)
        {
            //ignore lost focus when losing focus to the message box
            if (inlineEditMode == InlineEditMode.None || tryingInlineCommit)
            {
                return;
            }

            if (!IsInlineEditTextValid())
            {
                DisableInlineEditMode(); //discard edits
                return;
            }

            if (!TryInlineEditCommit(listBoxTerms.SelectedItem as PlayerGlossaryTerm))
            {
                //showing a message box loses focus, need to put it back
                textBoxGlossaryInlineEdit.Focus();
            }
        }

        /// <summary>
        /// The mode is reset before the box is hidden. Hiding the focused box raises LostFocus,
        /// which then sees None and returns instead of committing.
        /// </summary>
        private void DisableInlineEditMode()
        {
            inlineEditMode = InlineEditMode.None;
            textBoxGlossaryInlineEdit.Visible = false;
        }

        /// <summary>
        /// Text that is null, empty or only whitespace, such as "   ", is invalid, and the callers
        /// discard the edit in that case.
        /// </summary>
        private bool IsInlineEditTextValid()
        {
            return !string.IsNullOrWhiteSpace(textBoxGlossaryInlineEdit.Text);
        }

        #endregion
    }

}
