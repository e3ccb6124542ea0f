using ElbeLia.Shapes.Controls.Tables.Model;
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Tables;

// Clipboard data when copying a selection of cells in a table
public interface ITableCellsClipboardData
{
    /// <summary>
    /// Copied cells are held as a table of their own; the Location is null when no position was
    /// stored.
    /// </summary>
    ITable Table { get; }
    PointF? Location { get; }
}
