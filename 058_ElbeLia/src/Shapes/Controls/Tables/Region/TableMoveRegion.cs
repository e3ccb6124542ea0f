/*
 * Hit-test frame for moving the table. A point counts only when it lies inside Region and outside
 * NonRegionArea.
 */
namespace ElbeLia.Shapes.Controls.Tables.Region;

using Drawing = Zaldaren.Drawing;
using System.Drawing;

using Zaldaren.Drawing.Imaging;

internal class TableMoveRegion : TableRegion
{
    internal RectangleF NonRegionArea { get; }

    public TableMoveRegion(RectangleF region, int regionWidth) : base(DragEdge.Move, region, regionWidth)
    {
        // The inner rectangle reaches Region's bottom edge, so only top, left and right bands
        // remain. For Region (-5, -5, 210, 110) and width 10 it is (5, 5, 190, 100).
        this.NonRegionArea = new RectangleF(region.X + this.RegionWidth, region.Y + this.RegionWidth, region.Width - 2 * this.RegionWidth, region.Height - this.RegionWidth);
    }

    public override bool IsPointOverRegion(PointF point)
    {
        return this.Region.Contains(point) && !this.NonRegionArea.Contains(point);
    }
}
