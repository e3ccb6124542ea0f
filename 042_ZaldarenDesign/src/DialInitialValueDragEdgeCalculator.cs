/*
 * Handles dragging of the dial's initial-value handle. It reports its drag edge and mark type,
 * reads the shape layer's flag for dragging the initial value, and finds the indicator's initial
 * mark.
 */
using Zaldaren.Drawing.Imaging;
using System.Linq;

namespace Zaldaren.Design;

internal class DialInitialValueDragEdgeCalculator : IDialHandleDragEdgeCalculator
{
    public DragEdge DragEdge => DragEdge.DialInitialValue;

    public DialRotationIndicatorMarkType MarkType => DialRotationIndicatorMarkType.Initial;

    public bool IsShapeLayerCurrentlyDragging(ShapeLayer shapeLayer)
    {
        return shapeLayer.IsDraggingDialInitialValue;
    }

    public DialRotationIndicatorMarkData? GetIndicatorMarkDataForHandle(DialRotationIndicatorData indicatorData)
    {
        // Returns the first interval mark whose mark type contains Initial; if no mark matches,
        // FirstOrDefault yields the default value.
        return indicatorData.IntervalMarks.FirstOrDefault(mark => mark.MarkType.Contains(DialRotationIndicatorMarkType.Initial));
    }
}
