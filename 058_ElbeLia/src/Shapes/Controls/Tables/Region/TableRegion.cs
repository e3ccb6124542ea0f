/*
 * Base hit-test area that pairs a drag kind with a rectangle in table coordinates and a strip
 * thickness. By default a point hits when the rectangle contains it, and subclasses override that
 * test to narrow the area.
 */
namespace ElbeLia.Shapes.Controls.Tables.Region;

using Drawing = Zaldaren.Drawing;
using Zaldaren.Drawing.Imaging;
using System.Drawing;


internal class TableRegion : ITableRegion
{
    public DragEdge DragEdge { get; }
    public int RegionWidth { get; }

    internal RectangleF Region { get; }

    public TableRegion(DragEdge dragEdge, RectangleF region, int regionWidth)
    {
        this.DragEdge = dragEdge;
        this.Region = region;
        this.RegionWidth = regionWidth;
    }

    public virtual bool IsPointOverRegion(PointF point)
    {
        // RectangleF.Contains includes the left and top edges but not the right and bottom ones.
        return this.Region.Contains(point);
    }
}
