using System.Windows.Forms;

namespace Zaldaren.Drawing.Imaging;

/// <summary>
/// One candidate snap of a dragged layer: the snap line (its orientation and position), the edge
/// of the layer that comes near it and the signed distance from that edge to the line. IsSelf marks
/// a line of the layer's own bounds from before the drag.
/// </summary>
public class SnapProximity
{
    public SnapProximity(Orientation orientation, DragEdge snappedEdge, float distanceToSnap, float snapPosition, bool isSelf)
    {
        Orientation = orientation;
        SnappedEdge = snappedEdge;
        DistanceToSnap = distanceToSnap;
        SnapPosition = snapPosition;
        IsSelf = isSelf;
    }

    public Orientation Orientation { get; }

    public DragEdge SnappedEdge { get; }

    public float DistanceToSnap { get; }

    public float SnapPosition { get; }

    public bool IsSelf { get; }
}
