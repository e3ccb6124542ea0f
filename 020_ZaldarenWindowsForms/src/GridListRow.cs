/*
 * A grid-list row whose cells come from the GridList's columns and whose contents come from a
 * GridListItemValues set. Assigning Values indexes the values by DataID and creates any missing
 * cells; SetColumnWidths then lays the cells out left to right and binds each one to its value and
 * column settings, and it reruns on every size change. On deselection the row can remove its own
 * item when its delete-on-null cells were emptied. PerformTab steps selectedItemIndex through the
 * visible cells, which exclude header-style ones.
 */
#region

using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Resources;

#endregion

namespace Zaldaren.Windows.Forms {
   public sealed class GridListRow : GridListRowBase {
      private GridListItemValues values;
      /// <summary>
      /// Maps DataID to GridListItemValue and is rebuilt on each Values assignment. Hashtable.Add
      /// throws on a duplicate or null DataID.
      /// </summary>
      private Hashtable ht;

      private readonly ArrayList items = new ArrayList();
      internal int selectedItemIndex;

      public GridListRow(GridList gridList) : base(gridList) {
      }

      public GridListItemValues Values {
         get => values;
         set {
            // Assigning null always reruns the update, even when Values is already null, which
            // rebuilds an empty table and rebinds every cell to null.
            if (value != values || value == null) {
               values = value;
               ht = new Hashtable(Columns.Length);

               if (values != null) {
                  foreach (var item in values) {
                     ht.Add(item.DataID, item);
                  }
               }

               UpdateValues();
            }
         }
      }

      /// <summary>
      /// Cells are only ever added, never removed, starting at the current count. For example, with
      /// 2 cells and 5 columns it creates cells for columns 2, 3 and 4, so items[x] stays paired
      /// with Columns[x].
      /// </summary>
      private void UpdateValues() {
         SuspendLayout();
         if (useNumbering) {
            AddNumberingCol(true);
         }

         var index = items.Count;
         while (items.Count < Columns.Length) {
            var col = Columns[index];
            GridListItem item;

            // the gridlist item may be custom, depending on the column type...
            if (col is ICustomGridListColumn) {
               // The custom type is built with this row as its constructor argument. A type that
               // isn't a GridListItem gives null here.
               item = Activator.CreateInstance((col as ICustomGridListColumn).GridListItemType, this) as GridListItem;
            } else {
               item = new GridListItem(this);
            }

            item.IndexInRow = index++;
            // The row may paint before SetColumnWidths reaches the item (under Mono, hiding a cell's
            // check box repaints the row at once), and an item paints from its column.
            item.Column = col;
            Items.Add(item);
            items.Add(item);
         }

         SetColumnWidths();
         ResumeLayout();
      }

      /// <summary>
      /// Does nothing until Values has been assigned once. The override width is the sum of all
      /// column widths, hidden ones included.
      /// </summary>
      private void SetColumnWidths() {
         if ((Columns == null) || (Columns.Length == 0) || ht == null) {
            return;
         }

         var colWidths = GridList.ColumnWidths;

         int width = 0;
         foreach (var colWidth in colWidths) {
            width += colWidth;
         }

         GridListItem overrideCol = null;

         var left = 0;
         if (useNumbering) {
            left = GridList.NumberingWidth;
         }

         // Keeps the starting left edge, after any numbering column, for a cell that overrides the
         // columns.
         var remain = left;

         for (var x = 0; x < Columns.Length; x++) {
            var col = Columns[x];
            var value = (GridListItemValue)ht[col.DataID];

            var item = (GridListItem)items[x];
            item.Value = value;
            item.Visible = col.Visible;
            // Hidden cells get a Left but keep their old width and don't advance the edge. With
            // numbering 30, widths 100, 50 and 80, and column 1 hidden, the cells start at 30, 130
            // and 130.
            item.Left = left;
            item.Height = Height;
            if (item.Visible) {
               if (value != null && value.OverrideColumns) {
                  item.Width = width;
                  item.Left = remain;
               } else {
                  item.Width = colWidths[x];
               }
               // sets the dimension for the arrow border
               item.NotifySizeChanged(EventArgs.Empty);
               left = left + item.Width;
            }
               

            if (value != null && value.OverrideColumns) {
               item.DisplayType = value.OverrideColumnDisplayType;
               overrideCol = item;
            } else {
               item.DisplayType = col.DisplayType;
            }

            // Check box and button settings are refreshed only for visible cells; hidden cells
            // keep their earlier settings.
            if (item.Visible) {
               item.HasCheckBox = col.HasCheckBox;
               item.HasButton = col.HasButton;
            }
            item.Column = col;
         }

         // If several values override the columns, the last one wins and every other cell,
         // including the numbering cell if present, is hidden.
         if (overrideCol != null) {
            foreach (GridListItem item in items) {
               item.Visible = item == overrideCol;
            }
         }

         // Keeps an open combo box lined up with the cell it is tagged to after widths move.
         if (GridList.ComboBox.Visible) {
            if (GridList.ComboBox.Tag is GridListItem cboItem) {
               GridList.PositionComboBox(cboItem);
            }
         }
      }

      protected override void OnSizeChanged(EventArgs e) {
         base.OnSizeChanged(e);

         SuspendLayout();
         SetColumnWidths();
         ResumeLayout();
      }

      /// <summary>
      /// Returns true if any visible delete-on-null cell is emptied: a Combo cell whose bound value
      /// holds null, or another cell whose value's plain text is empty or whose DeleteFlag is set.
      /// A non-combo cell whose bound value holds null never counts here.
      /// </summary>
      public bool ShouldDeleteNullItem() {
         var items = VisibleItems;

         var shouldDelete = false;
         if (items.Count > 0) {
            foreach (GridListItem item in VisibleItems) {
               if (item.Column.DeleteItemOnNull) {
                  if (item.Column.DisplayType == GridListItemDisplayType.Combo) {
                     if (item.Value != null && item.Value.Value == null) {
                        shouldDelete = true;
                     }
                  } else {
                     if (item.Value != null && item.Value.Value != null) {
                        if (GridList.GetPlainText(item.Value.Value.ToString()).Length == 0) {
                           shouldDelete = true;
                        } else {
                           if (item.DeleteFlag) {
                              shouldDelete = true;
                           }
                        }
                     }
                  }
               }
            }
         }

         return shouldDelete;
      }

      public override void NotifyRowSelected(bool selected) {
         // only handle this code if selecting.
         var needToDelete = Selected;

         base.NotifyRowSelected(selected);

         selectedItemIndex = 0;
         var visibleItems = VisibleItems;

         if (visibleItems.Count > 0) {
            // Defaults to the first visible cell; if several cells report IsSelected, the last one
            // wins.
            GridListItemBase selectedItem = VisibleItems[0] as GridListItemBase;
            var shouldDelete = false;
            foreach (GridListItem item in VisibleItems) {
               if (item.IsSelected) {
                  selectedItem = item;
               }

               // move nulled ones to the top of the collection, (when deselecting only).
               if ((item.Column.DeleteItemOnNull && !selected) && needToDelete) {
                  if (item.Value != null && item.Value.Value != null) {
                     // if ql._res=Nothing and color=nothing then delete the row.. this works for some columns,
                     // for col 5, we can always delete it... hack up for now with a property...
                     if (GridList.GetPlainText(item.Value.Value.ToString()).Length == 0) {
                        if (GridList.UpdatingGrid) {
                           GridList.NullItemToEdit = item;
                        } else {
                           shouldDelete = true;
                        }
                     }
                  } else {
                     if (item.DeleteFlag) {
                        shouldDelete = true;
                     }
                  }
               }
            }

            selectedItemIndex = visibleItems.IndexOf(selectedItem);
            if (selectedItem is GridListItem) {
               (selectedItem as GridListItem).NotifyItemSelected(selected);
            }

            // Removing the item and then setting Values to null rebinds every cell to null through
            // the Values setter.
            if (shouldDelete && GridList != null && GridList.Group != null) {
               GridList.Group.RemoveItem(Item);
               Item = null;
               Values = null;
            }
         }
      }

      /// <summary>
      /// Builds a new list on every call, in Items order, keeping only visible GridListItem cells
      /// that have a non-header column.
      /// </summary>
      internal ArrayList VisibleItems {
         get {
            var list = new ArrayList();
            foreach (GridListItemBase item in Items) {
               if (item.Visible && item is GridListItem && item.Column != null && item.Column.BackgroundStyle != GridListItemBackgroundStyle.Header) {
                  list.Add(item);
               }
            }

            return list;
         }
      }

      public override bool PerformTab(bool forward, bool justEntered) {
         var items = VisibleItems;

         // if just entered, and going forward, tab to the first area
         if (justEntered) {
            // Entering moves the index to the first or last cell; with no visible cells this gives
            // -1 and the range check returns false.
            if (forward) {
               selectedItemIndex = 0;
            } else {
               selectedItemIndex = items.Count - 1;
            }
         }

         if (selectedItemIndex >= items.Count || selectedItemIndex < 0) {
            return false;
         }

         var cur = items[selectedItemIndex] as GridListItem;
         if (cur != null) {
            if (justEntered) {
               GridList.NotifyFocus(cur);
               cur.PerformTabbedTo(forward);
               return true;
            }

            // Moving past either end leaves selectedItemIndex out of range and returns false. A
            // cell that refuses to tab away keeps focus and handles the key itself.
            if (cur.CanTabAway(forward)) {
               if (forward) {
                  selectedItemIndex++;
               } else {
                  selectedItemIndex--;
               }

               if (selectedItemIndex > items.Count - 1 || selectedItemIndex < 0) {
                  return false;
               }

               var next = items[selectedItemIndex] as GridListItem;
               if (next != null) {
                  GridList.NotifyFocus(next);
                  next.PerformTabbedTo(forward);
                  return true;
               }
            } else {
               cur.PerformTabbedTo(forward);
               return true;
            }
         }

         return false;
      }

      /// <summary>
      /// The fill is inset 1 px left, 2 px top, and Width - 2 by Height - 5. The brush comes from
      /// GDICache and isn't disposed here.
      /// </summary>
      protected override void OnPaintBackground(PaintEventArgs pevent) {
         base.OnPaintBackground(pevent);

         var backColor = Color.White;
         if (selected) {
            backColor = GridList.Appearance.ColorSelected;
         } else if (hovered) {
            backColor = GridList.Appearance.ColorHover;
         }

         var backBrush = GDICache.GetSolidBrush(backColor);

         pevent.Graphics.FillRectangle(backBrush, 1, 2, Width - 2, Height - 5);
      }

      /// <summary>
      /// True only for a row without Values that is either the first row of an empty grid or
      /// directly follows a valued row whose item is the last in GridList.Items. For example, with
      /// 3 items, row 3 qualifies when row 2 holds Items[2].
      /// </summary>
      public bool IsFirstNullRow {
         get {
            var isFirstNullRow = false;
            if (Values == null) {
               if (Index > 0) {
                  var row = GridList.Rows[Index - 1] as GridListRow;
                  if (row != null && row.Values != null && row.Item == GridList.Items[GridList.Items.Count - 1]) {
                     isFirstNullRow = true;
                  }
               } else if (GridList.Items.Count == 0) {
                  isFirstNullRow = true;
               }
            }

            return isFirstNullRow;
         }
      }
   }
}
