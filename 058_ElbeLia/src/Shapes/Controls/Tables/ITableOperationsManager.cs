using ElbeLia.Shapes.Controls.Tables.Model;
using System.Drawing;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Interface in charge of various table operations
/// </summary>
public interface ITableOperationsManager
{
    /// <summary>
    /// Adjust a cell's size to account for the inplace editor's growth while
    /// editing the text in the cell
    /// </summary>
    void AdjustCellSizeForEditor(ITableCell tableCell, float newSize);
    /// <summary>
    /// Empties the given cells but keeps the rows and columns.
    /// </summary>
    void ClearCells(IEnumerable<ITableCell> tableCells);
    /// <summary>
    /// Delete, Insert, Merge and Split act on the current selection, not on indexes that are passed
    /// in.
    /// </summary>
    void DeleteColumns();
    void DeleteRows();
    void DistributeColumns();
    void DistributeRows();
    void InsertColumns(TableOperationDirection direction);
    void InsertRows(TableOperationDirection direction);
    void MergeSelectedCells();
    /// <summary>
    /// Returns false when nothing on the clipboard could be pasted.
    /// </summary>
    bool PasteClipboardContent(Zaldaren.Model.PasteFormatting pasteFormatting);
    /// <summary>
    /// Multiplies the table's width and height by the given factors; for example a factor of 2 by 1
    /// doubles only the width.
    /// </summary>
    void ScaleTable(SizeF scaleFactor);
    void SetCellSize(IEnumerable<ITableCell> tableCells, SizeF size);
    void SplitSelectedCell();
    /// <summary>
    /// Recomputes row heights from their content after the given operation.
    /// </summary>
    void UpdateNaturalRowHeights(TableOperation tableOperation);
}
