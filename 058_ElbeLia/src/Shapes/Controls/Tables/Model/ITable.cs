using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Design.Localization.Properties;
using System.Drawing;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables.Model;

/// <summary>
/// Cells are kept in rows; merged areas keep the cells they cover, and those cells are marked
/// inaccessible.
/// </summary>
public interface ITable : IDeserializationComplete, IXSerializable, IXElementCreator
{
    /// <summary>
    /// IEnumerable of ITableCell instances containing every cell in the table
    /// even if it's accessible or not.
    /// </summary>
    /// <value>IEnumerable with every cell in the table</value>
    IEnumerable<ITableCell> AllCells { get; }

    string AltText { get; set; }

    /// <summary>
    /// Localized AltText string
    /// </summary>
    LocalizedString LocalizedAltTextString { get; }

    bool BandedRows { get; set; }

    /// <summary>
    /// IReadOnlyList on table columns that can be navigated and have their
    /// actual size set.
    /// </summary>
    IReadOnlyList<ITableColumn> Columns { get; }

    bool HeaderRow { get; set; }

    /// <summary>
    /// IReadOnlyList on table rows that can be navigated and have their
    /// actual size set.
    /// </summary>
    IReadOnlyList<ITableRow> Rows { get; }

    /// <summary>
    /// IEnumerable of ITableCell instances containing every selected cell.
    /// </summary>
    IEnumerable<ITableCell> SelectedCells { get; }
    /// <summary>
    /// The total of the column widths and row heights.
    /// </summary>
    SizeF Size { get; }

    /// <summary>
    /// Removes count columns starting at index, together with their cells in every row.
    /// </summary>
    void DeleteColumns(int index, int count);

    void DeleteRows(int index, int count);

    ITableCell ElementAt(string tableCellId);

    ITableCell ElementAt(TableCellLocation tableCellLocation);

    /// <summary>
    /// Returns the top-left cell of the merged area that covers the given cell.
    /// </summary>
    ITableCell FindMergeOriginForCell(ITableCell tableCell);

    ITableCell FindMergeOriginForCell(TableCellLocation tableCellLocation);

    ITableCell FindMergeOriginForCell(ITableCell tableCell, TableCellLocation tableCellLocation);

    SizeF GetCellSize(TableCellLocation location);

    /// <summary>
    /// Null when the selected cells do not make up a rectangle.
    /// </summary>
    TableCellSelectionBounds? GetRectangularSelection();

    TableCellLocation IndexOf(ITableCell cell);

    /// <summary>
    /// cellsToInsert maps each row index to the cells added to that row for the new columns.
    /// </summary>
    void InsertColumnsAt(int index, IEnumerable<ITableColumn> columsToInsert, IDictionary<int, IEnumerable<ITableCell>> cellsToInsert);

    void InsertRowsAt(int index, IEnumerable<ITableRow> rowsToInsert);

    void ResetCellSelection();

    void Scale(SizeF scaleFactor);

    void SelectAll();
    string GetAltTextForLanguage(ILanguage language);
}
