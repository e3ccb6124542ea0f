/*
 * Table region with a drag edge and a width that tests whether a point lies over it.
 */
using Zaldaren.Drawing.Imaging;
using ElbeLia.Shapes.Controls.Tables.Model;
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Tables.Region;

public interface ITableRegion
{
    DragEdge DragEdge { get; }
    int RegionWidth { get; }

    bool IsPointOverRegion(PointF point);
}
