/*
 * Names the table edits passed to appearance, paint, region, row-height, cell-shape and selection
 * updates so each can react to the change.
 */
namespace ElbeLia.Shapes.Controls.Tables;

public enum TableOperation
{
    BandedRowsChange,
    BorderChanged,
    CellStyleChanged,
    ClearCells,
    DeleteColumn,
    DeleteRow,
    DistributeColumns,
    DistributeRows,
    Edit,
    HeaderRowChange,
    Initialize,
    InsertColumn,
    InsertRow,
    MergeCells,
    Move,
    Paste,
    ResizeCell,
    ResizeColumn,
    ResizeRow,
    SelectionChange,
    SplitCells,
    TextStyleChanged
}
