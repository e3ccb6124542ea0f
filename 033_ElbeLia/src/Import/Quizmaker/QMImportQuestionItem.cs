/*
 * Wraps one slide summary as a selectable leaf import item whose name and Guid come from that
 * summary. The constructor builds an image the item owns: a copy of the slide's thumbnail, or a
 * blank white bitmap when there is none. Disposal releases that image. Selection changes raise
 * SelectionChange, and the item supplies a fixed highlight and text style for display.
 */
using Zaldaren.Design;
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms;
using System.Collections.Generic;
using System.Drawing;
using System;
using Zaldaren;

namespace ElbeLia.Import.Quizmaker
{
    /// <summary>
    /// Represents a quizmaker question item
    /// </summary>
    public sealed class QMImportQuestionItem : DisposableBase, IImportItem
    {
        private readonly SlideSummary summary;
        private Image image;
        private bool selected;

        public QMImportQuestionItem(SlideSummary summary)
        {
            this.summary = summary;

            var i = summary.Thumbnail;
            if (i != null)
            {
                // new Bitmap(i) copies the thumbnail, so this item holds its own image and can
                // dispose it without touching the summary's.
                i = (Image)new Bitmap(i);
            }
            else
            {
                // With no source thumbnail, a 300 by 225 (4:3) bitmap is used, so Thumbnail is not
                // null before disposal.
                i = new Bitmap(300, 225);
                // Fill with white initially
                using (Graphics g = Graphics.FromImage(i))
                {
                    g.Clear(Color.White);
                }
            }
            image = i;
        }

        public bool Selected
        {
            get
            {
                return selected;
            }
            set
            {
                selected = value;
                // Raised on every assignment, including one that leaves the value unchanged.
                NotifySelectionChange();
            }
        }

        public Image Thumbnail => image;

        public string Name => summary.Name;

        /// <summary>
        /// A leaf has no children, so code walking Children must expect null here.
        /// </summary>
        public List<IImportItem> Children => null;

        public bool AllChildrenSelected => false;

        public int SelectedChildrenCount => 0;

        public Guid Guid
        {
            get { return summary.Guid; }
            // Assignments are ignored; the Guid always comes from the slide summary.
            set
            {
            }
        }

        public event System.EventHandler SelectionChange;
        public void NotifySelectionChange()
        {
            if (SelectionChange != null)
            {
                SelectionChange(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Explicit implementation, reachable only through IImportItem; each read builds a new
        /// style with transparent idle colors and theme hover and down colors over the whole
        /// rectangle.
        /// </summary>
        ImportChildStyle IImportItem.ItemStyle => new ImportChildStyle()
        {
            NoneHighlight = new ImportChildHighlightMode(Color.Transparent,  // background color
                                                     ImportChildItemHighlightArea.WholeRect,                    // area to high light
                                                     Color.Transparent),     // thumbnail background color
            HoverHighlight = new ImportChildHighlightMode(MetroTheme.ColorTable.ToolButtonHoverColor,
                                                     ImportChildItemHighlightArea.WholeRect,
                                                     MetroTheme.ColorTable.ToolButtonDownColor),
            SelectedHighlight = new ImportChildHighlightMode(MetroTheme.ColorTable.ToolButtonDownColor,
                                                      ImportChildItemHighlightArea.WholeRect,
                                                      MetroTheme.ColorTable.ToolButtonDownColor),
            ScaleIcons = false,
            TextAlignment = System.Drawing.StringAlignment.Center,
            TextLineAlignment = System.Drawing.StringAlignment.Near,
            TextRectHeight = 35,
            TextFormatFlags = System.Drawing.StringFormatFlags.NoClip,
            TextRectXOffset = 0
        };

        protected override void DisposeManagedResources()
        {
            if (image != null)
            {
                image.Dispose();
                // Nulling the field makes a repeated call skip the dispose, and Thumbnail then
                // returns null.
                image = null;
            }
        }

        protected override void DisposeUnmanagedResources()
        {
            // no unmanaged resources to clean up
        }
    }
}
