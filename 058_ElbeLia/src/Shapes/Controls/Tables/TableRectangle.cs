using System.Diagnostics;
using System.Drawing;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

[DebuggerDisplay("Selected = {Selected}, Bounds = {Bounds}")]
public struct TableRectangle
{
    /// <summary>
    /// The value to use for coloring this cell's background.
    /// </summary>
    public ITableCellBackgroundStyle BackgroundStyle { get; }

    /// <summary>
    /// A <see cref="RectangleF"/> that surrounds the calculated bounds equivalent to the cell of the same index.
    /// </summary>
    public RectangleF Bounds { get; }

    /// <summary>
    /// Unique key of the cell this rectangle was built for.
    /// </summary>
    public string CellId { get; }

    /// <summary>
    /// True for the extra rectangle added for a selected cell, drawn on top of its normal
    /// background.
    /// </summary>
    public bool Selected { get; }

    public TableRectangle(string cellId, RectangleF bounds, ITableCellBackgroundStyle backgroundStyle, bool selected = false)
    {
        CellId = cellId;
        BackgroundStyle = backgroundStyle;
        Bounds = bounds;
        Selected = selected;
    }
}
