/*
 * Builds activities for stage interactions: moving and resizing selections or single shapes,
 * changing the selection, and selecting a shape. Each method writes its start event right away. It
 * then gives Create the matching stop method and, where that stop method takes arguments, a
 * callback supplying them.
 */
namespace Zaldaren.Diagnostics;

using System;

sealed class StageActivities : Activities<IStageEventSource>, IStageActivities
{
    // constructors
    public StageActivities(IStageEventSource eventSource) : base(eventSource)
    {
    }

    // methods
    public IActivity MoveSelection(Func<int> movedCountFunc)
    {
        EventSource.MoveSelectionStart();
        // movedCountFunc returns an int, the parameter MoveSelectionStop expects.
        return Create(ActivityType.StageMoveSelection, EventSource.MoveSelectionStop, movedCountFunc);
    }

    public IActivity ResizeSelection(Func<int> resizedCountFunc)
    {
        EventSource.ResizeSelectionStart();
        return Create(ActivityType.StageResizeSelection, EventSource.ResizeSelectionStop, resizedCountFunc);
    }

    public IActivity MoveShape(int moveReason, string typeName, string displayName, float left, float top, Func<(string typeName, string displayName, float left, float top)> movedFunc)
    {
        EventSource.MoveShapeStart(moveReason, typeName, displayName, left, top);
        // movedFunc returns the stop payload: type name, display name and the final left/top
        // position, in MoveShapeStop's parameter order. The reason is passed only to the start
        // event.
        return Create(ActivityType.StageMoveShape, EventSource.MoveShapeStop, movedFunc);
    }

    public IActivity ResizeShape(int resizeReason, string typeName, string displayName, float width, float height, Func<(string typeName, string displayName, float width, float height)> resizedFunc)
    {
        EventSource.ResizeShapeStart(resizeReason, typeName, displayName, width, height);
        // resizedFunc likewise supplies the final width and height for ResizeShapeStop.
        return Create(ActivityType.StageResizeShape, EventSource.ResizeShapeStop, resizedFunc);
    }

    public IActivity SelectionChange()
    {
        EventSource.SelectionChangeStart();
        return Create(ActivityType.StageSelectionChange, EventSource.SelectionChangeStop);
    }

    public IActivity SelectShape(ulong reason, string typeName, string displayName)
    {
        EventSource.SelectShapeStart(reason, typeName, displayName);
        // The lambda captures the start arguments, so the stop event repeats the same reason, type
        // name and display name.
        return Create(ActivityType.StageSelectShape, EventSource.SelectShapeStop, () => (reason, typeName, displayName));
    }
}
