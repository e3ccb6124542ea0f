using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The table's operations on blocks of cells. So far the merge that a pasted HTML table's row and
/// column spans go through.
/// </summary>
internal sealed class TableOperationsManager
{
    /// <summary>
    /// Merges the cells within bounds into their top-left cell, which then spans the block's rows
    /// and columns and holds the text mergeText makes of the block's texts (row by row). The other
    /// cells are marked merged across (right of the block's first column) and down (below its
    /// first row); the first cell of each row spans the block's columns, so that
    /// Table.FindMergeOriginForCell leads every covered cell back to the top-left one.
    /// </summary>
    public static void MergeCells(ITable table, TableCellSelectionBounds bounds, Func<IEnumerable<string>, string> mergeText)
    {
        var start = bounds.SelectionStart;
        var block = new List<(ITableCell Cell, int Column, int Row)>();
        for (int row = start.Row; row < start.Row + bounds.RowCount; row++)
        {
            for (int column = start.Column; column < start.Column + bounds.ColumnCount; column++)
            {
                block.Add((table.ElementAt(new TableCellLocation(column, row)), column, row));
            }
        }

        string text = mergeText(block.Select(item => item.Cell.Text));

        foreach (var (cell, column, row) in block)
        {
            cell.HorizontalMerge = column > start.Column;
            cell.VerticalMerge = row > start.Row;
            if (column == start.Column)
            {
                cell.ColumnSpan = (uint)bounds.ColumnCount;
            }
        }

        var origin = block[0].Cell;
        origin.RowSpan = (uint)bounds.RowCount;
        origin.Text = text;
    }
}
