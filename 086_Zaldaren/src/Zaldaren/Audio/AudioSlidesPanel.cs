/*
 * A bordered panel with a two-column header ("Title", "Audio") drawn in OnPaint above a
 * SlidesListBox of AudioListItem entries. The owner fills the list with Clear and Add, and can
 * batch that work with BeginUpdate and EndUpdate. DoBrowse, run from a double-click or by the
 * owner, assigns chosen audio files in sorted order to consecutive items starting at the selected
 * one. It then validates a lone assignment or opens an ordering dialog for several.
 * RemoveSelectedItems clears file names. Ctrl+A selects every item, and selection changes and
 * browse results are both reported through OnSelectionChange.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Audio.Dialogs;
using Zaldaren.Audio.Design;
using Zaldaren.Drawing;

namespace Zaldaren.Audio
{
	using DrawingRectangle = Rectangle;

    internal sealed class AudioSlidesPanel : Panel
    {
        #region Constants
        /// <summary>
        /// OnPaint applies these offsets cumulatively from x=1: the first divider at 31, "Title"
        /// text at 41, the second divider at 281 and "Audio" text at 291.
        /// </summary>
        internal const int HeaderOneLeft = 30;
        internal const int HeaderTwoLeft = 240;
        internal const int HeaderTextOffset = 10;

        /// <summary>
        /// The header band is drawn 26 px tall at y=1, and the same value is the top DockPadding,
        /// so docked children begin below the header.
        /// </summary>
        private const int HeaderSize = 28;
        #endregion

        SlidesListBox listbox;

        /// <summary>
        /// Works only while the parent is an ImportMultiSlidesList. Any other parent makes the cast
        /// throw, and with no parent the property access throws.
        /// </summary>
        public string AudioFolder
        {
            get
            {
                return ((ImportMultiSlidesList)this.Parent).DestinationAudioFolder;
            }
        }

        public event EventHandler OnSelectionChange;

        /// <summary>
        /// ResizeRedraw repaints the header whenever the width changes. The 1 px padding on the
        /// sides and bottom keeps the outer border visible around docked children.
        /// </summary>
        public AudioSlidesPanel()
        { 
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
            Font = TextRendererHelper.GetTextRendererDpiSafeFont(MetroTheme.SemiBoldFontname, 14, FontStyle.Regular);
            TabStop = true;
            DockPadding.Left = 1;
            DockPadding.Right = 1;
            DockPadding.Top = AudioSlidesPanel.HeaderSize;
            DockPadding.Bottom = 1;
            listbox = new SlidesListBox();
            listbox.DoubleClick += ListboxDoubleClick;
            listbox.Visible = true;
            listbox.KeyUp += ListboxKeyUp;
            listbox.SelectedIndexChanged += ListboxSelectedIndexChanged;
            base.Controls.Add(listbox);
        }

        private void ListboxSelectedIndexChanged(object sender, EventArgs e)
        {
            if (OnSelectionChange != null)
                OnSelectionChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Acts only on Ctrl+A. Every item is selected inside BeginUpdate/EndUpdate so the list
        /// redraws once, and the finally block makes sure EndUpdate runs even if selecting throws.
        /// </summary>
        private void ListboxKeyUp(object sender, KeyEventArgs e)
        {
            if (!e.Control || e.KeyCode != Keys.A)
                return;
            listbox.BeginUpdate();
            try
            {
                for (int index = 0; index < listbox.Items.Count; ++index)
                    listbox.SetSelected(index, true);
            }
            finally
            {
                listbox.EndUpdate();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && listbox != null)
            {
                listbox.Dispose();
                listbox = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Focus is handed straight to the list. If nothing is selected and the list has items, the
        /// first item is selected so keyboard use starts from a defined item.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            this.listbox.Focus();
            if (this.listbox.SelectedItems.Count == 0 && this.listbox.SelectedItem == null && this.listbox.Items.Count > 0)
                this.listbox.SelectedItems.Add(this.listbox.Items[0]);
        }

        /// <summary>
        /// Passes through to the list; every call must be paired with EndUpdate.
        /// </summary>
        internal void BeginUpdate()
        { 
            listbox.BeginUpdate();
        }

        internal void EndUpdate()
        {
            listbox.EndUpdate();
        }

        private TextFormatFlags CreateTextFormatFlags()
        {
            return MetroRenderer.CreateTextFormatFlags(this, ContentAlignment.MiddleLeft, new MetroRendererTextOptions()
            {
                ShowEllipsis = false,
                UseMnemonic = false,
                ShowKeyboardCues = false
            });
        }

        /// <summary>
        /// The header is drawn over the panel's own area; the list paints itself. The header text
        /// uses the panel's 14 pt semibold font.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            DrawingRectangle rect = new DrawingRectangle(this.ClientRectangle.Left, this.ClientRectangle.Top, this.ClientRectangle.Width - 1, this.ClientRectangle.Height - 1);
            using (System.Drawing.Brush headerBg = new System.Drawing.SolidBrush(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.GridlistHeaderBackColor))
            {
                DrawingRectangle headerRect = new DrawingRectangle(1, 1, this.ClientRectangle.Width - 2, (int)(AudioSlidesPanel.HeaderSize - 2));
                e.Graphics.FillRectangle(headerBg, headerRect);

                using (var p = new System.Drawing.Pen(Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.GridListBorderMainColor))
                {
                    e.Graphics.DrawRectangle(p, rect);
                    e.Graphics.DrawLine(p, headerRect.Left, headerRect.Bottom, headerRect.Right, headerRect.Bottom);

                    headerRect.Offset(AudioSlidesPanel.HeaderOneLeft, 0);
                    e.Graphics.DrawLine(p, headerRect.Left, headerRect.Top, headerRect.Left, headerRect.Bottom);

                    headerRect.Offset(AudioSlidesPanel.HeaderTextOffset, 0);
                    MetroRenderer.DrawText(e.Graphics, Properties.Resources.Title, this.Font, headerRect, Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.WindowTextColor, CreateTextFormatFlags());

                    headerRect.Offset(AudioSlidesPanel.HeaderTwoLeft, 0);
                    e.Graphics.DrawLine(p, headerRect.Left, headerRect.Top, headerRect.Left, headerRect.Bottom);

                    headerRect.Offset(AudioSlidesPanel.HeaderTextOffset, 0);
                    MetroRenderer.DrawText(e.Graphics, Properties.Resources.Audio, this.Font, headerRect, Zaldaren.Windows.Forms.Metro.MetroTheme.ColorTable.WindowTextColor, CreateTextFormatFlags());
                }
            }
        }
        /// <summary>
        /// Only the stored file names are cleared; files on disk are not touched. Entries that are
        /// not AudioListItem are skipped. Invalidate runs after EndUpdate so the cleared rows
        /// redraw. OnSelectionChange is not raised here.
        /// </summary>
        public void RemoveSelectedItems()
        {
            //Clear the audio of the selected items in the list
            this.listbox.BeginUpdate();
            try
            {
                foreach (var item in listbox.SelectedItems)
                {
                    if (item is AudioListItem audioitem)
                        audioitem.FileName = string.Empty;
                }
            }
            finally
            {
                this.listbox.EndUpdate();
            }
            this.listbox.Invalidate();
        }

        /// <summary>
        /// Files are paired by position. With files A, B, C and item 2 selected, items 2, 3 and 4
        /// receive A, B and C. An entry that is not an AudioListItem still consumes a file, and
        /// files beyond the end of the list are dropped. SaveInfo runs before each change so Reset
        /// can undo it. A single invalid file shows a message and returns without raising
        /// OnSelectionChange. For zero or several items the ordering dialog runs, and if it returns
        /// false every touched item is reset.
        /// </summary>
        public void DoBrowse()
        {
            string[] files = AudioConversion.BrowseForFiles();
            if (files == null || files.Length == 0)
                return;
            System.Array.Sort(files);
            if (this.NeedsToConfirmOverwrite() && Zaldaren.Windows.Forms.MessageBoxEx.ShowWarning(Properties.Resources.ConfirmAudioReplaceForSlides, MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                return;

            List<AudioListItem> slides = new List<AudioListItem>();
            int selectedIndex = this.listbox.SelectedIndex != -1 ? this.listbox.SelectedIndex : 0;
            var fileIndex = 0;
            for (int index = selectedIndex; index < this.listbox.Items.Count; ++index)
            {
                if (fileIndex >= files.Length)
                    break;
                if (this.listbox.Items[index] is AudioListItem item)
                {
                    slides.Add(item);
                    item.SaveInfo();
                    item.FileName = files[fileIndex];
                    item.OriginalFileName = files[fileIndex];
                }
                fileIndex++;
            }
            if (slides.Count == 1)
            {
                if (!slides[0].FileInfo.Valid)
                {
                    Zaldaren.Windows.Forms.MessageBoxEx.ShowInformation(string.Format("{0}\r\n\r\n", (object)string.Format(Zaldaren.Audio.Properties.Resources.MessageIsNotASupportedFile, (object)ImportMultiOrder.GetShortDisplayName(slides[0].FileName, 60))), MessageBoxButtons.OK);
                    slides[0].Reset();
                    return;
                }
            }
            else if (!ImportMultiOrder.ShowImportMultiOrder(ref slides))
            {
                foreach (var item in slides)
                {
                    item.Reset();
                }
            }
            this.listbox.Invalidate();
            if (OnSelectionChange != null)
                OnSelectionChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Checks only the selected items, and returns true as soon as one has a non-empty file
        /// name that exists on disk.
        /// </summary>
        private bool NeedsToConfirmOverwrite()
        {
            foreach (object selectedItem in this.listbox.SelectedItems)
            {
                if (selectedItem is AudioListItem audioitem && !string.IsNullOrEmpty(audioitem.FileName) && System.IO.File.Exists(audioitem.FileName))
                    return true;
            }
            return false;
        }

        private void ListboxDoubleClick(object sender, EventArgs e)
        {
            this.DoBrowse();
        }

        internal void Clear()
        {
            this.listbox.Items.Clear();
        }

        internal void Add(Design.AudioListItem item)
        {
            this.listbox.Items.Add(item);
        }

        /// <summary>
        /// Builds a new list on each read. Entries that are not AudioListItem appear as null.
        /// </summary>
        public IList<AudioListItem> ListBoxAudioSlide => listbox.Items.Cast<object>().Select(item => item as AudioListItem).ToList();

        public int SelectedCount => listbox.SelectedItems.Count;

        internal bool ItemSelected(Design.AudioListItem item)
        {
            return this.listbox.SelectedItems.Contains(item);
        }
    }
}
