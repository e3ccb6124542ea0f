/*
 * A combo box that owner-draws each item through Painter.DrawComboBoxItem, showing an enum value's
 * description and any other item's ToString text.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using Zaldaren.Drawing;
namespace Zaldaren.Windows.Forms
{
    public class GridListComboBoxEx : ComboBox
    {
        public GridListComboBoxEx()
        {
            this.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
        }

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            base.OnDrawItem(e);
            // Index is -1 when there is no item to draw, for example the edit area with nothing
            // selected, so nothing is painted.
            if (e.Index == -1 || e.Index >= this.Items.Count) return;
            object o = this.Items[e.Index];
            string text = o.ToString();
            if (o is Enum) text = Common.DescriptionOfEnum(o);
            // The last rectangle is the item's bounds moved to the origin.
            Painter.DrawComboBoxItem(e.Graphics, text, this.Font, e.Bounds, null, e.State, Rectangle.Empty, new Rectangle(0, 0, e.Bounds.Width, e.Bounds.Height));
        }
    }
}
