using Zaldaren.Design;
using Zaldaren.Model.Text;
using ElbeLia.Shapes.Controls.Tables.Model;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// The text defaults one table cell's text is laid out and painted with: the table shape's own
/// (its theme, fonts and colours, at the given opacity), with the cell's text shadow setting.
/// </summary>
public sealed class TableCellTextBaseFormat : TextBaseFormat, ITextBaseFormat
{
    private readonly ITableCell tableCell;

    public TableCellTextBaseFormat(ITableObjectsProvider tableObjectsProvider, ITableCell tableCell, float alpha)
        : base((ITextBaseFormat)tableObjectsProvider.TableShape, tableObjectsProvider.TableShape.DrawingTheme, tableObjectsProvider.TableShape.GetDefaultFontName(), false, alpha)
    {
        this.tableCell = tableCell;
    }

    bool ITextBaseFormat.DefaultTextShadow => tableCell.TextShadow;
}
