/*
 * Base for one cell of a grid-list row. It holds the cell's rectangle inside the row and tracks
 * selection and hover for both the row and the cell, and it turns the row's mouse, drag and paint
 * notifications into calls on the owning GridList. Row state arrives through NotifyRowSelected and
 * NotifyRowHovered and mostly decides the background colour. Cell selection flows the other way:
 * NotifyMouseDown calls NotifyItemSelected, which reports up to the row. A mouse-down arms a drag
 * rectangle; a left-button move outside it starts a drag, and a left mouse-up disarms it.
 * NotifyDisplayDragging records where NotifyPaint draws the insertion line.
 */
#region

using System;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

#endregion

namespace Zaldaren.Windows.Forms {
   public abstract class GridListItemBase : DisposableBase {
      /// <summary>
      /// Both links are set in the constructor, which reads row.GridList, so a null row fails
      /// there; either link can be replaced later through its property.
      /// </summary>
      private GridListRowBase row;
      private GridList gridList;
      /// <summary>
      /// Protected so subclasses can read them; only the row notifications below change them, and
      /// DrawBackground picks its colour from them.
      /// </summary>
      protected bool rowSelected;
      protected bool rowHovered;
      /// <summary>
      /// This cell's own selection, separate from the row's; it is dropped whenever the row is
      /// deselected.
      /// </summary>
      private bool selected;
      /// <summary>
      /// Rectangle.Empty means no drag is armed: mouse-down sets it and left mouse-up clears it.
      /// </summary>
      private Rectangle dragRectFromMouseDown;
      private bool displayDragging;
      private bool draggingTop;

      private bool visible = true;
      private Rectangle location = Rectangle.Empty;
      private Color backgroundColor = Color.White;

      protected GridListItemBase(GridListRowBase row) {
         this.row = row;
         gridList = row.GridList;
      }

      public virtual bool Visible { get => visible; set => visible = value; }

      public Rectangle Location { get => location; set => location = value; }

      /// <summary>
      /// These write to the backing field because Rectangle is a struct; going through the Location
      /// property would change a copy.
      /// </summary>
      public int Width { get => location.Width; set => location.Width = value; }

      public int Height { get => location.Height; set => location.Height = value; }

      public int Left { get => location.X; set => location.X = value; }

      public int Right => location.X + location.Width;

      public GridListRowBase Row { get => row; set => row = value; }

      public GridList GridList { get => gridList; set => gridList = value; }

      /// <summary>
      /// Acts only on a change. Deselecting the row also clears the cell's selection, without
      /// telling the row, while selecting the row leaves the cell unselected.
      /// </summary>
      public void NotifyRowSelected(bool selected) {
         if (selected != rowSelected) {
            rowSelected = selected;
            if (!selected) {
               this.selected = false;
            }
         }
      }

      public void NotifyRowHovered(bool hovered) {
         if (hovered != rowHovered) {
            rowHovered = hovered;
         }
      }

      /// <summary>
      /// Only a change to true is reported to Row.NotifyItemSelected; deselection just clears the
      /// flag.
      /// </summary>
      public virtual void NotifyItemSelected(bool selected) {
         if (this.selected != selected) {
            this.selected = selected;
            if (selected) {
               Row.NotifyItemSelected(this);
            }
         }
      }

      /// <summary>
      /// Sets the flag without any of the notifications that NotifyItemSelected sends.
      /// </summary>
      internal bool IsSelected { get => selected; set => selected = value; }

      public int IndexInRow { get; set; }

      public bool HasDivider { get; set; }

      public bool HasFullDivider { get; set; }
            
      public GridListColumn Column { get; set; }

      /// <summary>
      /// InMouseDown stays true for the whole sequence and is reset in finally, even if focusing or
      /// selecting throws. The drag rectangle is taken first, from the press position, before focus
      /// and selection run.
      /// </summary>
      public virtual void NotifyMouseDown(MouseEventArgs e) {
         GridList.InMouseDown = true;

         try {
            dragRectFromMouseDown = GridList.GetDragMouseDownRect(e);

            Row.Focus();

            gridList.NotifyFocus(this);

            NotifyItemSelected(true);
         } finally {
            GridList.InMouseDown = false;
         }
      }

      public virtual void NotifyDoubleClick() {
         gridList?.InvokeDoubleClick();
      }

      /// <summary>
      /// Only the left button counts, matching the left-button test in NotifyMouseMove. Clearing
      /// the rectangle means later moves can't start a drag until the next mouse-down.
      /// </summary>
      public virtual void NotifyMouseUp(MouseEventArgs e) {
         if (e.Button == MouseButtons.Left) {
            dragRectFromMouseDown = Rectangle.Empty;
            gridList.InMouseUp = true;
            try {
               gridList.NotifyFocus(this);
            } finally {
               gridList.InMouseUp = false;
            }
         }
      }

      /// <summary>
      /// Editors are hidden only when focus has left the whole GridList, not when it moves to
      /// another cell or to the editor itself.
      /// </summary>
      protected virtual void NotifyLeave(EventArgs e) {
         if (!GridList.ContainsFocus) {
            GridList.HideTextBox();
            GridList.HideComboBox();
         }
      }

      public virtual void NotifySizeChanged(EventArgs e) {
      }

      /// <summary>
      /// A drag starts only when the left button is held, a rectangle is armed, and the pointer has
      /// left that rectangle, so small jitters after a click do nothing.
      /// </summary>
      public virtual void NotifyMouseMove(MouseEventArgs e) {
         if (((e.Button & MouseButtons.Left) == MouseButtons.Left)
             && (dragRectFromMouseDown != Rectangle.Empty)
             && !dragRectFromMouseDown.Contains(e.X, e.Y)) {
            GridList.BeginDragDrop(this);
         }
      }

      /// <summary>
      /// Only data carrying this GridList's handle is accepted. A selected row gets effect None but
      /// still shows the insertion line, while a locked header gets None and no line. Data in
      /// neither format leaves the effect unchanged.
      /// </summary>
      public virtual void NotifyDragOver(DragEventArgs drgevent) {
         if (drgevent.Data.GetDataPresent(typeof(GridListItemCollection))) {
            if (((GridListItemCollection)drgevent.Data.GetData(typeof(GridListItemCollection))).GridListHandle == GridList.Handle) {
               bool allowed = true;

               if (row.Selected) {
                  drgevent.Effect = DragDropEffects.None;
               } else if (Row.Header != null && Row.Header.Locked) {
                  drgevent.Effect = DragDropEffects.None;
                  allowed = false;
               } else {
                  drgevent.Effect = DragDropEffects.Move;
               }

               // The event coordinates are in screen space, so they are converted to the row. The
               // top half picks the upper line: with Height 20, Y 9 gives top and Y 10 gives
               // bottom.
               var pt = Row.PointToClient(new Point(drgevent.X, drgevent.Y));
               var top = pt.Y < Height / 2;

               gridList.NotifyDisplayDragging(this, allowed, top);
            } else {
               drgevent.Effect = DragDropEffects.None;
            }
         } else if (drgevent.Data.GetDataPresent(typeof(GroupDragData))) {
            // drag over of a group of items from another group (this should fire over EVERY item...

            if (((GroupDragData)drgevent.Data.GetData(typeof(GroupDragData))).Handle == GridList.Handle) {
               // A locked header refuses group drops and returns before the GridList is told to
               // show anything.
               if (Row.Header != null && Row.Header.Locked) {
                  drgevent.Effect = DragDropEffects.None;
                  return;
               }

               drgevent.Effect = DragDropEffects.Move;
               gridList.NofityDisplayDraggingGroup(this, true, drgevent);
            } else {
               drgevent.Effect = DragDropEffects.None;
            }
         }
      }

      protected virtual void NotifyDragDrop(DragEventArgs drgevent) {
         GridList.EndDragDrop(this, drgevent);
      }

      /// <summary>
      /// Repaints the row only when the state changes. A change of side matters only while
      /// dragging, so switching the line off doesn't repaint twice.
      /// </summary>
      internal void NotifyDisplayDragging(bool dragging, bool top) {
         if (dragging != displayDragging || (dragging && top != draggingTop)) {
            displayDragging = dragging;
            draggingTop = top;
            Row.Refresh();
         }
      }

      /// <summary>
      /// A negative odd IntNumber gives remainder -1, which also reads as not even.
      /// </summary>
      private bool IsEven {
         get {
            Math.DivRem(Row.IntNumber, 2, out var temp);
            return temp == 0;
         }
      }

      protected Color BackgroundColor => backgroundColor;

      /// <summary>
      /// Header-style columns get a plain header fill. In other cases the colour is picked with
      /// selection first, then hover, then the normal row colour; it is only stored for
      /// BackgroundColor, not painted here.
      /// </summary>
      protected virtual void DrawBackground(PaintEventArgs e) {
         if (Column.BackgroundStyle == GridListItemBackgroundStyle.Header) {
            using (var b = new SolidBrush(MetroTheme.ColorTable.GridlistHeaderBackColor)) {
               e.Graphics.FillRectangle(b, Location);
            }
         } else {
            if (rowSelected) {
               backgroundColor = GridList.Appearance.ColorSelected;
            } else if (rowHovered) {
               backgroundColor = GridList.Appearance.ColorHover;
            } else {
               backgroundColor = GridList.Appearance.EveryRowColor;
            }

            var typedThis = this as GridListItem;
            if (typedThis != null && typedThis.IsSelected && typedThis.GridList.TextBox.Visible && typedThis.GridList.SelectedItem == typedThis.Row.Item) {
               // only draw if this item is selected for editing..
               var r = new Rectangle(Location.X, Location.Y + 4, Location.Width - 2, Location.Height - 8);
               // The white box starts 8 px left of the text and spans 4 px below the top to 5 px
               // above the bottom. For example, a 24 px high cell is filled from Y+4 with height
               // 15.
               e.Graphics.FillRectangle(Brushes.White, new Rectangle(typedThis.TextBounds.X - 8, r.Y, typedThis.TextBounds.Width + 8, r.Height - 1));
            }
         }
      }

      /// <summary>
      /// The line is drawn at y 0 or Height - 1 rather than offset by Location.Y, and spans the
      /// cell's own Left to Right.
      /// </summary>
      protected virtual void DrawDragging(Graphics g, bool top) {
         using (var p = new Pen(GridList.Appearance.DragWindowColor)) {
            if (top) {
               g.DrawLine(p, Left, 0, Left + Width, 0);
            } else {
               g.DrawLine(p, Left, Height - 1, Left + Width, Height - 1);
            }
         }
      }

      /// <summary>
      /// Paint order matters: background first, then the left border, and the drag line last so it
      /// stays on top. Hidden cells paint nothing.
      /// </summary>
      public virtual void NotifyPaint(PaintEventArgs e) {
         if (!Visible) {
            return;
         }

         DrawBackground(e);

         // There are alot of columns in a gridlist.. 10 or 12...
         // and every single one draws its left border... need to skip that for column 0...
         if (Location.X > 0) {
            using (var p = new Pen(MetroTheme.ColorTable.GridListBorderMainColor)) {
               e.Graphics.DrawLine(p, Location.TopLeft(), Location.BottomLeft());
            }
         }

         if (displayDragging) {
            DrawDragging(e.Graphics, draggingTop);
         }
      }

      public virtual void NotifyHidden() {
      }
   }
}
