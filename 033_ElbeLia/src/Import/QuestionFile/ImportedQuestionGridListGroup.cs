/*
 * Collects imported questions into a single group for the import grid list and turns each
 * question's include changes into one group-level ItemIncludeChanged event. AddItem casts each
 * item to ImportedQuestion and subscribes to its ItemIncludeChanged event. RemoveItem and
 * RemoveAllItems unsubscribe before dropping items. ToggleSelectionOfAllItems sets a flag so the
 * per-item events raised while it writes Include are ignored, then raises one event once the flag
 * is cleared. Most of the other interface members return fixed values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Drawing.Text;
using Zaldaren.Enums;
using Zaldaren.Globalization;
using ElbeLia.Import.QuestionFile.Model;
using Zaldaren.Windows.Forms;

namespace ElbeLia.Import.QuestionFile
{
    internal sealed partial class ImportedQuestionGridListGroup : IGridListGroup
    {
        /// <summary>
        /// Items are kept in the order they were added. GridListItems returns a new array each
        /// time, so changing that array does not change the group.
        /// </summary>
        private readonly List<IGridListItem> gridListItems = new List<IGridListItem>();
        public IGridListItem[] GridListItems
        {
            get { return gridListItems.ToArray(); }
        }

        public IGridListItem AddItem()
        {
            return null;
        }

        /// <summary>
        /// The item must be an ImportedQuestion. Any other type makes the cast throw before the
        /// item is added to the list.
        /// </summary>
        public IGridListItem AddItem(IGridListItem item)
        {
            ((ImportedQuestion)item).ItemIncludeChanged += new EventHandler(items_ItemIncludeChanged);
            gridListItems.Add(item);
            return item;
        }

        /// <summary>
        /// Read by items_ItemIncludeChanged. It is true only while ToggleSelectionOfAllItems is
        /// changing items.
        /// </summary>
        private bool massSelectionChangeRunning = false;

        public event EventHandler ItemIncludeChanged;

        /// <summary>
        /// Forwards the event with the group as sender and empty args, so subscribers are not told
        /// which question changed.
        /// </summary>
        void items_ItemIncludeChanged(object sender, EventArgs e)
        {
            if (!massSelectionChangeRunning)
            {
                if (ItemIncludeChanged != null)
                {
                    ItemIncludeChanged(this, EventArgs.Empty);
                }
            }
        }

        public void RemoveAllItems()
        {
            // The cast succeeds because AddItem has already cast every item to ImportedQuestion
            // before adding it.
            foreach (ImportedQuestion item in gridListItems.Cast<ImportedQuestion>())
            {
                // Unsubscribing stops removed questions from raising the group's event later.
                item.ItemIncludeChanged -= items_ItemIncludeChanged;
            }
            gridListItems.Clear();
        }

        public void AddItemRange(IEnumerable<IGridListItem> items)
        {
            foreach (var item in items)
            {
                this.AddItem(item);
            }
        }

        /// <summary>
        /// For 50 items this raises one group event instead of 50.
        /// </summary>
        public void ToggleSelectionOfAllItems(bool selected)
        {
            try
            {
                massSelectionChangeRunning = true;
                foreach (ImportedQuestion item in gridListItems.Cast<ImportedQuestion>())
                {
                    item.Include = selected;
                }            
            }
            finally
            {
                 // Because this is in finally, the flag is reset and the summary event is raised
                 // even if an Include setter throws. Without the reset, the group would ignore
                 // every later item event.
                 massSelectionChangeRunning = false;
                 items_ItemIncludeChanged(this, EventArgs.Empty);
            }
        }


        #region Interface Not Needed by Import Process
        public Color DefaultRTFColor
        {
            get { return Color.Black; }
        }

        public GdiFont DefaultRTFFont
        {
            get { return null;  }
        }

        public GdiFont AlternateRTFFont
        {
            get { return null;  }
        }

        public Color AlternateRTFColor
        {
            get { return Color.Black; }
        }

        /// <summary>
        /// Plain stored values with no logic in this class.
        /// </summary>
        public int IncludeCount { get; set; }

        public bool Randomize { get; set; }

        /// <summary>
        /// Unhooks the item as RemoveAllItems does, then drops it from the group.
        /// </summary>
        public void RemoveItem(IGridListItem item)
        {
            if (item is ImportedQuestion question)
            {
                question.ItemIncludeChanged -= items_ItemIncludeChanged;
            }
            gridListItems.Remove(item);
        }

        #endregion

        public string Title { get; set; }

        /// <summary>
        /// Always reports expanded; the setter ignores the value it is given.
        /// </summary>
        public bool Expanded { get { return true; } set { return; } }
        public string ID
        {
            // Every instance returns the same fixed ID string.
            get { return "ID"; }
        }
    }
}
