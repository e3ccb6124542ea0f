using System;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Represents the bounds of a selection of cells in a table. The bounds are normalized so that the first cell is the top left cell and the second cell is the bottom right cell.
/// </summary>
public struct TableCellSelectionBounds
{
    /// <summary>
    /// Gets the number of columns in the selection.
    /// </summary>
    public int ColumnCount { get; }

    /// <summary>
    /// Gets the number of rows in the selection.
    /// </summary>
    public int RowCount { get; }

    /// <summary>
    /// Gets the selection start cell location, which is the top left cell in the selection.
    /// </summary>
    public TableCellLocation SelectionStart { get; }

    /// <summary>
    /// Gets the selection end cell location, which is the bottom right cell in the selection.
    /// </summary>
    public TableCellLocation SelectionEnd { get; }

    /// <summary>
    /// Initializes a new instance of the <see cref="TableCellSelectionBounds"/> struct with the specified cell locations.
    /// </summary>
    /// <param name="cellLocation1">The first cell location.</param>
    /// <param name="cellLocation2">The second cell location.</param>
    public TableCellSelectionBounds(TableCellLocation cellLocation1, TableCellLocation cellLocation2)
    {
        // Corners may come in any order, so each axis is sorted on its own. Rows 3 and 1 with
        // columns 1 and 4 give top 1, bottom 3, left 1, right 4.
        var top = Math.Min(cellLocation1.Row, cellLocation2.Row);
        var left = Math.Min(cellLocation1.Column, cellLocation2.Column);
        var bottom = Math.Max(cellLocation1.Row, cellLocation2.Row);
        var right = Math.Max(cellLocation1.Column, cellLocation2.Column);

        // Counts are inclusive of both edges, so that example spans 3 rows and 4 columns, and a
        // single cell gives 1 by 1. A default instance skips this constructor and has counts of 0.
        ColumnCount = right - left + 1;
        RowCount = bottom - top + 1;

        // The column (left, right) is passed before the row (top, bottom) here.
        SelectionStart = new TableCellLocation(left, top);
        SelectionEnd = new TableCellLocation(right, bottom);
    }

    /// <summary>
    /// Determines whether this selection completely contains another selection.
    /// </summary>
    /// <param name="bounds">The selection bounds to check.</param>
    /// <returns>True if this selection completely contains the other selection, false otherwise.</returns>
    public bool Contains(TableCellSelectionBounds bounds)
    {
        // Comparisons are inclusive, so a selection contains itself, and edges may be shared. This
        // relies on both selections being normalized by the constructor.
        return SelectionStart.Row <= bounds.SelectionStart.Row &&
               SelectionStart.Column <= bounds.SelectionStart.Column &&
               SelectionEnd.Row >= bounds.SelectionEnd.Row &&
               SelectionEnd.Column >= bounds.SelectionEnd.Column;
    }

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        // The counts follow from the two corners, so comparing corners alone is enough.
        return obj is TableCellSelectionBounds bounds && this == bounds;
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // Equal selections share both corners and so always produce the same hash, keeping this
        // consistent with the equality operator.
        return SelectionStart.GetHashCode() ^ SelectionEnd.GetHashCode();
    }

    /// <summary>
    /// Determines whether two selection bounds are equal.
    /// </summary>
    /// <param name="x">The first selection bounds to compare.</param>
    /// <param name="y">The second selection bounds to compare.</param>
    /// <returns>True if the selections are identical, false otherwise.</returns>
    public static bool operator ==(TableCellSelectionBounds x, TableCellSelectionBounds y)
    {
        return x.SelectionStart == y.SelectionStart && x.SelectionEnd == y.SelectionEnd;
    }

    /// <summary>
    /// Determines whether two selection bounds are not equal.
    /// </summary>
    /// <param name="x">The first selection bounds to compare.</param>
    /// <param name="y">The second selection bounds to compare.</param>
    /// <returns>True if the selections are not identical, false otherwise.</returns>
    public static bool operator !=(TableCellSelectionBounds x, TableCellSelectionBounds y) => !(x == y);
}
