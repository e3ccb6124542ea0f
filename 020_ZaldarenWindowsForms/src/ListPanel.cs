using System.Windows.Forms;

namespace Zaldaren.Windows.Forms
{
    /// <summary>
    /// The panel of a GridList that holds its rows (the List) below the header, beside the scroll
    /// bar; the list moves inside it as the grid scrolls.
    /// </summary>
    internal sealed class ListPanel : Panel
    {
        public ListPanel(GridList gridList)
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        public GridListInternal List { get; set; }
    }
}
