/*
 * Gets and sets border styles for chosen table borders; when omitted, SetBorderStyle's all-cells
 * flag is false and its location list is null.
 */
using ElbeLia.Shapes.Controls.Tables.Model;
using ElbeLia.Tables;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Controls.Tables;

public interface ITableBorderManager
{
    IEnumerable<ITableBorderStyle> GetBorderStyles(TableBorders borders);
    void SetBorderStyle(TableBorders borders, ITableBorderStyle tableBorderStyle, bool applyStyleToAllCells = false, IList<TableCellLocation> cellLocations = null);
}
