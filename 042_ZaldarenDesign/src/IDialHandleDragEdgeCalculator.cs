/*
 * Internal contract reporting a handle's DragEdge and mark type, testing whether a ShapeLayer is
 * dragging, and selecting that handle's mark data from indicator data.
 */
using Zaldaren.Drawing.Imaging;

namespace Zaldaren.Design;

internal interface IDialHandleDragEdgeCalculator
{
    #region properties
    DragEdge DragEdge { get; }

    DialRotationIndicatorMarkType MarkType { get; }
    #endregion

    #region methods
    bool IsShapeLayerCurrentlyDragging(ShapeLayer shapeLayer);

    DialRotationIndicatorMarkData GetIndicatorMarkDataForHandle(DialRotationIndicatorData indicatorData);
    #endregion
}
