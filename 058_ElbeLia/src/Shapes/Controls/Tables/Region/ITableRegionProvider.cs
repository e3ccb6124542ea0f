using System.Collections.Generic;
using System.Drawing;

namespace ElbeLia.Shapes.Controls.Tables.Region;

public interface ITableRegionProvider
{
    /// <summary>
    /// A collection of ITableRegion instances that indicate the region (or zone)
    /// that an interactive edge (or side) will start resizing themselves.
    /// 
    /// Should contain ITableRegion instances for all
    ///     - Vertical row sides
    ///     - Horizontal column sides
    ///     - NOT the table edges - don't resize table
    /// </summary>
    IReadOnlyList<ITableRegion> TableRegions { get; }

    /// <summary>
    /// Resize the collection of cell regions that represent the area where
    /// a user drag motion must be started to resize that edge of the cell.
    /// </summary>
    void Recalculate(TableOperation tableSize);

    /// <summary>
    /// Returns null when the point is over no resize region.
    /// </summary>
    ITableRegion GetRegionUnderPoint(PointF point);
}
