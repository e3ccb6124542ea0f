using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Zaldaren.Design;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The table's operations on its rows, columns and blocks of cells. They change the model only; the
/// table shape refreshes its cell shapes, paint elements and selection afterwards. The static merge is
/// also what a pasted HTML table's row and column spans go through.
/// </summary>
internal sealed class TableOperationsManager : ITableOperationsManager
{
    private readonly ITableObjectsProvider tableObjectsProvider;

    private ITable Table => tableObjectsProvider.Table;

    public TableOperationsManager(ITableObjectsProvider tableObjectsProvider)
    {
        this.tableObjectsProvider = tableObjectsProvider;
    }

    /// <summary>
    /// The cell's row grows to the editor's height; it never shrinks here.
    /// </summary>
    public void AdjustCellSizeForEditor(ITableCell tableCell, float newSize)
    {
        var row = Table.Rows[Table.IndexOf(tableCell).Row];
        if (row.Dimension < newSize)
        {
            row.Dimension = newSize;
        }
    }

    public void ClearCells(IEnumerable<ITableCell> tableCells)
    {
        foreach (var cell in tableCells)
        {
            cell.Text = string.Empty;
        }
    }

    public void DeleteColumns()
    {
        if (Table.GetRectangularSelection() is { } bounds)
        {
            Table.DeleteColumns(bounds.SelectionStart.Column, bounds.ColumnCount);
        }
    }

    public void DeleteRows()
    {
        if (Table.GetRectangularSelection() is { } bounds)
        {
            Table.DeleteRows(bounds.SelectionStart.Row, bounds.RowCount);
        }
    }

    /// <summary>
    /// The selected columns (all columns when nothing is selected) share their total width evenly.
    /// </summary>
    public void DistributeColumns()
    {
        var bounds = Table.GetRectangularSelection();
        var columns = bounds is { } b ? Table.Columns.Skip(b.SelectionStart.Column).Take(b.ColumnCount).ToList() : Table.Columns.ToList();
        float width = columns.Sum(column => column.Dimension) / columns.Count;
        columns.ForEach(column => column.Dimension = width);
    }

    public void DistributeRows()
    {
        var bounds = Table.GetRectangularSelection();
        var rows = bounds is { } b ? Table.Rows.Skip(b.SelectionStart.Row).Take(b.RowCount).ToList() : Table.Rows.ToList();
        float height = rows.Sum(row => row.Dimension) / rows.Count;
        rows.ForEach(row => row.Dimension = height);
    }

    /// <summary>
    /// As many columns as are selected go in left or right of the selection, each as wide as the
    /// selection's first column.
    /// </summary>
    public void InsertColumns(TableOperationDirection direction)
    {
        if (Table.GetRectangularSelection() is not { } bounds)
            return;
        int index = direction == TableOperationDirection.Left ? bounds.SelectionStart.Column : bounds.SelectionStart.Column + bounds.ColumnCount;
        float width = Table.Columns[bounds.SelectionStart.Column].Dimension;
        var columns = Enumerable.Range(0, bounds.ColumnCount).Select(_ => (ITableColumn)new TableColumn { Dimension = width }).ToList();
        var cells = new Dictionary<int, IEnumerable<ITableCell>>();
        for (int row = 0; row < Table.Rows.Count; row++)
        {
            cells[row] = Enumerable.Range(0, bounds.ColumnCount).Select(_ => (ITableCell)new TableCell()).ToList();
        }
        Table.InsertColumnsAt(index, columns, cells);
    }

    /// <summary>
    /// As many rows as are selected go in above or below the selection, each as high as the
    /// selection's first row.
    /// </summary>
    public void InsertRows(TableOperationDirection direction)
    {
        if (Table.GetRectangularSelection() is not { } bounds)
            return;
        int index = direction == TableOperationDirection.Above ? bounds.SelectionStart.Row : bounds.SelectionStart.Row + bounds.RowCount;
        float height = Table.Rows[bounds.SelectionStart.Row].Dimension;
        var rows = Enumerable.Range(0, bounds.RowCount)
            .Select(_ => (ITableRow)new TableRow(Enumerable.Range(0, Table.Columns.Count).Select(_ => (ITableCell)new TableCell()).ToList()) { Dimension = height })
            .ToList();
        Table.InsertRowsAt(index, rows);
    }

    /// <summary>
    /// The merged cell keeps the first text of the block that is not empty.
    /// </summary>
    public void MergeSelectedCells()
    {
        if (Table.GetRectangularSelection() is { } bounds)
        {
            MergeCells(Table, bounds, texts => texts.FirstOrDefault(text => !string.IsNullOrEmpty(text)) ?? string.Empty);
        }
    }

    /// <summary>
    /// Cells copied from a table paste into the cells from the selection's top-left cell on, as far
    /// as the table reaches.
    /// </summary>
    public bool PasteClipboardContent(Zaldaren.Model.PasteFormatting pasteFormatting)
    {
        var dataObject = Clipboard.GetDataObject();
        if (dataObject == null || Table.GetRectangularSelection() is not { } bounds)
            return false;

        ITableCellsClipboardData? data = null;
        if (dataObject.GetDataPresent(TableCellsClipboardData.XmlDataFormat.Name))
        {
            data = dataObject.TryGetTypedDataFromXml<TableCellsClipboardData>(TableCellsClipboardData.XmlDataFormat.Name);
        }
        if (data?.Table == null)
            return false;

        var start = bounds.SelectionStart;
        for (int row = 0; row < data.Table.Rows.Count && start.Row + row < Table.Rows.Count; row++)
        {
            for (int column = 0; column < data.Table.Columns.Count && start.Column + column < Table.Columns.Count; column++)
            {
                Table.ElementAt(new TableCellLocation(start.Column + column, start.Row + row)).Text =
                    data.Table.ElementAt(new TableCellLocation(column, row)).Text;
            }
        }
        return true;
    }

    public void ScaleTable(SizeF scaleFactor)
    {
        Table.Scale(scaleFactor);
    }

    /// <summary>
    /// The cells' columns take the width and their rows the height.
    /// </summary>
    public void SetCellSize(IEnumerable<ITableCell> tableCells, SizeF size)
    {
        foreach (var location in tableCells.Select(Table.IndexOf).ToList())
        {
            Table.Columns[location.Column].Dimension = size.Width;
            Table.Rows[location.Row].Dimension = size.Height;
        }
    }

    /// <summary>
    /// The selected merged cell goes back to single cells; its text stays in the top-left one.
    /// </summary>
    public void SplitSelectedCell()
    {
        foreach (var origin in Table.SelectedCells.Where(cell => cell.RowSpan > 1 || cell.ColumnSpan > 1).ToList())
        {
            var start = Table.IndexOf(origin);
            for (int row = start.Row; row < start.Row + origin.RowSpan; row++)
            {
                for (int column = start.Column; column < start.Column + origin.ColumnSpan; column++)
                {
                    var cell = Table.ElementAt(new TableCellLocation(column, row));
                    cell.HorizontalMerge = false;
                    cell.VerticalMerge = false;
                    cell.ColumnSpan = 1;
                    cell.RowSpan = 1;
                }
            }
        }
    }

    /// <summary>
    /// Rows never stay lower than the text their cells hold: after an operation that changes text
    /// or widths, each row grows to its highest unmerged cell's text.
    /// </summary>
    public void UpdateNaturalRowHeights(TableOperation tableOperation)
    {
        switch (tableOperation)
        {
            case TableOperation.Move:
            case TableOperation.SelectionChange:
            case TableOperation.ResizeRow:
                return;
        }
        var cellShapeManager = tableObjectsProvider.TableCellShapeManager;
        if (cellShapeManager == null)
            return;
        for (int row = 0; row < Table.Rows.Count; row++)
        {
            float height = Table.Rows[row].Cells
                .Where(cell => !cell.HorizontalMerge && !cell.VerticalMerge && cell.RowSpan == 1)
                .Select(cell => cellShapeManager.ShapeAt(cell, false)?.Size.Height ?? 0)
                .DefaultIfEmpty(0)
                .Max();
            if (Table.Rows[row].Dimension < height)
                Table.Rows[row].Dimension = height;
        }
    }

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
