using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// The clipping panel of a <see cref="GridList"/>: it holds the list of rows, which the grid list
/// moves up and down inside it to scroll.
/// </summary>
internal sealed class ListPanel : Panel
{
    public ListPanel(GridList gridList)
    {
        GridList = gridList;
        SetStyle(ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
    }

    public GridList GridList { get; }

    /// <summary>The panel of rows inside this one.</summary>
    public GridListInternal List { get; set; }
}
