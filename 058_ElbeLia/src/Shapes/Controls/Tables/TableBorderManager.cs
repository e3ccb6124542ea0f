/*
 * Reads and sets the border styles of a table's cells, using the table the provider returns on
 * each access. Reading picks edge or inner cells of the selection (or of the whole table when
 * nothing is selected) and returns their border style objects. Setting assigns a style to the
 * chosen edges. It also copies a clone of that style onto the touching border of the neighbouring
 * cell, so both sides of a shared edge agree. Location sets are built from TableCellLocation
 * values with GroupBy, Union and Except, which rely on that struct's value equality.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;

namespace ElbeLia.Shapes.Controls.Tables;

internal sealed class TableBorderManager : ITableBorderManager
{
    private readonly ITableObjectsProvider tableObjectsProvider;

    /// <summary>
    /// Read from the provider on every access, so the manager always works on whatever table the
    /// provider currently holds.
    /// </summary>
    private ITable Table
    {
        get { return this.tableObjectsProvider.Table; }
    }

    public TableBorderManager(ITableObjectsProvider tableObjectsProvider)
    {
        this.tableObjectsProvider = tableObjectsProvider;
    }

    public IEnumerable<ITableBorderStyle> GetBorderStyles(TableBorders borders)
    {
        switch (borders)
        {
            case TableBorders.Top:
                // Keeps the smallest-row outside cell in each column and returns its top border.
                // For a full 3x3 selection that is rows 0 of columns 0, 1 and 2, giving three
                // styles.
                return this.GetOutsideBorderLocations()
                    .GroupBy(location => location.Column)
                    .Select(grouping => grouping.OrderBy(location => location.Row).First())
                    .Select(location => this.Table.ElementAt(location).Style.TopBorder);
            case TableBorders.Bottom:
                return this.GetOutsideBorderLocations()
                    .GroupBy(location => location.Column)
                    .Select(grouping => grouping.OrderBy(location => location.Row).Last())
                    .Select(location => this.Table.ElementAt(location).Style.BottomBorder);
            case TableBorders.Left:
                return this.GetOutsideBorderLocations()
                    .GroupBy(location => location.Row)
                    .Select(grouping => grouping.OrderBy(location => location.Column).First())
                    .Select(location => this.Table.ElementAt(location).Style.LeftBorder);
            case TableBorders.Right:
                return this.GetOutsideBorderLocations()
                    .GroupBy(location => location.Row)
                    .Select(grouping => grouping.OrderBy(location => location.Column).Last())
                    .Select(location => this.Table.ElementAt(location).Style.RightBorder);
            case TableBorders.Outside:
                // Concatenates the four sides in the order Top, Left, Bottom, Right. Corner cells
                // are reported once per side they touch, so a 3x3 selection yields 12 styles.
                return new[] { TableBorders.Top, TableBorders.Left, TableBorders.Bottom, TableBorders.Right }
                    .SelectMany(this.GetBorderStyles);
            case TableBorders.InsideHorizontal:
                // Item2 is the set minus the first row group, so for a rectangular selection every
                // remaining cell's top edge lies inside the selection.
                return this.GetInsideBorderLocations().Item2
                    .Select(location => this.Table.ElementAt(location).Style.TopBorder);
            case TableBorders.InsideVertical:
                // Item1 is the set minus the first column group, so the left edges of the
                // remaining cells are the inner vertical lines.
                return this.GetInsideBorderLocations().Item1
                    .Select(location => this.Table.ElementAt(location).Style.LeftBorder);
            case TableBorders.Inside:
                return new[] { TableBorders.InsideHorizontal, TableBorders.InsideVertical }
                    .SelectMany(this.GetBorderStyles);
            case TableBorders.All:
                // Unlike the other cases, this reads SelectedCells directly with no fall-back to
                // the whole table, so it yields nothing when no cell is selected.
                return this.Table.SelectedCells.SelectMany(cell => new[]
                {
                    cell.Style.LeftBorder, cell.Style.TopBorder, cell.Style.RightBorder, cell.Style.BottomBorder
                });
            default:
                throw new ArgumentOutOfRangeException(nameof(borders), borders, null);
        }
    }

    /// <summary>
    /// Each flag is tested on its own, so one call can set several edge kinds. Row edges are
    /// applied first, then column edges, then inside edges. Where two steps touch the same edge,
    /// the later write wins.
    /// </summary>
    public void SetBorderStyle(
        TableBorders borders,
        ITableBorderStyle tableBorderStyle,
        bool applyStyleToAllCells = false,
        IList<TableCellLocation> cellLocations = null)
    {
        if (applyStyleToAllCells)
        {
            // Replaces any passed locations with the location of every cell in every row.
            cellLocations = this.Table.Rows
                .SelectMany(row => row.Cells.Select(cell => this.Table.IndexOf(cell)))
                .ToList();
        }

        if (borders.HasFlag(TableBorders.Bottom) || borders.HasFlag(TableBorders.Top))
        {
            this.ApplyRowBordersToSelection(borders, tableBorderStyle, cellLocations);
        }

        if (borders.HasFlag(TableBorders.Left) || borders.HasFlag(TableBorders.Right))
        {
            this.ApplyColumnBorderToSelection(borders, tableBorderStyle, cellLocations);
        }

        if (borders.HasFlag(TableBorders.InsideHorizontal) || borders.HasFlag(TableBorders.InsideVertical))
        {
            this.ApplyInsideBordersToSelection(borders, tableBorderStyle, cellLocations);
        }
    }

    /// <summary>
    /// For each row in the outside set, the lowest column gets the Left border and the highest
    /// column gets the Right border.
    /// </summary>
    private void ApplyColumnBorderToSelection(TableBorders borders, ITableBorderStyle tableBorderStyle, IList<TableCellLocation> cellLocations)
    {
        // Passed locations are first reduced to the outside set here, while the row version uses
        // passed locations as given.
        var location = this.GetOutsideBorderLocations(cellLocations);
        foreach (var rowIndex in location.Select(location => location.Row).Distinct())
        {
            var group = location
                .Where(location => location.Row == rowIndex)
                .OrderBy(location => location.Column);

            if (borders.HasFlag(TableBorders.Left))
            {
                this.ApplyLeftBorderToCellLocation(group.First(), tableBorderStyle);
            }

            if (borders.HasFlag(TableBorders.Right))
            {
                this.ApplyRightBorderToCellLocation(group.Last(), tableBorderStyle);
            }
        }
    }

    private void ApplyInsideBordersToSelection(TableBorders borders, ITableBorderStyle tableBorderStyle, IList<TableCellLocation> cellLocations)
    {
        var location = this.GetInsideBorderLocations(cellLocations);
        if (borders.HasFlag(TableBorders.InsideVertical))
        {
            foreach (var cellLocation in location.Item1)
            {
                this.ApplyLeftBorderToCellLocation(cellLocation, tableBorderStyle);
            }
        }

        if (borders.HasFlag(TableBorders.InsideHorizontal))
        {
            foreach (var cellLocation in location.Item2)
            {
                this.ApplyTopBorderToCellLocation(cellLocation, tableBorderStyle);
            }
        }
    }

    private void ApplyRowBordersToSelection(TableBorders borders, ITableBorderStyle tableBorderStyle, IList<TableCellLocation> cellLocations)
    {
        // Without passed locations this falls back to the outside locations of the selection or of
        // the whole table.
        var location = cellLocations ?? this.GetOutsideBorderLocations().ToList();
        foreach (var columnIndex in location.Select(location => location.Column).Distinct())
        {
            var group = location
                .Where(location => location.Column == columnIndex)
                .OrderBy(location => location.Row);

            // For each column, Bottom goes to the cell with the largest row and Top to the cell
            // with the smallest row.
            if (borders.HasFlag(TableBorders.Bottom))
            {
                this.ApplyBottomBorderToCellLocation(group.Last(), tableBorderStyle);
            }

            if (borders.HasFlag(TableBorders.Top))
            {
                this.ApplyTopBorderToCellLocation(group.First(), tableBorderStyle);
            }
        }
    }

    private void ApplyBottomBorderToCellLocation(TableCellLocation tableCellLocation, ITableBorderStyle tableBorderStyle)
    {
        var selectedCell = this.Table.ElementAt(tableCellLocation);
        selectedCell.Style.BottomBorder = tableBorderStyle;

        // Only a row with a row below it mirrors the style. In a 3-row table, rows 0 and 1 update
        // the next row's top border, while row 2 stops here.
        if (tableCellLocation.Row < this.Table.Rows.Count - 1)
        {
            var bottomCellLocation = new TableCellLocation(tableCellLocation.Column, tableCellLocation.Row + 1);
            // The neighbour receives a clone rather than the same style instance.
            this.Table.ElementAt(bottomCellLocation).Style.TopBorder = (ITableBorderStyle)selectedCell.Style.BottomBorder.Clone();
        }
    }

    private void ApplyLeftBorderToCellLocation(TableCellLocation tableCellLocation, ITableBorderStyle tableBorderStyle)
    {
        var selectedCell = this.Table.ElementAt(tableCellLocation);
        selectedCell.Style.LeftBorder = tableBorderStyle;

        // Column 0 has no left neighbour, so only the cell itself changes.
        if (tableCellLocation.Column > 0)
        {
            var leftCellLocation = new TableCellLocation(tableCellLocation.Column - 1, tableCellLocation.Row);
            this.Table.ElementAt(leftCellLocation).Style.RightBorder = (ITableBorderStyle)selectedCell.Style.LeftBorder.Clone();
        }
    }

    private void ApplyRightBorderToCellLocation(TableCellLocation tableCellLocation, ITableBorderStyle tableBorderStyle)
    {
        var selectedCell = this.Table.ElementAt(tableCellLocation);
        selectedCell.Style.RightBorder = tableBorderStyle;

        // The last column has no right neighbour to mirror onto.
        if (tableCellLocation.Column < this.Table.Columns.Count - 1)
        {
            var rightCellLocation = new TableCellLocation(tableCellLocation.Column + 1, tableCellLocation.Row);
            this.Table.ElementAt(rightCellLocation).Style.LeftBorder = (ITableBorderStyle)selectedCell.Style.RightBorder.Clone();
        }
    }

    private void ApplyTopBorderToCellLocation(TableCellLocation tableCellLocation, ITableBorderStyle tableBorderStyle)
    {
        var selectedCell = this.Table.ElementAt(tableCellLocation);
        selectedCell.Style.TopBorder = tableBorderStyle;

        // Row 0 has no row above, so no bottom border is mirrored.
        if (tableCellLocation.Row > 0)
        {
            var topCellLocation = new TableCellLocation(tableCellLocation.Column, tableCellLocation.Row - 1);
            this.Table.ElementAt(topCellLocation).Style.BottomBorder = (ITableBorderStyle)selectedCell.Style.TopBorder.Clone();
        }
    }

    private Tuple<IList<TableCellLocation>, IList<TableCellLocation>> GetInsideBorderLocations(IList<TableCellLocation> cellLocations = null)
    {
        var location = cellLocations ?? this.GetCellLocations();
        // The "first" group is the key that appears first in the list order. Except also drops
        // duplicate locations. On an empty list, First throws.
        return new Tuple<IList<TableCellLocation>, IList<TableCellLocation>>(
            location.Except(location.GroupBy(location => location.Column).First()).ToList(),
            location.Except(location.GroupBy(location => location.Row).First()).ToList());
    }

    private IList<TableCellLocation> GetOutsideBorderLocations(IList<TableCellLocation> cellLocations = null)
    {
        var location = cellLocations ?? this.GetCellLocations();
        var columns = location.GroupBy(location => location.Column).ToList();
        var rows = location.GroupBy(location => location.Row).ToList();
        // Groups keep the order of first appearance. For a list built row by row, the first and
        // last column groups are the leftmost and rightmost columns. In that case a 3x3 set
        // returns all 8 cells except the centre.
        return columns.First()
            .Union(columns.Last())
            .Union(rows.First())
            .Union(rows.Last())
            .Distinct()
            .ToList();
    }

    private IList<TableCellLocation> GetCellLocations()
    {
        // With no selection, the whole table's cells are used instead.
        if (!this.Table.SelectedCells.Any())
        {
            return this.Table.AllCells.Select(cell => this.Table.IndexOf(cell)).ToList();
        }

        return
            this.Table.SelectedCells.Select(cell => this.Table.IndexOf(cell))
                .ToList();
    }
}
