/*
 * Shows a resizable dialog that lists video files for batch encoding and pairs each source path
 * with an editable output name ending in .flv. The constructor wraps the given paths in
 * SourceFileOutputFile rows held by one SourceFileOutputFileGroup. The GridList reads that group
 * to draw three columns: file name, output name and a delete button. Rows are added through the
 * Add Files picker and removed by the delete button or the Enter key, but the first row is never
 * removed. Renames are committed when the grid editor loses focus or OK is clicked, and callers
 * read the results through SourceFiles and OutputNames.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Zaldaren.Windows.Forms;
using Zaldaren.IO;
using Zaldaren.Video.Encoding;

namespace Zaldaren.Common.Video.Encoding.UI {
    public class BatchEncodingDialog : BaseDialogForm {
        /// <summary>
        /// Column data IDs that tie each GridListColumn built in the constructor to the matching
        /// GridListItemValue produced by SourceFileOutputFile.Values, and that event handlers test
        /// to tell which cell was touched.
        /// </summary>
        private static readonly string VIDEOFILE_ID = "videoFile";
        private static readonly string OUTPUTFILE_ID = "outputFile";
        private static readonly string DELETE_ID = "deleteFile";

        private SourceFileOutputFileGroup sourceOutputGroup;
        /// <summary>
        /// Set by gridList_RichTextBoxDisplayed; OnItemEvent ignores focus-lost events while this
        /// is false so no rename is applied when no editor is showing.
        /// </summary>
        private bool textBoxVisible = false;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private GridList gridList;
        private ZaldarenButton zaldarenButtonAddFiles;
        private Label labelSettings;

        /// <summary>
        /// Returns the full source paths in grid order, one per row, as a fresh array on each call.
        /// </summary>
        public string[] SourceFiles {
            get {
                string[] sf = new string[this.sourceOutputGroup.SourceFileOutputFileCollection.Count];
                for (int i = 0; i < this.sourceOutputGroup.SourceFileOutputFileCollection.Count; ++i) {
                    sf[i] = (this.sourceOutputGroup.SourceFileOutputFileCollection[i] as SourceFileOutputFile).SourceFile;
                }
                return sf;
            }
        }

        /// <summary>
        /// Returns bare output names in grid order: Path.GetFileNameWithoutExtension drops the .flv
        /// the rows always carry, so a row showing "clip.flv" yields "clip".
        /// </summary>
        public string[] OutputNames {
            get {
                string[] sf = new string[this.sourceOutputGroup.SourceFileOutputFileCollection.Count];
                for (int i = 0; i < this.sourceOutputGroup.SourceFileOutputFileCollection.Count; ++i) {
                    sf[i] = Path.GetFileNameWithoutExtension((this.sourceOutputGroup.SourceFileOutputFileCollection[i] as SourceFileOutputFile).OutputFile);
                }
                return sf;
            }
        }

        /// <summary>
        /// Lets gridList_Enter push the first focus arrival on the grid over to the Add Files
        /// button; OnLoad sets it again each time the form loads.
        /// </summary>
        private bool firstLoad = true;
        /// <summary>
        /// outputNames is indexed in step with sourceFiles, so it must have at least as many
        /// entries. The row built from sourceFiles[0] is marked as the initial file.
        /// </summary>
        public BatchEncodingDialog(string[] sourceFiles, string[] outputNames) {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            
            // Help file index
            this.HelpIndex = (int)HelpCenterTopicType.BatchEncoding;

            GridListColumn captionCol = new GridListColumn("Video", VIDEOFILE_ID, GridListItemDisplayType.Text, 200, true);
            // Row-number prefixes make the first row read "1. name" in both text columns.
            captionCol.PrefixRowNumber = true;
            captionCol.PrefixRowNumberDelimiter = ". ";
            GridListColumn numCol = new GridListColumn("Output File (Click to Rename)", OUTPUTFILE_ID, GridListItemDisplayType.EditableText, 200, true);
            numCol.PrefixRowNumber = true;
            numCol.PrefixRowNumberDelimiter = ". ";
            GridListColumn deleteCol = new GridListColumn("", DELETE_ID, GridListItemDisplayType.Button, 20, false);
            deleteCol.ButtonImage = Properties.Resources.Audio_Delete_16X16;
            this.gridList.Columns = new GridListColumn[] { captionCol, numCol, deleteCol };
            this.gridList.ShowHeader = true;
            this.gridList.AllowMultiSelect = true;
            this.gridList.Appearance.ItemFont = new Font("Tahoma", 8.25f, FontStyle.Regular, GraphicsUnit.Point, ((System.Byte)(0)));
            this.gridList.Enter += new EventHandler(gridList_Enter);
            this.gridList.RichTextBoxDisplayed += new GridList.RichTextBoxDisplayedEventHandler(gridList_RichTextBoxDisplayed);
            this.gridList.EnterPressed += new EventHandler(gridList_EnterPressed);

            ArrayList sofArray = new ArrayList();

            for (int i = 0; i < sourceFiles.Length; ++i) {
                sofArray.Insert(i, new SourceFileOutputFile(sourceFiles[i], outputNames[i], this, sofArray, (i == 0)));
            }

            // The group copies these rows into its own list rather than keeping sofArray, so later
            // Add and Delete calls never touch sofArray.
            this.sourceOutputGroup = new SourceFileOutputFileGroup(sofArray, this);
            this.gridList.ShowScrollbar = true;
            // Replaces the designer's AllowDragDrop value, so rows can't be reordered by dragging.
            this.gridList.AllowDragDrop = false;
            this.gridList.Group = this.sourceOutputGroup;
            this.gridList.UpdateGrid();
        }

        /// <summary>
        /// Removes every selected row, matching rows by source path through a probe object whose
        /// Equals compares only SourceFile. The test is index &gt; 0, so the row at position 0 is
        /// skipped even when selected, while Delete itself would accept index 0.
        /// </summary>
        private void DeleteItems() {
            foreach (IGridListItem sofItem in this.gridList.SelectedItems) {
                string fileName = sofItem.ID;
                SourceFileOutputFile sfOf = new SourceFileOutputFile(fileName, "", null, null, false);
                int index = this.sourceOutputGroup.SourceFileOutputFileCollection.IndexOf(sfOf);
                if (index > 0) {
                    this.sourceOutputGroup.Delete(sfOf);
                }
            }
            this.gridList.UpdateGrid();
        }
        protected override void OnSizeChanged(EventArgs e) {
            base.OnSizeChanged(e);

            if (this.gridList != null) {
                // Keeps fixed margins around the grid; at the minimum form size of 600x350 this
                // gives 484x170, the size set in InitializeComponent. The null check skips
                // resizing while the grid has not been created yet.
                this.gridList.Size = new Size(this.Size.Width - 116, this.Size.Height - 180);
            }
        }
        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);
            this.firstLoad = true;
            // Puts initial focus on Add Files rather than the grid.
            this.ActiveControl = this.zaldarenButtonAddFiles;
        }

        private void zaldarenButtonAddFiles_Click(object sender, EventArgs e) {
            using (OpenFileDialog dlg = new OpenFileDialog()) {
                dlg.Multiselect = true;

                // Starts the picker in the folder saved after the last successful pick, falling
                // back to the user's Documents folder when none is stored or the folder is gone.
                string sDefaultMediaLocation = RegistrySettings.ReadRegistryValue(RegistrySettings.RegistryPath, "DefaultVideoLocation");

                string sFilter = "";

                if (!string.IsNullOrEmpty(sDefaultMediaLocation) && Directory.Exists(sDefaultMediaLocation)) {
                    dlg.InitialDirectory = sDefaultMediaLocation;
                }
                else {
                    dlg.InitialDirectory = Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                }
                // Any failure reading the configured filter, such as a missing key, falls back to
                // an all-files filter; the finally block applies whichever value ended up in
                // sFilter.
                try {
                    sFilter = AssemblySettings.GetConfig()["VideoFileFilter"].ToString();
                }
                catch {
                    sFilter = "All Files (*.*) | *.*";
                }
                finally {
                    dlg.Filter = sFilter;
                }

                if (VisualStyles.Dialog.ShowDialog(dlg) == DialogResult.OK) {
                    foreach (string browseFile in dlg.FileNames) {
                        // Each new row's output name defaults to the picked file name without
                        // extension, and the constructor adds .flv; Add drops files whose path is
                        // already listed, leaving that row's renamed output as it was.
                        SourceFileOutputFile sfof = new SourceFileOutputFile(browseFile, Path.GetFileNameWithoutExtension(browseFile), this, this.sourceOutputGroup.SourceFileOutputFileCollection, false);
                        this.sourceOutputGroup.Add(sfof);
                    }
                    this.gridList.UpdateGrid();
                    // With several files picked, FileName is the first of them, so its folder is
                    // saved for next time.
                    RegistrySettings.WriteRegistryValue(RegistrySettings.RegistryPath, "DefaultVideoLocation", Path.GetDirectoryName(dlg.FileName));
                }
            }
        }

        /// <summary>
        /// Commits a rename still being typed when OK is pressed, but only when the selected cell
        /// is in the output column. An illegal name is dropped here without a warning, leaving the
        /// old output name in place.
        /// </summary>
        private void okButton_Click(object sender, EventArgs e) {
            string val = this.gridList.TextBox.Text;
            if (this.gridList.SelectedItem != null) {
                if (this.gridList.SelectedColumn == null || this.gridList.SelectedColumn.DataID != OUTPUTFILE_ID) {
                    return;
                }
                SourceFileOutputFile sfOf = new SourceFileOutputFile(this.gridList.SelectedItem.ID, "", null, null, false);
                int index = this.sourceOutputGroup.SourceFileOutputFileCollection.IndexOf(sfOf);
                if (index >= 0) {
                    SourceFileOutputFile s = this.sourceOutputGroup.SourceFileOutputFileCollection[index] as SourceFileOutputFile;
                    if (!val.EndsWith(".flv", StringComparison.CurrentCultureIgnoreCase)) {
                        val += ".flv";
                    }
                    if (FileHelper.IsLegalName(val)) {
                        s.OutputFile = val;
                    }
                }
            }
        }

        /// <summary>
        /// Tracks whether the grid's edit box is showing, for OnItemEvent to check.
        /// </summary>
        private void gridList_RichTextBoxDisplayed(object sender, GridList.RichTextBoxDisplayedEventArgs e) {
            if (e.RichTextBox != null) {
                this.textBoxVisible = true;
            }
            else {
                this.textBoxVisible = false;
            }
        }

        /// <summary>
        /// Only the first time the grid takes focus after loading is focus sent back to Add Files;
        /// after that the grid keeps focus normally.
        /// </summary>
        private void gridList_Enter(object sender, EventArgs e) {
            if (this.firstLoad) {
                this.ActiveControl = this.zaldarenButtonAddFiles;
                this.firstLoad = false;
            }
        }
        /// <summary>
        /// Pressing Enter in the grid deletes the selected rows, with the same first-row exception
        /// as DeleteItems.
        /// </summary>
        private void gridList_EnterPressed(object sender, EventArgs e) {
            this.DeleteItems();
        }
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            Zaldaren.Windows.Forms.GridListAppearance gridListAppearance1 = new Zaldaren.Windows.Forms.GridListAppearance();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BatchEncodingDialog));
            this.gridList = new Zaldaren.Windows.Forms.GridList();
            this.zaldarenButtonAddFiles = new Zaldaren.Windows.Forms.ZaldarenButton();
            this.labelSettings = new System.Windows.Forms.Label();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            this.bottomPanel.Location = new System.Drawing.Point(0, 275);
            this.bottomPanel.Size = new System.Drawing.Size(594, 43);
            this.bottomPanel.TabIndex = 2;
            // 
            // cancelButton
            // 
            this.cancelButton.Location = new System.Drawing.Point(506, 10);
            // 
            // okButton
            // 
            this.okButton.Location = new System.Drawing.Point(425, 10);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // 
            // informationPanel
            // 
            this.informationPanel.Content = "Encode multiple videos using the same settings";
            this.informationPanel.Size = new System.Drawing.Size(594, 66);
            this.informationPanel.Title = "Batch Encoding";
            // 
            // learnMoreLabel
            // 
            this.learnMoreLabel.Size = new System.Drawing.Size(411, 24);
            this.learnMoreLabel.Text = "Learn more about batch encoding";
            this.learnMoreLabel.Visible = true;
            this.learnMoreLabel.TabStop = true;
            this.learnMoreLabel.TabIndex = 3;
            // 
            // gridList
            // 
            this.gridList.AllowDragDrop = true;
            this.gridList.AllowDrop = true;
            this.gridList.AllowMultiSelect = true;
            gridListAppearance1.EvenRowColor = System.Drawing.Color.FromArgb(((System.Byte)(247)), ((System.Byte)(248)), ((System.Byte)(250)));
            gridListAppearance1.OddRowColor = System.Drawing.Color.White;
            this.gridList.Appearance = gridListAppearance1;
            this.gridList.CausesValidation = false;
            this.gridList.Columns = null;
            this.gridList.DisplayCountMode = Zaldaren.Windows.Forms.GridListDisplayCount.Counts;
            this.gridList.EditableGroupHeaders = true;
            this.gridList.FixedRowCount = 0;
            this.gridList.Group = null;
            this.gridList.InMouseUp = false;
            this.gridList.LastGroupLocked = false;
            this.gridList.Location = new System.Drawing.Point(8, 75);
            this.gridList.LockedLastGroupCheckText = "Display Quiz Results";
            this.gridList.Name = "gridList";
            this.gridList.NumberingStyle = Zaldaren.Windows.Forms.GridListNumberingStyle.AoneBone;
            this.gridList.OverrideUndoRedo = false;
            this.gridList.Padding = new System.Windows.Forms.Padding(2);
            this.gridList.Project = null;
            this.gridList.RowHeight = 23;
            this.gridList.SelectedGroup = null;
            this.gridList.SelectedItem = null;
            this.gridList.SelectedItems = ((Zaldaren.Windows.Forms.GridListItemCollection)(resources.GetObject("gridList.SelectedItems")));
            this.gridList.ShowGroupIncludeCombo = false;
            this.gridList.ShowGroupIncludeOption = false;
            this.gridList.ShowHeader = true;
            this.gridList.ShowItemLinks = true;
            this.gridList.ShowScrollbar = true;
            this.gridList.Size = new System.Drawing.Size(484, 170);
            this.gridList.SmallListMode = false;
            this.gridList.SpellChecker = null;
            this.gridList.SuspendUpdates = false;
            this.gridList.TabIndex = 1;
            this.gridList.Text = "gridList1";
            this.gridList.UseFixedRowCount = false;
            // 
            // zaldarenButtonAddFiles
            // 
            this.zaldarenButtonAddFiles.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.zaldarenButtonAddFiles.BackColor = System.Drawing.Color.White;
            this.zaldarenButtonAddFiles.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.zaldarenButtonAddFiles.Location = new System.Drawing.Point(506, 75);
            this.zaldarenButtonAddFiles.Name = "zaldarenButtonAddFiles";
            this.zaldarenButtonAddFiles.Size = new System.Drawing.Size(75, 24);
            this.zaldarenButtonAddFiles.TabIndex = 0;
            this.zaldarenButtonAddFiles.Text = "Add Files";
            this.zaldarenButtonAddFiles.UseVisualStyleBackColor = true;
            this.zaldarenButtonAddFiles.Click += new System.EventHandler(this.zaldarenButtonAddFiles_Click);
            // 
            // labelSettings
            // 
            this.labelSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.labelSettings.AutoSize = true;
            this.labelSettings.BackColor = System.Drawing.Color.Transparent;
            this.labelSettings.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSettings.Location = new System.Drawing.Point(13, 254);
            this.labelSettings.Name = "labelSettings";
            this.labelSettings.Size = new System.Drawing.Size(389, 13);
            this.labelSettings.TabIndex = 4;
            this.labelSettings.Text = "Crop, volume, brightness, contrast and logo settings will be applied to all video" +
                "s";
            // 
            // BatchEncodingDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(594, 318);
            this.Controls.Add(this.labelSettings);
            this.Controls.Add(this.zaldarenButtonAddFiles);
            this.Controls.Add(this.gridList);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.MaximumSize = new System.Drawing.Size(1200, 700);
            this.MinimumSize = new System.Drawing.Size(600, 350);
            this.Name = "BatchEncodingDialog";
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.Text = "Batch Encoding";
            this.Controls.SetChildIndex(this.gridList, 0);
            this.Controls.SetChildIndex(this.zaldarenButtonAddFiles, 0);
            this.Controls.SetChildIndex(this.labelSettings, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.Controls.SetChildIndex(this.informationPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// One grid row: a source path and its output file name. The row's identity is the source
        /// path, which it returns as ID and compares in Equals.
        /// </summary>
        class SourceFileOutputFile : IGridListItem {
            private BatchEncodingDialog parentDialog;
            private string sourceFile;
            private string outputFile;
            /// <summary>
            /// Marks the row made from the first constructor path; it gets an empty delete cell
            /// instead of a button.
            /// </summary>
            private bool initialFile;
            private ArrayList list;

            public string SourceFile {
                get { return this.sourceFile; }
                set { this.sourceFile = value; }
            }

            public string OutputFile {
                get { return this.outputFile; }
                set { this.outputFile = value; }
            }

            /// <summary>
            /// outputFile must not be null, because EndsWith is called on it. A name lacking .flv
            /// in any letter case gets it appended, so "clip" becomes "clip.flv" while "Clip.FLV"
            /// is left unchanged.
            /// </summary>
            public SourceFileOutputFile(string sourceFile, string outputFile, BatchEncodingDialog parentDialog, ArrayList list, bool initialFile) {
                this.sourceFile = sourceFile;
                this.outputFile = outputFile;
                this.parentDialog = parentDialog;
                this.initialFile = initialFile;
                this.list = list;

                if (!this.outputFile.EndsWith(".flv", StringComparison.InvariantCultureIgnoreCase)) {
                    this.outputFile += ".flv";
                }
            }

            #region IGridListItem Members

            /// <summary>
            /// Builds a new set of three cell values on every read: the source file name without
            /// its folder, the current output name, and the delete cell, which holds true for
            /// ordinary rows and an empty string for the initial row.
            /// </summary>
            public GridListItemValues Values {
                get {
                    GridListItemValues vals = new GridListItemValues();

                    GridListItemValue captionValue = new GridListItemValue(VIDEOFILE_ID);
                    {
                        string caption = System.IO.Path.GetFileName(this.sourceFile);
                        captionValue.Value = caption;
                    }
                    vals.Add(captionValue);

                    GridListItemValue numValue = new GridListItemValue(OUTPUTFILE_ID);
                    {
                        string val = (string)this.outputFile;
                        numValue.Value = val;
                    }
                    vals.Add(numValue);

                    GridListItemValue deleteValue = new GridListItemValue(DELETE_ID);
                    if (!(this.initialFile)) {
                        deleteValue.Value = !(this.initialFile);
                    }
                    else {
                        deleteValue.Value = "";
                    }
                    vals.Add(deleteValue);

                    return vals;
                }
            }

            public Zaldaren.Enums.GridListItemLinkType Link {
                get { return Zaldaren.Enums.GridListItemLinkType.none; }
                set { throw new NotSupportedException(); }
            }

            public string ID {
                get { return this.SourceFile; }
            }

            public bool Visible {
                get { return true; }
                set { throw new NotSupportedException(); }
            }

            /// <summary>
            /// For a focus-lost event in the output column, the edit is handled only while the
            /// editor is visible and placed in its parent. If the edit box has no parent, the cell
            /// is reset to the stored name. Otherwise the text gets .flv appended if needed and is
            /// checked with FileHelper.IsLegalName. An illegal name shows a warning and reverts to
            /// the previous name, and the cell and the stored name are then set to the same value.
            /// </summary>
            public void OnItemEvent(GridListItemValue val, GridListItemEvent eventType, params object[] values) {
                if (eventType == GridListItemEvent.FocusLost && val.DataID == OUTPUTFILE_ID) {
                    if (!(this.parentDialog.textBoxVisible)) {
                        return;
                    }

                    if (this.parentDialog.gridList.TextBox.Parent == null) {
                        val.Value = (string)this.OutputFile;
                        return;
                    }
                    else if (this.parentDialog.gridList.TextBox.Parent != null && !(this.parentDialog.gridList.TextBox.Parent.Controls.Contains(this.parentDialog.gridList.TextBox))) {
                        return;
                    }
                    string newVal = (string)val.Value;
                    if (!newVal.EndsWith(".flv", StringComparison.CurrentCultureIgnoreCase)) {
                        newVal += ".flv";
                    }

                    if (!FileHelper.IsLegalName(newVal)) {
                        MessageBoxEx.ShowWarning(string.Format(Properties.Resources.ERROR_FILE_INVALID, newVal), MessageBoxButtons.OK);
                        newVal = this.OutputFile;
                    }
                    val.Value = newVal;
                    this.OutputFile = newVal;
                }
                else if (eventType == GridListItemEvent.ButtonClick && val.DataID == DELETE_ID) {
                    // Deletes all currently selected rows, not just the row whose button was
                    // clicked.
                    this.parentDialog.DeleteItems();
                }
            }
            #endregion

            /// <summary>
            /// Two rows are equal when they have the same runtime type and identical SourceFile
            /// strings; the comparison is case-sensitive, so paths differing only in letter case
            /// count as different rows. The output name is ignored, which lets IndexOf and Contains
            /// find rows using probe objects.
            /// </summary>
            public override bool Equals(object obj) {
                if (obj == null) {
                    return false;
                }

                if (this.GetType() != obj.GetType()) {
                    return false;
                }

                SourceFileOutputFile other = (SourceFileOutputFile)obj;

                if (!object.Equals(this.SourceFile, other.SourceFile)) {
                    return false;
                }
                return true;
            }
            /// <summary>
            /// Hashes only SourceFile to agree with Equals; it throws if SourceFile is null.
            /// </summary>
            public override int GetHashCode() {
                return this.SourceFile.GetHashCode();
            }
        }
        /// <summary>
        /// The single group the grid displays, holding all rows in display order. Rows are added
        /// and removed only through Add and Delete, since AddItem and RemoveItem throw.
        /// </summary>
        class SourceFileOutputFileGroup : IGridListGroup {
            private ArrayList sourceFileOutputFiles;
            private BatchEncodingDialog parentDialog;

            public ArrayList SourceFileOutputFileCollection {
                get { return this.sourceFileOutputFiles; }
            }
            /// <summary>
            /// Rebuilds each incoming row so it is bound to parentDialog and only the first
            /// position is marked initial. The rows are stored in a new list, while each rebuilt
            /// row's list field still refers to the incoming list.
            /// </summary>
            public SourceFileOutputFileGroup(ArrayList sourceFileOutputFiles, BatchEncodingDialog parentDialog) {
                this.sourceFileOutputFiles = new ArrayList();
                this.parentDialog = parentDialog;

                for (int i = 0; i < sourceFileOutputFiles.Count; ++i) {
                    SourceFileOutputFile sfOf = sourceFileOutputFiles[i] as SourceFileOutputFile;
                    this.sourceFileOutputFiles.Insert(i, new SourceFileOutputFile(sfOf.SourceFile, sfOf.OutputFile, parentDialog, sourceFileOutputFiles, (i == 0)));
                }
            }

            #region IGridListGroup Members
            public IGridListItem[] GridListItems {
                get {
                    // Returns a snapshot array in list order, so later Add or Delete calls don't
                    // change an array already handed to the grid.
                    return (SourceFileOutputFile[])this.sourceFileOutputFiles.ToArray(typeof(SourceFileOutputFile));
                }
            }
            public IGridListItem AddItem() {
                throw new NotSupportedException();
            }

            /// <summary>The dialog's one group of source files.</summary>
            public string ID {
                get {
                    return "SourceFiles";
                }
            }

            public Zaldaren.Drawing.Text.GdiFont DefaultRTFFont {
                get {
                    // Creates a new font object on each read.
                    return new Zaldaren.Drawing.Text.GdiFont("Tahoma", 8.25f, FontStyle.Regular);
                }
            }

            public Color DefaultRTFColor {
                get {
                    return Color.Black;
                }
            }

            public Zaldaren.Drawing.Text.GdiFont AlternateRTFFont {
                get {
                    return new Zaldaren.Drawing.Text.GdiFont("Tahoma", 8.25f, FontStyle.Regular);
                }
            }

            public Color AlternateRTFColor {
                get {
                    return Color.Red;
                }
            }
            public void RemoveItem(IGridListItem item) {
                throw new NotSupportedException();
            }
            #region GridGroup
            public bool Randomize {
                get {
                    return false;
                }
                set {
                    throw new NotSupportedException();
                }
            }
            /// <summary>
            /// IncludeCount and Title throw on both get and set.
            /// </summary>
            public int IncludeCount {
                get {
                    throw new NotSupportedException();
                }
                set {
                    throw new NotSupportedException();
                }
            }
            public string Title {
                get {
                    throw new NotSupportedException();
                }
                set {
                    throw new NotSupportedException();
                }
            }
            public bool Expanded {
                get {
                    return true;
                }
                set {
                    throw new NotSupportedException();
                }
            }
            #endregion
            #endregion
            /// <summary>
            /// Skips a row whose source path is already present, using SourceFileOutputFile.Equals.
            /// </summary>
            public void Add(SourceFileOutputFile sfof) {
                if (!(this.sourceFileOutputFiles.Contains(sfof))) {
                    this.sourceFileOutputFiles.Add(sfof);
                }
            }
            /// <summary>
            /// Removes the first row whose source path equals that of sfof; a row that is not found
            /// is ignored.
            /// </summary>
            public void Delete(SourceFileOutputFile sfof) {
                int index = this.sourceFileOutputFiles.IndexOf(sfof);
                if (index >= 0) {
                    this.sourceFileOutputFiles.RemoveAt(index);
                }
            }
        }
    }

}
