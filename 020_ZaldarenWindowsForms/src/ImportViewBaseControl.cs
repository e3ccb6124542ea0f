/*
 * Draws one import item as a focusable, double-buffered control that mirrors the item's selection
 * state. It listens to the item's SelectionChange event, repaints when it fires and passes the
 * change on to the parent ImportGroupViewPanel, if the parent is one. Setting Selected writes
 * through to the item, repaints and makes this control the panel's current item. MakeHot sets a
 * hover flag, and leaving with the mouse clears it, so subclasses can paint a hover state.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    public class ImportViewBaseControl : UserControl
    {
        private IImportItem item = null;

        public ImportViewBaseControl(IImportItem item)
        {
            Item = item;
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.Selectable, true);
            TabStop = true;
            Font = new Zaldaren.Drawing.DeviceIndependentFont(Metro.MetroTheme.Fontname, 12, FontStyle.Regular);
        }

        private IImportItem Item
        {
            get => item;
            // Detaches from the previous item before attaching to the new one, so only the current
            // item's SelectionChange reaches this control, and reassigning the same item still
            // leaves exactly one handler.
            set
            {
                if (item != null) item.SelectionChange -= item_OnSelectionChange;
                item = value;
                if (item != null) item.SelectionChange += item_OnSelectionChange;
            }
        }

        private void item_OnSelectionChange(object sender, EventArgs e)
        {
            NotifySelectionChange();
            View?.NotifySelectionChange(sender);
        }

        protected virtual void NotifySelectionChange()
        {
            Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            // Removes the handler so the item's event no longer refers to this disposed control.
            if (disposing && item != null) item.SelectionChange -= item_OnSelectionChange;
            base.Dispose(disposing);
        }

        protected Image Thumbnail => item.Thumbnail;

        public virtual bool Selected
        {
            get { return item.Selected; }
            set
            {
                item.Selected = value;
                NotifySelectionChange();
                Invalidate();
                if (View != null) View.CurrentItem = this;
            }
        }

        public string Name => item.Name;

        public Guid Guid => item.Guid;

        public void MakeHot()
        {
            Hot = true;
            Invalidate();
        }
        protected bool Hot { get; set; }

        public int Right => Left + Width;

        public virtual int Bottom => Top + Height;

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            View.DoMouseWheel(e);
        }

        public virtual ImportGroupViewPanel View => Parent as ImportGroupViewPanel;

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            Hot = false;
            Invalidate();
        }
    }
}
