using System.Collections.Generic;
using System.Linq;

namespace ElbeLia.Shapes.Controls.Tables.Model;

public static class TableCollectionsExtensions
{
    public static IEnumerable<ITableCell> AllCells(
        this IEnumerable<ITableRow> rows)
    {
        return rows.SelectMany(row => row.Cells);
    }

    /// <summary>
    /// Keeps only cells that are not covered by a horizontal or vertical merge.
    /// </summary>
    public static IEnumerable<ITableCell> WhereNotMerged(
        this IEnumerable<ITableCell> cells)
    {
        return cells.Where(cell => !cell.HorizontalMerge && !cell.VerticalMerge);
    }

    /// <summary>
    /// The count items of a table's columns or rows from index on, as List.GetRange takes them.
    /// </summary>
    public static List<T> GetRange<T>(this IReadOnlyList<T> list, int index, int count)
    {
        return list.ToList().GetRange(index, count);
    }
}
