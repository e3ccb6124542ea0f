/*
 * Builds new table models and works out where a new or pasted table goes on a slide. Each Create
 * builds rows of default cells and columns of given sizes, then hands both to Table. The location
 * helpers return rectangles in slide coordinates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Zaldaren.Design;
using Zaldaren.Design.Shapes;

namespace ElbeLia.Shapes.Controls.Tables.Model;

internal static class TableFactory
{
    public const int PastedTableXOffset = 15;
    public const int PastedTableYOffset = 15;

    /// <summary>
    /// Splits the bounds evenly: a 400 by 300 area with 4 columns and 3 rows gives columns 100 wide
    /// and rows 100 high.
    /// </summary>
    public static ITable Create(TableDimensions tableDimensions, RectangleF shapeBounds)
    {
        var rows = new TableRows(Enumerable.Range(0, (int)tableDimensions.RowCount).Select(rowIndex =>
            CreateTableRow(tableDimensions, shapeBounds.Height / tableDimensions.RowCount, rowIndex)));

        var columns = new TableColumns(Enumerable.Range(0, (int)tableDimensions.ColumnCount).Select(_ =>
            CreateTableColumn(shapeBounds.Width / tableDimensions.ColumnCount)));

        return new Table(columns, rows);
    }

    /// <summary>
    /// Row and column sizes come from the two sequences, but each row's cell count comes from
    /// tableDimensions.ColumnCount, so columnDimensions should have that many entries.
    /// </summary>
    public static ITable Create(TableDimensions tableDimensions, IEnumerable<float> columnDimensions,
        IEnumerable<float> rowDimensions)
    {
        var rows = new TableRows(
            rowDimensions.Select((dimension, rowIndex) => CreateTableRow(tableDimensions, dimension, rowIndex)));
        var columns = new TableColumns(columnDimensions.Select(CreateTableColumn));
        return new Table(columns, rows);
    }

    public static RectangleF ComputeInitialTableLocation(Size slideSize, TableDimensions tableDimensions)
    {
        // The table spans 80% of the slide width, starting about 10% in from the left. Top is
        // about 10% of the height but at most 20, so a 600-high slide starts at 20. The height
        // allows one minimum row per row.
        var width = (int)(slideSize.Width * 0.8);
        var left = (int)(slideSize.Width * ((1 - 0.8) / 2));
        var top = (int)(slideSize.Height * ((1 - 0.8) / 2));
        top = Math.Min(top, 20);
        return new RectangleF(left, top, width, TableShape.MinimumRowHeight * tableDimensions.RowCount);
    }

    public static RectangleF ComputePastedTableLocation(ISlideBase slide, ITableShape tableShape,
        ITableCellsClipboardData tableCellsClipboardData, bool pasteInPlace)
    {
        // Without a stored location, the table is centred on the slide. The private overload is
        // chosen here because the second argument is an ITable.
        var location = tableCellsClipboardData.Location ??
                       ComputeInitialTableLocation(slide.Size, tableCellsClipboardData.Table);
        if (!pasteInPlace)
        {
            var otherTableShapes = slide.Shapes.OfType<ITableShape>().Where(shape => shape != tableShape).ToList();
            // Moves the table 15 right and 15 down until no other table shape shares its exact X
            // or its exact Y. For example, from (100, 100), with another table at X 100, the first
            // step gives (115, 115).
            while (otherTableShapes.Any(shape =>
                       shape.Location.Location.X == location.X ||
                       shape.Location.Location.Y == location.Y))
            {
                location = new PointF(location.X + PastedTableXOffset, location.Y + PastedTableYOffset);
            }
        }

        return new RectangleF(location, tableCellsClipboardData.Table.Size);
    }

    private static PointF ComputeInitialTableLocation(Size slideSize, ITable table)
    {
        // Centres the table: a 1000 by 600 slide and a 400 by 200 table give (300, 200).
        return new PointF(slideSize.Width / 2f - table.Size.Width / 2f, slideSize.Height / 2f - table.Size.Height / 2f);
    }

    private static ITableColumn CreateTableColumn(float dimension)
    {
        return new TableColumn { Dimension = dimension };
    }

    private static ITableRow CreateTableRow(TableDimensions tableDimensions, float dimension, int rowIndex)
    {
        return new TableRow(new TableCells(Enumerable.Range(0, (int)tableDimensions.ColumnCount).Select(columnIndex =>
            CreateTableCell(rowIndex, columnIndex))))
        {
            Dimension = dimension
        };
    }

    /// <summary>
    /// Returns a cell with the TableCell defaults: spans of 1, no merges and empty text.
    /// </summary>
    private static ITableCell CreateTableCell(int rowIndex, int columnIndex)
    {
        return new TableCell();
    }
}
