/*
 * Draws the list box's items itself on each paint instead of leaving them to the native list.
 * OnPaint fills the clip area with BackColor, then raises OnDrawItem for every item whose
 * rectangle meets the clip rectangle, choosing the Selected or Default state from the current
 * selection mode, and finally calls the base paint.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.UI.PlayerProperties
{
    using System.Windows.Forms.Design;

    /// <summary>
    /// Override compiled listbox
    /// </summary>
    [DesignTimeVisible(true)]
    [Designer(typeof(ControlDesigner))]
    public sealed class PlayerListBox : MetroListBox
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PlayerListBox"/> class.
        /// </summary>
        public PlayerListBox()
        {
            // OnPaint still handles both multi-select modes if this is changed after construction.
            SelectionMode = SelectionMode.One;
            // Items keep the order in which they were added.
            Sorted = false;
        }

        /// <summary>
        /// Sends the <see cref="E:System.Windows.Forms.Control.Paint" /> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.PaintEventArgs" /> that contains the event data.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            using (var noPaintRegion = new Region(e.ClipRectangle))
            {
                using (var bkgrBrush = new SolidBrush(BackColor))
                {
                    // The whole clip area is filled first, so no stale pixels remain where no item
                    // is drawn, such as below the last row.
                    e.Graphics.FillRegion(bkgrBrush, noPaintRegion);
                }
                
                if (Items.Count > 0)
                {
                    for (var i = 0; i < Items.Count; ++i)
                    {
                        var itemRectangle = GetItemRectangle(i);
                        // Items outside the clip rectangle are skipped, so a partial repaint draws
                        // only the rows it touches.
                        if (e.ClipRectangle.IntersectsWith(itemRectangle))
                        {
                            // One checks SelectedIndex, and both multi modes check
                            // SelectedIndices. In SelectionMode.None every item falls through to
                            // Default.
                            if (SelectionMode == SelectionMode.One && SelectedIndex == i
                                || SelectionMode == SelectionMode.MultiSimple && SelectedIndices.Contains(i)
                                || SelectionMode == SelectionMode.MultiExtended && SelectedIndices.Contains(i))
                            {
                                OnDrawItem(new DrawItemEventArgs(e.Graphics, Font,
                                    itemRectangle, i,
                                    DrawItemState.Selected, ForeColor,
                                    BackColor));
                            }
                            else
                            {
                                OnDrawItem(new DrawItemEventArgs(e.Graphics, Font,
                                    itemRectangle, i,
                                    DrawItemState.Default, ForeColor,
                                    BackColor));
                            }
                            noPaintRegion.Exclude(itemRectangle);
                        }
                    }
                }
            }

            base.OnPaint(e);
        }
    }
}
