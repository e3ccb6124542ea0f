using ElbeLia.Shapes.Controls.Tables.Model;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The cell selection: its bounds, its origin, and the mouse and keyboard changes to it.
/// </summary>
public interface ITableSelectionManager
{
    /// <summary>
    /// Bounds of the cells in the current selection of the table.
    /// </summary>
    TableCellSelectionBounds? CurrentSelection { get; }

    /// <summary>
    /// TableCellLocation where the selection started
    /// </summary>
    TableCellLocation? SelectionOrigin { get; }

    /// <summary>
    /// Merged cells make a selection's rectangle differ from its cell list, so cells are gathered
    /// from the bounds.
    /// </summary>
    IEnumerable<ITableCell> GetCellsWithinBounds(TableCellSelectionBounds selectionBounds);

    /// <summary>
    /// Clear the current selection state.
    /// </summary>
    void ClearSelection();

    /// <summary>
    /// Merge needs a rectangular selection; with merged cells the selection can take other shapes.
    /// </summary>
    bool IsSelectionRectangular();

    /// <summary>
    /// Keyboard navigation in the edit mode is handled by creating a new table cell inplace editor,
    /// setting its formatter context, and passing along the select key data.
    /// </summary>
    bool OnKeyboardNavigationInEditMode(Keys keyData);

    /// <summary>
    /// Handle selection changed for table cell selections using keyboard interaction.
    /// </summary>
    bool OnKeyboardSelectionChanged(Keys keyData);

    /// <summary>
    /// Handle selection changed for table cell selections using mouse interaction.
    /// </summary>
    bool OnMouseSelectionChanged(PointF mouseLocation, TableSelectionUnit tableSelectionUnit, TableSelectionMode tableSelectionMode);

    /// <summary>
    /// Replaces the current selection with this one cell.
    /// </summary>
    void Select(ITableCell cell);

    /// <summary>
    /// Reindex the currently selected cells after some form of operation that effects the table layout.
    /// Currently we are only handling Insert and Delete for columns and rows since only those operations
    /// change indexes.
    /// </summary>
    void UpdateSelectionForOperation(TableOperation operation, TableOperationDirection direction);

    /// <summary>
    /// Null clears the origin, so the next shift-selection has no anchor cell.
    /// </summary>
    void UpdateSelectionOrigin(TableCellLocation? tableCellLocation);
}
