using System.Collections.Generic;
using ElbeLia.Shapes.Controls.Tables.Region;

namespace ElbeLia.Shapes.Controls.Tables;

/// <summary>
/// Builds the lists of cell text, lines and rectangles to paint for each operation.
/// </summary>
public interface ITablePaintElementCalculator
{
    /// <summary>
    /// IReadOnlyList containing all of the table cell text elements that need painting
    /// </summary>
    IReadOnlyList<TableCellTextElement> TableCellTextElements { get; }

    /// <summary>
    /// IReadOnlyList containing all of the lines that need painting
    /// </summary>
    IReadOnlyList<TableLine> TableLines { get; }

    /// <summary>
    /// IReadOnlyList containing all of the rectangles that need painting
    /// </summary>
    IReadOnlyList<TableRectangle> TableRectangles { get; }

    /// <summary>
    /// Recalculates meta data (position, size, transformation matrix) on the
    /// collection of table cell text element instances.
    /// </summary>
    void RecalculateTableCellTextElements(TableOperation tableOperation, IEnumerable<ITableRegion> cellRegions);

    /// <summary>
    /// Call this after a layout change so the three element lists match the table again.
    /// </summary>
    void RecalculateTablePaintElements(TableOperation tableOperation);
}
