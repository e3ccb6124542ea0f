/*
 * Turns the table's row heights, column widths and cell styles into paint geometry: background
 * rectangles, border line segments and text layout boxes. The two Recalculate methods clear and
 * refill the lists under one lock, and the public properties return copies taken under that same
 * lock. A selection change rebuilds only the rectangles, because selected cells get extra flagged
 * rectangles while lines and text boxes stay the same. Lines are built column by column and then
 * row by row, because the row pass reads the furthest end point of the column lines.
 */
using Zaldaren;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Collections.Generic;
using Zaldaren.Design.Shapes;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;

namespace ElbeLia.Shapes.Controls.Tables;

internal sealed class TablePaintElementCalculator : ITablePaintElementCalculator
{
    /// <summary>
    /// Static, so one lock covers every instance: a recalculation in one table blocks reads and
    /// recalculations in all others.
    /// </summary>
    private static readonly object SyncObject = new object();

    private ITable Table => tableObjectsProvider.Table;

    /// <summary>
    /// A collection of <see cref="TableRectangle"/>s for this <see cref="Table"/>. These are used to paint the background
    /// colors of the table's cells.
    /// </summary>
    private readonly List<TableRectangle> tableRectangles = new List<TableRectangle>();
    private readonly List<TableCellTextElement> tableCellTextElements = new List<TableCellTextElement>();
    private readonly List<TableLine> tableLines = new List<TableLine>();

    private readonly ITableObjectsProvider tableObjectsProvider;

    public IReadOnlyList<TableCellTextElement> TableCellTextElements
    {
        get
        {
            // Callers get a copy taken under the lock, so a later recalculation does not change
            // what they already hold.
            lock (SyncObject)
                return tableCellTextElements.ToList().AsReadOnly();
        }
    }

    public IReadOnlyList<TableLine> TableLines
    {
        get
        {
            lock (SyncObject)
                return tableLines.ToList().AsReadOnly();
        }
    }

    public IReadOnlyList<TableRectangle> TableRectangles
    {
        get
        {
            lock (SyncObject)
                return tableRectangles.ToList().AsReadOnly();
        }
    }

    public TablePaintElementCalculator(ITableObjectsProvider tableObjectsProvider) => this.tableObjectsProvider = tableObjectsProvider;

    /// <summary>
    /// Calculates the text paint element for each cell in <paramref name="cellRegions"/>.
    /// </summary>
    public void RecalculateTableCellTextElements(TableOperation tableOperation, IEnumerable<Region.ITableRegion> cellRegions)
    {
        lock (SyncObject)
        {
            // A selection change leaves the text elements from the previous run in place.
            if (tableOperation == TableOperation.SelectionChange)
                return;

            tableCellTextElements.Clear();

            // Each region must be a TableCellRegion; otherwise Cast throws InvalidCastException
            // inside the loop, after the list has already been cleared.
            var noMerged = cellRegions.Cast<Region.TableCellRegion>();

            foreach (var region in noMerged)
            {
                var cell = tableObjectsProvider.Table.Rows[region.TableCellLocation.Row].Cells[region.TableCellLocation.Column];

                // An empty cell gets a text element only when the element at its location is
                // accessible; a cell with text always gets one.
                if (!string.IsNullOrEmpty(cell.Text) || tableObjectsProvider.Table.ElementAt(region.TableCellLocation).IsAccessible)
                {
                    // The box is the region inset by the cell's own margins, with no outer margin.
                    var cellRect = TextBoxBase.CalculateLayoutBounds(region.Region, Margins.Empty, cell.Style.Margins);
                    tableCellTextElements.Add(new TableCellTextElement(cell.UniqueKey, cellRect, region.TableCellLocation));
                }
            }
        }
    }

    public void RecalculateTablePaintElements(TableOperation tableOperation)
    {
        lock (SyncObject)
        {
            // Lines depend only on sizes and borders, so a selection change keeps them; rectangles
            // are always rebuilt because the selected set feeds them.
            if (tableOperation != TableOperation.SelectionChange)
            {
                tableLines.Clear();
                ConstructTableLines();
            }

            tableRectangles.Clear();
            ConstructRectanglesForCustomCells();
        }
    }

    /// <summary>
    /// Creates a <see cref="TableRectangle"/> for each cell in <see cref="Table"/> that has a custom cell background
    /// setting.
    /// </summary>
    private void ConstructRectanglesForCustomCells()
    {
        // Every non-merged cell first gets a plain rectangle with its background. The second loop
        // then adds a rectangle flagged as selected for each selected non-merged cell, so a
        // selected cell appears twice, with its flagged entry later in the list.
        var uniqueCells = Table.Rows.SelectMany(cell => cell.Cells.WhereNotMerged());
        foreach (ITableCell cell in uniqueCells)
        {
            tableRectangles.Add(new TableRectangle(cell.UniqueKey, ComputeRectangleBoundsForCell(cell), cell.Style.Background));
        }

        var selectedCells = Table.SelectedCells.WhereNotMerged();
        foreach (ITableCell cell in selectedCells)
        {
            tableRectangles.Add(new TableRectangle(cell.UniqueKey, ComputeRectangleBoundsForCell(cell), cell.Style.Background, true));
        }
    }

    private RectangleF ComputeRectangleBoundsForCell(ITableCell cell)
    {
        var cellLocation = Table.IndexOf(cell);

        // Left and top are the sums of the widths and heights before the cell; right and bottom
        // also include the spanned columns and rows. Example: widths 10, 20 and 30 with a cell at
        // column 1 and ColumnSpan 2 give left 10 and right 60.
        return RectangleF.FromLTRB(Table.Columns.Take(cellLocation.Column).Sum(column => column.Dimension),
                                   Table.Rows.Take(cellLocation.Row).Sum(row => row.Dimension),
                                   Table.Columns.GetRange(0, cellLocation.Column + (int)cell.ColumnSpan).Sum(column => column.Dimension),
                                   Table.Rows.GetRange(0, cellLocation.Row + (int)cell.RowSpan).Sum(row => row.Dimension));
    }

    private void ConstructTableLines()
    {
        ConstructColumnLines();
        ConstructRowLines();
    }

    private void ConstructColumnLines()
    {
        for (var columnIndex = 0; columnIndex < Table.Columns.Count; columnIndex++)
        {
            var cellsInColumn = Table.Rows.Select(row => row.Cells[columnIndex]).ToList();
            tableLines.AddRange(GetColumnLines(cellsInColumn, columnIndex, TableBorders.Left));

            // Only the last column adds a right border; each inner boundary is drawn once, as the
            // left border of the column after it.
            if (columnIndex == Table.Columns.Count - 1)
                tableLines.AddRange(GetColumnLines(cellsInColumn, columnIndex, TableBorders.Right));
        }
    }

    private void ConstructRowLines()
    {
        var bottomRightMax = PointF.Empty;

        // With no column lines the point stays at (0, 0), which GetRowLines treats as unset when
        // it places the right end of a line.
        if (tableLines.Any())
            // The highest end x-coordinate for any table line so far
            // The highest y-coordinate for any table line so far
            bottomRightMax = new PointF(tableLines.Max(line => line.End.X), tableLines.Max(line => line.End.Y));

        for (int rowIndex = 0; rowIndex < Table.Rows.Count; ++rowIndex)
        {
            var cellsInRow = Table.Rows[rowIndex].Cells;

            tableLines.AddRange(GetRowLines(cellsInRow, rowIndex, TableBorders.Top, bottomRightMax));

            if (rowIndex == Table.Rows.Count - 1)
                tableLines.AddRange(GetRowLines(cellsInRow, rowIndex, TableBorders.Bottom, bottomRightMax));
        }
    }

    /// <summary>
    /// Examines <paramref name="tableCell"/>'s style to find the appropriate <see cref="ITableBorderStyle"/>. For 
    /// instance, if <paramref name="tableBorders"/> is equal to <see cref="TableBorders.Top"/>, this method will 
    /// return <see cref="TableCell.TopBorder"/>.
    /// </summary>
    private static ITableBorderStyle GetBorderStyleForCell(ITableCell tableCell, TableBorders tableBorders)
    {
        switch (tableBorders)
        {
            case TableBorders.Top:
                return tableCell.Style.TopBorder;
            case TableBorders.Bottom:
                return tableCell.Style.BottomBorder;
            case TableBorders.Left:
                return tableCell.Style.LeftBorder;
            case TableBorders.Right:
                return tableCell.Style.RightBorder;
            default:
                throw new ArgumentOutOfRangeException(nameof(tableBorders), tableBorders, @"Unnsupported border style");
        }
    }

    /// <summary>
    /// Constructs a collection of <see cref="IStrokeDefinition"/>s in the specified <paramref name="columnIndex"/>.
    /// </summary>
    private IEnumerable<TableLine> GetColumnLines(IReadOnlyList<ITableCell> cellsInColumn, int columnIndex, TableBorders border)
    {
        // A left border sits at the summed widths of the columns before this one; a right border
        // also includes this column. Example: with widths 10 and 20, column 1 gives 10 for Left
        // and 30 for Right.
        float startX = Table.Columns.GetRange(0, border != TableBorders.Right ? columnIndex : columnIndex + 1).Sum(column => column.Dimension);
        var result = new List<TableLine>();

        foreach (var startStopPair in GetStartStopPairsForCellCollection(cellsInColumn, border))
        {
            float startY = Table.Rows.GetRange(0, startStopPair.Item1).Sum(row => row.Dimension);

            // A run that reaches the last cell ends at the full table height; otherwise it ends
            // after the heights of the rows in the run.
            float endY = startStopPair.Item2 == cellsInColumn.Count ?
                                                               Table.Rows.Sum(row => row.Dimension) :
                                                               startY + Table.Rows.GetRange(startStopPair.Item1, startStopPair.Item2 - startStopPair.Item1).Sum(row => row.Dimension);
            // Outer borders are pulled inward by half their stroke weight so the stroke stays
            // inside the table edge. A left weight of 2 moves the line right by 1, and a right
            // weight of 2 moves it left by 1. The weight comes from the run's first cell.
            float offset = 0;
            switch (columnIndex)
            {
                case 0 when border == TableBorders.Left:
                    offset = cellsInColumn[startStopPair.Item1].Style.LeftBorder.Weight / 2;
                    break;
                default:
                    if (columnIndex == Table.Columns.Count - 1 && border == TableBorders.Right)
                        offset = cellsInColumn[startStopPair.Item1].Style.RightBorder.Weight / -2;
                    break;
            }

            // The last argument is true for lines in the first column and for every right border.
            result.Add(new TableLine(new PointF(startX + offset, startY),
                                             new PointF(startX + offset, endY),
                                             GetBorderStyleForCell(cellsInColumn[startStopPair.Item1], border),
                                             columnIndex == 0 || border == TableBorders.Right));
        }

        return result;
    }

    /// <summary>
    /// Constructs a collection of <see cref="IStrokeDefinition"/>s in the specified <paramref name="rowIndex"/>.
    /// </summary>
    private IEnumerable<TableLine> GetRowLines(IReadOnlyList<ITableCell> cellsInRow, int rowIndex, TableBorders border, PointF bottomRightMax)
    {
        // The rows above this one give the line's y; the bottom of the last row instead takes the
        // largest y reached by any column line.
        float lineStopY = Table.Rows.GetRange(0, rowIndex).Sum(row => row.Dimension);

        if (rowIndex == Table.Rows.Count - 1 && border == TableBorders.Bottom)
            lineStopY = bottomRightMax.Y;

        var result = new List<TableLine>();

        foreach (var startStopPair in GetStartStopPairsForCellCollection(cellsInRow, border))
        {
            float startX = Table.Columns.GetRange(0, startStopPair.Item1).Sum(column => column.Dimension);

            // A run that reaches the last cell ends at the furthest x of the column lines when any
            // exist, and that x already includes the right border's inward shift: a width of 60
            // with a right weight of 2 ends at 59. Without column lines it ends at the summed
            // widths.
            float endX = startStopPair.Item2 == cellsInRow.Count ?
                                                            !bottomRightMax.IsEmpty ?
                                                                bottomRightMax.X : Table.Columns.Sum(column => column.Dimension) :
                                                            startX + Table.Columns.GetRange(startStopPair.Item1, startStopPair.Item2 - startStopPair.Item1).Sum(column => column.Dimension);

            // This applies the same half-weight inward shift as for columns: the top edge moves
            // down and the bottom edge moves up.
            float offset = 0;
            switch (rowIndex)
            {
                case 0 when border == TableBorders.Top:
                    offset = cellsInRow[startStopPair.Item1].Style.TopBorder.Weight / 2;
                    break;
                default:
                    if (rowIndex == Table.Rows.Count - 1 && border == TableBorders.Bottom)
                        offset = cellsInRow[startStopPair.Item1].Style.BottomBorder.Weight / -2;
                    break;
            }

            var startPoint = new PointF(startX, lineStopY + offset);
            var stopPoint = new PointF(endX, lineStopY + offset);
            result.Add(new TableLine(startPoint,
                                             stopPoint,
                                             GetBorderStyleForCell(cellsInRow[startStopPair.Item1], border),
                                             rowIndex == 0 || border == TableBorders.Bottom));
        }

        return result;
    }

    /// <summary>
    /// Groups together an inclusive start value and exclusive stop value for each line segment in the specified collection
    /// of <paramref name="cells"/>.
    /// <para>
    /// Note that when horizontally merged cells are combined, the returned index pair will represent a combined line segment.
    /// </para>
    /// </summary>
    private static IEnumerable<Tuple<int, int>> GetStartStopPairsForCellCollection(IReadOnlyList<ITableCell> cells, TableBorders border)
    {
        // Splits the cells into runs of equal border style, each given as a start index and an
        // exclusive stop index. Example: styles A, A, B give (0, 2) and (2, 3). The left border of
        // a horizontally merged cell, or the top border of a vertically merged one, closes the run
        // before it and is skipped, so no line crosses a merge: A, merged, A give (0, 1) and (2,
        // 3).
        int startIndex = 0;
        ITableBorderStyle strokeDefinition = null;
        var result = new List<Tuple<int, int>>();

        for (var cellIndex = 0; cellIndex < cells.Count; cellIndex++)
        {
            var cell = cells[cellIndex];
            var borderStyle = GetBorderStyleForCell(cell, border);

            // After a merged cell resets the style, the next cell opens a new run with its own
            // style, so it is not split off by itself.
            if (strokeDefinition == null)
            {
                strokeDefinition = borderStyle;
            }

            // If we're evaluating border lines marked as some sort of merge, we don't want to use the style definitions.
            // Since merged cells should use the same definition, we just ignore these sorts of lines.
            if (border == TableBorders.Left && cell.HorizontalMerge || border == TableBorders.Top && cell.VerticalMerge)
            {
                // Skips an empty pair when merged cells follow each other or when the first cell
                // is merged.
                if (startIndex < cellIndex)
                    result.Add(new Tuple<int, int>(startIndex, cellIndex));

                strokeDefinition = null;
                startIndex = cellIndex + 1;
            }
            else if (!borderStyle.Equals(strokeDefinition))
            {
                result.Add(new Tuple<int, int>(startIndex, cellIndex));
                strokeDefinition = borderStyle;
                startIndex = cellIndex;
            }
        }

        // Closes the last run; if the final cell was a merged one, startIndex equals the count and
        // nothing is added.
        if (startIndex < cells.Count)
            result.Add(new Tuple<int, int>(startIndex, cells.Count));

        return result;
    }
}
