/*
 * Ties the start-position drag edge to the Start mark type by reading the layer's start-position
 * drag flag and picking the first interval mark flagged as Start.
 */
namespace Zaldaren.Design;

using System.Linq;
using Zaldaren.Drawing.Imaging;

internal class DialStartPositionDragEdgeCalculator : IDialHandleDragEdgeCalculator
{
    public DragEdge DragEdge => DragEdge.DialStartPosition;

    public DialRotationIndicatorMarkType MarkType => DialRotationIndicatorMarkType.Start;

    public bool IsShapeLayerCurrentlyDragging(ShapeLayer shapeLayer)
    {
        return shapeLayer.IsDraggingDialStartPosition;
    }

    public DialRotationIndicatorMarkData GetIndicatorMarkDataForHandle(DialRotationIndicatorData indicatorData)
    {
        // Marks can carry several types; default is returned when no mark includes Start.
        return indicatorData.IntervalMarks.FirstOrDefault(mark => mark.MarkType.Contains(DialRotationIndicatorMarkType.Start));
    }
}
