/*
 * Builds the table's hit-test areas in table coordinates and reports which area lies under a
 * point. Recalculate rebuilds the list from row and column sizes, the paint calculator's lines and
 * the shape size. Regions are stored in this order: cell-selection strips, splitters, the
 * select-all corner, the move frame, the column and row strips, then whole-cell areas. Lookups
 * return the first match, so earlier kinds win where areas overlap.
 */
namespace ElbeLia.Shapes.Controls.Tables.Region;

using Drawing = Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;

using Zaldaren.Collections.Generic;
using Model;

internal sealed class TableRegionProvider : ITableRegionProvider
{
    /// <summary>
    /// Thickness of the strips around the table and inside its cells, in the units of the table
    /// sizes.
    /// </summary>
    private const int RegionWidth = 10;
    /// <summary>
    /// Shape size captured at each rebuild; the boundary regions are laid out from it.
    /// </summary>
    private SizeF tableSize;
    private readonly ITableObjectsProvider tableObjectsProvider;
    private readonly List<ITableRegion> tableRegions = new();

    public TableRegionProvider(ITableObjectsProvider tableObjectsProvider)
    {
        this.tableObjectsProvider = tableObjectsProvider;
    }

    public IReadOnlyList<ITableRegion> TableRegions => this.tableRegions.AsReadOnly();

    private ITable Table => this.tableObjectsProvider.Table;
    private ITablePaintElementCalculator TablePaintProvider => this.tableObjectsProvider.TablePaintElementCalculator;

    /// <summary>
    /// Returns the first region in list order that claims the point, or null when none does. Before
    /// any rebuild the list is empty, so the result is null.
    /// </summary>
    public ITableRegion? GetRegionUnderPoint(PointF point)
    {
        return this.tableRegions.FirstOrDefault(region => region.IsPointOverRegion(point));
    }

    /// <summary>
    /// Does nothing when there is no table. Operations not listed below keep the previous regions.
    /// </summary>
    public void Recalculate(TableOperation tableOperation)
    {
        if (this.tableObjectsProvider.Table == null)
        {
            return;
        }
        switch (tableOperation)
        {
            case TableOperation.InsertRow:
            case TableOperation.InsertColumn:
            case TableOperation.DeleteColumn:
            case TableOperation.DeleteRow:
            case TableOperation.CellStyleChanged:
            case TableOperation.BorderChanged:
            case TableOperation.ResizeColumn:
            case TableOperation.MergeCells:
            case TableOperation.ResizeRow:
            case TableOperation.SplitCells:
            case TableOperation.TextStyleChanged:
            case TableOperation.Initialize:
            case TableOperation.ResizeCell:
                this.UpdateRegions();
                break;
        }
    }

    /// <summary>
    /// The list is cleared and refilled in a fixed order that sets hit-test priority. The
    /// select-all corner lands ahead of the move frame, because ComputeBoundaryRegions adds it to
    /// the list directly before its own result is appended.
    /// </summary>
    private void UpdateRegions()
    {
        this.tableSize = this.tableObjectsProvider.TableShape.Size;
        this.tableRegions.Clear();
        this.tableRegions.AddRange(this.ComputeCellSelectionRegions());
        this.tableRegions.AddRange(this.ComputeSplitterRegions());
        this.tableRegions.AddRange(this.ComputeBoundaryRegions());
        this.tableRegions.AddRange(this.ComputeTableCellRegions());
    }

    private IEnumerable<ITableRegion> ComputeBoundaryRegions()
    {
        // Evaluates to 5. For a 200 by 100 table, mainRec is (-5, -5, 210, 110), the column strip
        // (0, -15, 200, 10), the row strip (-15, 0, 10, 100) and the corner (-15, -15, 15, 15).
        var boundsOffset = (int)Math.Round(new decimal(5));
        var commonBounds = new List<ITableRegion>();

        var mainRec = new RectangleF(-boundsOffset, -boundsOffset, this.tableSize.Width + RegionWidth,
            this.tableSize.Height + RegionWidth);

        commonBounds.Add(new TableMoveRegion(mainRec, RegionWidth));
        commonBounds.Add(new TableRegion(DragEdge.TableColumnSelect, new RectangleF(0, mainRec.Y - RegionWidth, this.tableSize.Width, RegionWidth), RegionWidth));
        commonBounds.Add(new TableRegion(DragEdge.TableRowSelect, new RectangleF(mainRec.X - RegionWidth, 0, RegionWidth, this.tableSize.Height), RegionWidth));
        this.tableRegions.Add(new TableRegion(DragEdge.TableSelectAll, new RectangleF(mainRec.X - RegionWidth, mainRec.Y - RegionWidth, RegionWidth + boundsOffset, RegionWidth + boundsOffset), RegionWidth));
        return commonBounds;
    }

    private IEnumerable<ITableRegion> ComputeCellSelectionRegions()
    {
        var boundsOffset = (int)Math.Round(new decimal(5));
        var selectionSplitterRegions = new List<ITableRegion>();
        var notMergedCells = this.Table.AllCells.WhereNotMerged();
        // Spanning and single cells are grouped apart. This changes only the order of the strips,
        // and only the height differs between the two groups.
        var mergedAndNotMergedCells = notMergedCells.GroupBy(cell => cell.RowSpan > 1 || cell.ColumnSpan > 1);

        foreach (var mergedCells in mergedAndNotMergedCells)
        {
            foreach (var cell in mergedCells)
            {
                // x and y are the summed sizes of the columns and rows before the cell. A cell in
                // column 2 after columns of 100 and 80 starts at x 180, so its strip spans x 185
                // to 195.
                var tableCellLocation = this.Table.IndexOf(cell);
                var cellStart = this.Table.Columns.GetRange(0, tableCellLocation.Column)
                    .Sum(column => column.Dimension);
                var cellBottomY = this.Table.Rows.GetRange(0, tableCellLocation.Row).Sum(row => row.Dimension);
                // A spanning cell's strip covers every row it spans. The strip starts 5 below the
                // cell top and is RegionWidth shorter than that height.
                var cellRowHeight = mergedCells.Key ? this.Table.Rows.GetRange(tableCellLocation.Row, Convert.ToInt32(cell.RowSpan)).Sum(row => row.Dimension) : this.Table.Rows[tableCellLocation.Row].Dimension;
                selectionSplitterRegions.Add(new TableRegion(DragEdge.TableCellSelect,
                    new RectangleF(cellStart + boundsOffset, cellBottomY + boundsOffset, RegionWidth,
                        cellRowHeight - RegionWidth), RegionWidth));
            }
        }
        return selectionSplitterRegions;
    }

    private IEnumerable<ITableRegion> ComputeSplitterRegions()
    {
        var boundsOffset = (int)Math.Round(new decimal(5));
        var splitterRegions = new List<ITableRegion>();
        // Interior lines plus the lowest horizontal boundary line, so only the bottom outer edge
        // can be dragged. Last throws when no horizontal boundary line exists.
        var lines = this.TablePaintProvider.TableLines.Where(line => !line.IsBoundaryLine).ToList();
        lines.Add(this.TablePaintProvider.TableLines.Where(line => line.IsHorizontal && line.IsBoundaryLine)
            .OrderBy(line => line.Start.Y).Last());
        foreach (var line in lines)
        {
            // Each line is widened by 5 on both sides across its direction. A horizontal line from
            // (0, 40) to (200, 40) becomes 0,35 to 200,45 and drags rows. FromLTRB takes Start as
            // the top-left end.
            splitterRegions.Add(new TableRegion(
                line.IsHorizontal ? DragEdge.TableRow : DragEdge.TableColumn,
                RectangleF.FromLTRB(line.Start.X - (!line.IsHorizontal ? boundsOffset : 0),
                    line.Start.Y - (line.IsHorizontal ? boundsOffset : 0), line.End.X + (!line.IsHorizontal ? boundsOffset : 0), line.End.Y + (line.IsHorizontal ? boundsOffset : 0)), RegionWidth));
        }

        return splitterRegions;
    }

    private IEnumerable<ITableRegion> ComputeTableCellRegions()
    {
        var phaseRegions = new List<ITableRegion>();
        // Running offsets of the current row and column, summed from the sizes already passed.
        var coordinateY = 0f;
        for (var row = 0; row < this.Table.Rows.Count; row++)
        {
            var tableRow = this.Table.Rows[row];
            var coordinateX = 0f;
            for (var column = 0; column < this.Table.Columns.Count; column++)
            {
                var cell = tableRow.Cells[column];
                // Cells that continue a merge get no region, because the origin cell covers them
                // through its spans. coordinateX still advances past every column.
                if (!cell.HorizontalMerge && !cell.VerticalMerge)
                {
                    var width = this.Table.Columns.GetRange(column, Convert.ToInt32(cell.ColumnSpan))
                        .Sum(column => column.Dimension);
                    var height = this.Table.Rows.GetRange(row, Convert.ToInt32(cell.RowSpan))
                        .Sum(tableRow => tableRow.Dimension);
                    // The cell editor finds these regions by location in order to place itself.
                    phaseRegions.Add(new TableCellRegion(new RectangleF(coordinateX, coordinateY, width, height),
                        new TableCellLocation(column, row)));
                }
                coordinateX += this.Table.Columns[column].Dimension;
            }
            coordinateY += tableRow.Dimension;
        }
        return phaseRegions;
    }
}
