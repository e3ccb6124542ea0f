/*
 * Event data naming the combo box and the item index that an event reports as highlighted.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms.Metro
{
    public sealed class HighlightIndexChangedArgs : EventArgs
    {
        public ComboBox Combo { get; }

        public int Index { get; }

        public HighlightIndexChangedArgs(ComboBox combo, int index)
        {
            Combo = combo;
            Index = index;
        }
    }
}
