/*
 * Table shape contract that adds table editing to the text box base and, through
 * ITableObjectsProvider, exposes the managers behind it. It has two initializers: one builds from
 * dimensions, the other from copied cells with a paste-in-place flag. Beyond these come row and
 * column insertion and deletion, merge, split, distribute, fill, border and cell-size commands,
 * mouse and keyboard selection handling, change notifications, and per-cell setters keyed by a
 * string cell id.
 */
using Enums = Zaldaren.Enums;
using Zaldaren.Drawing.Imaging;
using Zaldaren.Design;
using Zaldaren.Design.Shapes;
using ElbeLia.Shapes.Controls.Tables;
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableShape : ITextBoxBase, ITableObjectsProvider
{
    bool Resizing { get; }

    void Initialize(ISlideBase slide, TableDimensions tableDimensions);

    void Initialize(ISlideBase slide, ITableCellsClipboardData tableCellsClipboardData, bool pasteInPlace);

    void InsertRow(bool insertAboveSelectedRow);

    void DeleteSelectedRows();

    void DeleteSelectedColumns();

    void ClearTableSelection();

    /// <summary>
    /// The drag location here is an integer Point, while mouse selection takes a PointF.
    /// </summary>
    void ResizeTableUnitOnDrag(DragEdge dragEdge, int resizedCellIndex, Point newDragLocation);
        
    IEnumerable<ITableCellBackgroundStyle> GetBackgroundStyles();

    IEnumerable<ITableBorderStyle> GetBorderStyles(TableBorders borders);

    void DistributeColumns();

    void DistributeRows();

    void MergeCells();

    void SplitCells();

    void InsertColumn(bool insertLeftOfSelectedColumn);

    /// <summary>
    /// The gradient defaults to null, so a call with only a fill color is valid.
    /// </summary>
    void SetCellStyle(ThemeColor fillColor, IGradient selectedGradient = null);

    void SetBorder(TableBorders borders, float weight, Enums.DashType dashType, ThemeColor themeColor);

    void SetCellSize(IEnumerable<ITableCell> tableCells, SizeF size);

    void SetHeaderRowState(bool enabledState);

    void SetBandedRowState(bool enabledState);

    void AdjustCellSizeForEditor(ITableCell cell, float newSize);

    void ApplyQuickStyle(IQuickStyle quickStyle);
    bool OnKeyboardSelectionChanged(Keys keyData);

    /// <summary>
    /// Handle selection changed for table cell selections using mouse interaction.
    /// </summary>
    bool OnMouseSelectionChanged(PointF mouseLocation, TableSelectionUnit tableSelectionUnit, TableSelectionMode selectionMode);

    void NotifySelectionChanged();

    void NotifyTableCellTextChanged();

    void NotifyCellsMerged();

    /// <summary>
    /// Among the setters keyed by cell id, this one returns nothing while the other four return a
    /// bool.
    /// </summary>
    void SetAltTextOnCell(string cellId, string value);

    bool SetEditTextOnCell(string cellId, string value);

    bool SetTextDirectionOnCell(string cellId, Enums.TextDirection value);

    bool SetTextShadowOnCell(string cellId, bool value);

    bool SetVerticalAlignOnCell(string cellId, Enums.VerticalAlign value);

    void UnsetBorder(TableBorders borders);
}
