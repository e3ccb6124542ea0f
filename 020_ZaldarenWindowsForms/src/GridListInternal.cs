/*
 * Scrolls a GridList's rows by moving every row control to a shared offset plus its own intended
 * position, and reports that offset and the total item height from the stored top and bottom rows.
 * A counted freeze suspends painting while rows move and repaints once the last freeze is
 * released.
 */
using System.Linq;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

internal sealed class GridListInternal(GridList gridList) : PanelEx
{
    private GridList gridlist = gridList;

    int freezecount;

    internal int TopOfItems
    {
        get => toprow == null ? 0 : toprow.VirtualTop;
        set
        {
            if (toprow is not null)
            {
                this.SuspendLayout();
                Freeze = true;
                try
                {
                    // Moves only happen when the requested offset differs from the top row's
                    // current Top.
                    int oldv = toprow.Top;
                    if (value != oldv)
                    {
                        foreach (GridListRowBase k in Controls.OfType<GridListRowBase>())
                        {
                            // Example: offset -40 with IntendedTop 100 places the row at 60.
                            k.VirtualTop = value + k.IntendedTop;
                            k.Top = k.VirtualTop;
                        }
                    }
                }
                finally
                {
                    this.ResumeLayout();
                    Freeze = false;
                }
            }
        }
    }

    internal bool Freeze
    {
        get => freezecount > 0;
        set
        {
            if (value)
            {
                // Only the first of nested freezes suspends painting; later ones just increase the
                // count.
                if (freezecount++ == 0)
                    if (IsHandleCreated && Visible)
                        this.SuspendPainting();
            }
            else
            {
                // An unmatched release is ignored, so the count never drops below zero.
                if (freezecount == 0) return;
                if (--freezecount == 0)
                    if (IsHandleCreated && Visible)
                    {
                        this.ResumePainting();
                        Refresh();
                    }
            }
        }
    }

    internal int HeightOfItems
    {
        // Example: bottom row at IntendedTop 180 with Height 20 gives 200; 0 unless both rows are
        // set.
        get => toprow is null || bottomrow == null ? 0 : bottomrow.IntendedTop + bottomrow.Height;
    }


    private GridListRowBase? toprow;

    internal GridListRowBase? TopRow
    {
        get => toprow;
        set => toprow = value;
    }

    private GridListRowBase? bottomrow;

    internal GridListRowBase? BottomRow
    {
        get => bottomrow;
        set => bottomrow = value;
    }
}
