/*
 * Text formatter aimed at one table cell, chosen by the cell or by its location, that exposes the
 * cell being edited and its bounds.
 */
using ElbeLia.Shapes.Controls.Tables.Model;
using Zaldaren.Design.Shapes;
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableTextFormatterDelegate : ITextFormatter
{
    ITableCell CellBeingEdited { get; }
    RectangleF CellBounds { get; }

    void SetContextForCell(ITableCell tableCell);
    void SetContextForCell(TableCellLocation tableCellLocation);
}
