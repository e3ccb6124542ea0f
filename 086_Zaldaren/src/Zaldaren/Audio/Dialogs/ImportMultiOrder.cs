/*
 * Lets the user assign audio files to a fixed sequence of slides before an import. Each row shows
 * a slide's index and title plus a file name. Up, Down, Top, Bottom and Reverse swap only FileName
 * values between rows, so slide positions stay put while files move across them, and Remove drops
 * whole rows. ShowImportMultiOrder fills the list from the caller's items. On first activation the
 * dialog blanks and reports files whose FileInfo is not valid. On OK it refills the caller's list
 * in row order and copies each final FileName into OriginalFileName.
 */
using Zaldaren.Audio.Design;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using ResourceProperties = Zaldaren.Resources.Properties.Resources;

namespace Zaldaren.Audio.Dialogs
{
    using Properties = Zaldaren.Audio.Properties.Resources;

    public sealed class ImportMultiOrder : Zaldaren.Audio.Design.Dialogs.AudioBaseDialogForm
    {

        #region Initialize

        protected override InProductContentId? InProductContentId => Zaldaren.InProductContentId.ImportMultiOrder;

        private MetroToolButton buttonUp;
        private MetroToolButton buttonDown;
        private MetroToolButton buttonTop;
        private MetroToolButton buttonBottom;
        private MetroToolButton buttonReverse;
        private MetroToolButton buttonRemove;
        private MetroListBox listBox;
        private readonly System.ComponentModel.Container components;

        public ImportMultiOrder()
        {
            InitializeComponent();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region Methods

        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportMultiOrder));
            this.listBox = new Zaldaren.Windows.Forms.Metro.MetroListBox();
            this.buttonUp = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.buttonDown = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.buttonTop = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.buttonBottom = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.buttonReverse = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.buttonRemove = new Zaldaren.Windows.Forms.Metro.MetroToolButton();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // bottomPanel
            // 
            resources.ApplyResources(this.bottomPanel, "bottomPanel");
            // 
            // cancelButton
            // 
            resources.ApplyResources(this.cancelButton, "cancelButton");
            // 
            // okButton
            // 
            resources.ApplyResources(this.okButton, "okButton");
            // 
            // learnMoreLabel
            // 
            resources.ApplyResources(this.learnMoreLabel, "learnMoreLabel");
            // 
            // listBox
            // 
            resources.ApplyResources(this.listBox, "listBox");
            this.listBox.Name = "listBox";
            this.listBox.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.listBox.DrawItem += ListBoxDrawItem;
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.buttonUp.Name = "buttonUp";
            this.buttonUp.Click += new System.EventHandler(this.ButtonUp_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.buttonDown.Name = "buttonDown";
            this.buttonDown.Click += new System.EventHandler(this.ButtonDown_Click);
            // 
            // buttonTop
            // 
            resources.ApplyResources(this.buttonTop, "buttonTop");
            this.buttonTop.Name = "buttonTop";
            this.buttonTop.Click += new System.EventHandler(this.ButtonTop_Click);
            // 
            // buttonBottom
            // 
            resources.ApplyResources(this.buttonBottom, "buttonBottom");
            this.buttonBottom.Name = "buttonBottom";
            this.buttonBottom.Click += new System.EventHandler(this.ButtonBottom_Click);
            // 
            // buttonReverse
            // 
            resources.ApplyResources(this.buttonReverse, "buttonReverse");
            this.buttonReverse.Name = "buttonReverse";
            this.buttonReverse.Click += new System.EventHandler(this.ButtonReverse_Click);
            // 
            // buttonRemove
            // 
            resources.ApplyResources(this.buttonRemove, "buttonRemove");
            this.buttonRemove.Name = "buttonRemove";
            this.buttonRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
            // 
            // ImportMultiOrder
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.buttonRemove);
            this.Controls.Add(this.buttonReverse);
            this.Controls.Add(this.buttonBottom);
            this.Controls.Add(this.buttonTop);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.listBox);
            this.Name = "ImportMultiOrder";
            this.Controls.SetChildIndex(this.listBox, 0);
            this.Controls.SetChildIndex(this.buttonUp, 0);
            this.Controls.SetChildIndex(this.buttonDown, 0);
            this.Controls.SetChildIndex(this.buttonTop, 0);
            this.Controls.SetChildIndex(this.buttonBottom, 0);
            this.Controls.SetChildIndex(this.buttonReverse, 0);
            this.Controls.SetChildIndex(this.buttonRemove, 0);
            this.Controls.SetChildIndex(this.bottomPanel, 0);
            this.bottomPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Replaces any existing rows with the given items. EndUpdate sits in finally so repainting
        /// resumes even if enumerating the sequence throws.
        /// </summary>
        private void BuildDisplay(IEnumerable<AudioListItem> list)
        {
            listBox.BeginUpdate();
            try
            {
                listBox.Items.Clear();
                foreach (AudioListItem item in list)
                    listBox.Items.Add(item);
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        /// <summary>
        /// Sizes the buffer at twice maxLen plus two and asks the ShlWapi wrapper to compact the
        /// path to maxLen. On success the compacted text is trimmed and returned; otherwise
        /// longName comes back unchanged.
        /// </summary>
        public static string GetShortDisplayName(string longName, int maxLen)
        {
            StringBuilder sb = new StringBuilder(maxLen + maxLen + 2);
            if (ShlWapi.PathCompactPathEx(sb, longName, maxLen, 0))
                return sb.ToString().Trim();
            return longName;
        }

        /// <summary>
        /// Hides the list behind a progress bar, checks every row that has a file name, and clears
        /// the name of each file that is not valid. It then shows one message naming the single bad
        /// file, or a combined message listing several.
        /// </summary>
        private void ShowInvalidFilesMessageBox()
        {
            // Lets pending messages run so the dialog is painted before the scan below occupies
            // the UI thread.
            Application.DoEvents();

            listBox.Visible = false;
            try
            {
                using (ProgressBar bar = new ProgressBar())
                {
                    bar.Maximum = listBox.Items.Count;
                    bar.Minimum = 0;
                    // The bar sits over the list's horizontal span with 10 pixels of margin each
                    // side. It is vertically centred using the list's height.
                    bar.Location = new Point(listBox.Left + 10, (listBox.Height - bar.Height) / 2);
                    bar.Width = listBox.Width - 20;
                    bar.Parent = this;

                    Application.DoEvents();

                    List<string> itemsInvalid = new List<string>();
                    foreach (AudioListItem item in listBox.Items)
                    {
                        // Maximum equals the row count and each row adds exactly one, so Value
                        // ends at Maximum and never passes it.
                        bar.Value += 1;
                        // Rows that already have no file are skipped, so they are never reported
                        // as invalid.
                        if (!string.IsNullOrEmpty(item.FileName))
                        {
                            if (!item.FileInfo.Valid)
                            {
                                itemsInvalid.Add(item.FileName);
                                // Blanking the name makes the row show no file, and that empty
                                // name is what the caller receives on OK.
                                item.FileName = string.Empty;
                            }
                        }
                    }
                    if (itemsInvalid.Count == 0)
                    {
                        return;
                    }
                    else if (itemsInvalid.Count == 1)
                    {
                        MessageBoxEx.ShowInformation(string.Format(Properties.XNotASupportedAudioFile, GetShortDisplayName(itemsInvalid[0], 60)));
                    }
                    else
                    {
                        StringBuilder list = new StringBuilder();
                        int count = 0;
                        foreach (string name in itemsInvalid)
                        {
                            // The check runs before appending, so up to eleven names are listed.
                            // With fifteen invalid files, names are added at counts 0 through 10,
                            // and at count 11 the "more" line is added and the loop stops. With
                            // exactly eleven, all are listed and no "more" line appears.
                            if (count > 10)
                            {
                                list.AppendLine(Properties.MoreDotDotDot);
                                break;
                            }
                            list.AppendLine(GetShortDisplayName(name, 60));
                            count++;
                        }
                        MessageBoxEx.ShowInformation(string.Format(Properties.FoundXUnsupportedFilesX, itemsInvalid.Count, list));
                    }
                }
            }
            finally
            {
                // Runs even when the scan or a message box throws, so the list never stays hidden.
                listBox.Visible = true;
            }
        }

        /// <summary>
        /// The dialog works on the caller's own item objects, so blanked names and swapped file
        /// names also appear on them after a cancel. Only OK rebuilds the list and returns true.
        /// </summary>
        public static bool ShowImportMultiOrder(ref List<AudioListItem> list)
        {
            using (ImportMultiOrder dlg = new ImportMultiOrder())
            {
                dlg.BuildDisplay(list);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The same list instance is cleared and refilled, so removed rows drop out and
                    // the remaining items follow their final row order.
                    list.Clear();

                    foreach (AudioListItem item in dlg.listBox.Items)
                    {
                        item.OriginalFileName = item.FileName;
                        list.Add(item);
                    }
                    return true;
                }
            }
            return false;
        }

        public List<AudioListItem> InvalidList { get; set; }

        /// <summary>
        /// Guards OnActivated, which fires each time the form regains focus, so the validity scan
        /// and its message run only once.
        /// </summary>
        private bool activated;

        protected override void OnActivated(EventArgs e)
        {
            base.OnActivated(e);
            if (activated == true)
                return;
            activated = true;
            ShowInvalidFilesMessageBox();
        }

        /// <summary>
        /// Returns an empty string for an index outside the rows. The same guard appears in
        /// GetFileName and GetSlideIndexName, which ListBoxDrawItem combines.
        /// </summary>
        private string GetSlideName(int slideIndex)
        {
            string name = string.Empty;
            if (slideIndex >= 0 && slideIndex < listBox.Items.Count)
            {
                name = ((AudioListItem)listBox.Items[slideIndex]).Title;
            }
            return name;
        }

        private string GetFileName(int slideIndex)
        {
            string name = string.Empty;
            if (slideIndex >= 0 && slideIndex < listBox.Items.Count)
            {
                name = ((AudioListItem)listBox.Items[slideIndex]).FileName;
                // Only the file-name part of the path is shown; an empty name stays empty.
                if (!string.IsNullOrEmpty(name))
                    name = Path.GetFileName(name);
            }
            return name;
        }

        private string GetSlideIndexName(int slideIndex)
        {
            if (slideIndex >= 0 && slideIndex < listBox.Items.Count)
            {
                return string.Format(ResourceProperties.SlideIndexFormatX, ((AudioListItem)listBox.Items[slideIndex]).Index);
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Draws each row as index, title and file name through a resource format string, coloured
        /// by ListBoxDrawMetroItemArgs.
        /// </summary>
        private void ListBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            ListBoxDrawMetroItemArgs args = new ListBoxDrawMetroItemArgs(e, (listBox.SelectionMode != SelectionMode.None));
            args.DrawBackground();
            // The background is drawn before this range check, so an out-of-range index still gets
            // a cleared background.
            if (args.Index < 0 || args.Index >= listBox.Items.Count)
                return;
            var text = string.Format(Properties.SlideIndexXSlideNameXFilenameX, GetSlideIndexName(e.Index), GetSlideName(e.Index), GetFileName(e.Index));
            // Text is inset 4 pixels from each side of the row and is cut with an ellipsis when
            // too long.
            Rectangle bounds = new Rectangle(args.Bounds.X + 4, args.Bounds.Y, args.Bounds.Width - 8, args.Bounds.Height);

            if (!string.IsNullOrWhiteSpace(text))
            {
                MetroRenderer.DrawText(args.Graphics, text, args.Font, bounds, args.ForeColor,
                    TextFormatFlags.EndEllipsis | TextFormatFlags.Left | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform);
            }
            // A focus rectangle is drawn only when the row has focus and NoFocusRect is not also
            // set.
            if ((args.State & (DrawItemState.Focus | DrawItemState.NoFocusRect)) == DrawItemState.Focus)
                args.DrawFocusRectangle();
        }

        private void ButtonUp_Click(object sender, EventArgs e)
        {
            listBox.BeginUpdate();
            try
            {
                MoveUp();
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        /// <summary>
        /// Scans from the top; a selected row whose upper neighbour is unselected swaps file names
        /// with it, and the selection moves up one. With rows 1 and 2 selected, row 1 swaps with 0
        /// and selects 0, then row 2 finds 1 now unselected and swaps with it, so the block moves
        /// up as one. Returns the number of swaps, and zero means nothing could move.
        /// </summary>
        private int MoveUp()
        {
            int moveCount = 0;
            for (int index = 0; index < listBox.Items.Count; index++)
            {
                if (listBox.SelectedIndices.Contains(index) == true)
                {
                    if (index > 0)
                    {
                        if (listBox.SelectedIndices.Contains(index - 1) == false)
                        {
                            AudioListItem item1 = (AudioListItem)listBox.Items[index];
                            AudioListItem item2 = (AudioListItem)listBox.Items[index - 1];
                            var temp = item1.FileName;
                            item1.FileName = item2.FileName;
                            item2.FileName = temp;
                            listBox.SelectedIndices.Add(index - 1);
                            listBox.SelectedIndices.Remove(index);
                            moveCount++;
                        }
                    }
                }
            }
            return moveCount;
        }

        /// <summary>
        /// Mirror of MoveUp. It scans from the bottom so a block of selected rows moves down
        /// together, and a selected last row stays in place.
        /// </summary>
        private int MoveDown()
        {
            int moveCount = 0;
            int max = listBox.Items.Count - 1;
            for (int index = max; index > -1; index--)
            {
                if (listBox.SelectedIndices.Contains(index) == true)
                {
                    if (index < max)
                    {
                        if (listBox.SelectedIndices.Contains(index + 1) == false)
                        {
                            AudioListItem item1 = (AudioListItem)listBox.Items[index];
                            AudioListItem item2 = (AudioListItem)listBox.Items[index + 1];
                            var temp = item1.FileName;
                            item1.FileName = item2.FileName;
                            item2.FileName = temp;
                            listBox.SelectedIndices.Add(index + 1);
                            listBox.SelectedIndices.Remove(index);
                            moveCount++;
                        }
                    }
                }
            }
            return moveCount;
        }

        private void ButtonDown_Click(object sender, EventArgs e)
        {
            listBox.BeginUpdate();
            try
            {
                MoveDown();
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        private void ButtonTop_Click(object sender, EventArgs e)
        {
            listBox.BeginUpdate();
            try
            {
                // Repeats single-step moves until a pass swaps nothing. A lone selection at row 3
                // takes three passes to reach row 0, and a fourth pass returns 0.
                for (int count = MoveUp(); count > 0; count = MoveUp()) { }
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        private void ButtonBottom_Click(object sender, EventArgs e)
        {
            listBox.BeginUpdate();
            try
            {
                for (int count = MoveDown(); count > 0; count = MoveDown()) { }
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        /// <summary>
        /// Reverses the file names across all rows, whatever is selected. Row i receives the name
        /// from row count-1-i, so names a, b, c become c, b, a.
        /// </summary>
        private void ButtonReverse_Click(object sender, EventArgs e)
        {
            listBox.BeginUpdate();
            try
            {
                List<int> indexes = new List<int>();

                for (int index = 0; index < listBox.SelectedIndices.Count; index++)
                {
                    indexes.Add(listBox.SelectedIndices[index]);
                }

                List<string> list = new List<string>();
                foreach (AudioListItem item in listBox.Items)
                {
                    list.Add(item.FileName);
                }

                int currIndex = list.Count - 1;
                for (int index = 0; index < listBox.Items.Count; index++)
                {
                    ((AudioListItem)listBox.Items[index]).FileName = list[currIndex]; ;
                    listBox.SelectedIndices.Remove(index);
                    currIndex--;
                }

                // The original row indices are reselected, so the selection stays on the same
                // slides rather than following the moved files.
                for (int index = 0; index < indexes.Count; index++)
                {
                    listBox.SelectedIndices.Add(indexes[index]);
                }
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        /// <summary>
        /// Walks from the last row up, so removing a row never shifts the indices still to be
        /// visited. selected ends at the lowest removed index.
        /// </summary>
        private void ButtonRemove_Click(object sender, EventArgs e)
        {
            listBox.BeginUpdate();
            try
            {
                int selected = -1;
                for (int index = listBox.Items.Count - 1; index >= 0; index--)
                {
                    if (listBox.SelectedItems.Contains(listBox.Items[index]) == true)
                    {
                        AudioListItem item = (AudioListItem)listBox.Items[index];
                        item?.Reset();
                        listBox.Items.Remove(listBox.Items[index]);
                        selected = index;
                    }
                }

                // Reselects at the lowest removed position, clamped to the new last row. Removing
                // rows 3 and 4 of five leaves three rows, so index 3 clamps to 2.
                if (selected != -1 && listBox.Items.Count > 0)
                {
                    if (selected >= listBox.Items.Count)
                    {
                        listBox.SelectedIndices.Add(listBox.Items.Count - 1);
                    }
                    else
                    {
                        listBox.SelectedIndices.Add(selected);
                    }
                }
            }
            finally
            {
                listBox.EndUpdate();
            }
        }

        #endregion Methods
        #region Private Members

        /// <summary>
        /// Row colours for the list. A disabled row's background takes precedence over the selected
        /// colour, and the text colour depends only on selection.
        /// </summary>
        private sealed class ListBoxDrawMetroItemArgs : MetroDrawItemEventArgs
        {
            public ListBoxDrawMetroItemArgs(DrawItemEventArgs args, bool canSelect) : base(args, canSelect) { }
            public override Color BackColor
            {
                get
                {
                    if ((State & DrawItemState.Disabled) == DrawItemState.Disabled)
                        return MetroTheme.ColorTable.ControlDisabledBackColor;

                    if ((State & DrawItemState.Selected) == DrawItemState.Selected)
                        return MetroTheme.ColorTable.TableRowSelected;

                    return base.BackColor;
                }
            }

            public override Color ForeColor
            {
                get
                {
                    if ((State & DrawItemState.Selected) == DrawItemState.Selected)
                        return MetroTheme.ColorTable.TableSelectedTextColor;
                    return MetroTheme.ColorTable.WindowTextColor;
                }
            }
        }
        #endregion
    }
}
