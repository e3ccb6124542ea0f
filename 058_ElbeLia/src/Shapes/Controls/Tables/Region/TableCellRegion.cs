/*
 * Hit-test area for one whole table cell, tagged with that cell's column and row. Its RegionWidth
 * is the cell width converted to an integer.
 */
namespace ElbeLia.Shapes.Controls.Tables.Region;

using System;
using System.Drawing;

using Zaldaren.Drawing.Imaging;

internal sealed class TableCellRegion : TableRegion
{
    public TableCellLocation TableCellLocation { get; }
    public TableCellRegion(RectangleF region, TableCellLocation tableCellLocation) : base(DragEdge.Content, region, Convert.ToInt32(region.Width))
    {
        this.TableCellLocation = tableCellLocation;
    }
}
