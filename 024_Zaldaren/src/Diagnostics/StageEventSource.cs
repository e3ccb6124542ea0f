/*
 * Event source for stage editing. It has start/stop pairs for moving and resizing a selection or a
 * single shape, for selection changes and for selecting a shape. Two unpaired events report a copy
 * placed and a move canceled. Ids run from 1 to 14 without gaps; only the four selection-related
 * id constants are public.
 */
namespace Zaldaren.Diagnostics;

using System.Diagnostics.Tracing;

[EventSource(Name = "Zaldaren-360-Stage")]
sealed class StageEventSource : EventSource, IStageEventSource
{
    #region MoveSelection

    const int StageMoveSelectionStartId = 1;
    [Event(StageMoveSelectionStartId, Level = EventLevel.Informational)]
    public void MoveSelectionStart()
    {
        WriteEvent(StageMoveSelectionStartId);
    }

    const int StageMoveSelectionStopId = 2;
    [Event(StageMoveSelectionStopId, Level = EventLevel.Informational)]
    public void MoveSelectionStop(int movedCount)
    {
        // The stop event carries the count supplied by the activity's callback.
        WriteEvent(StageMoveSelectionStopId, movedCount);
    }

    #endregion

    #region ResizeSelection

    const int StageResizeSelectionStartId = 3;
    [Event(StageResizeSelectionStartId, Level = EventLevel.Informational)]
    public void ResizeSelectionStart()
    {
        WriteEvent(StageResizeSelectionStartId);
    }

    const int StageResizeSelectionStopId = 4;
    [Event(StageResizeSelectionStopId, Level = EventLevel.Informational)]
    public void ResizeSelectionStop(int resizedCount)
    {
        WriteEvent(StageResizeSelectionStopId, resizedCount);
    }

    #endregion

    #region MoveShape

    const int StageMoveShapeStartId = 5;
    [Event(StageMoveShapeStartId, Level = EventLevel.Informational)]
    public void MoveShapeStart(int moveReason, string typeName, string displayName, float left, float top)
    {
        // Mixed int, string and float arguments are written in the same order as the method
        // parameters, which is the order the manifest describes.
        WriteEvent(StageMoveShapeStartId, moveReason, typeName, displayName, left, top);
    }

    const int StageMoveShapeStopId = 6;
    [Event(StageMoveShapeStopId, Level = EventLevel.Informational)]
    public void MoveShapeStop(string typeName, string displayName, float left, float top)
    {
        // The stop event has no reason; it reports the shape and its final left and top.
        WriteEvent(StageMoveShapeStopId, typeName, displayName, left, top);
    }

    const int StageShapeCopyHereId = 7;
    [Event(StageShapeCopyHereId, Level = EventLevel.Informational)]
    public void ShapeCopyHere(string typeName, string displayName, float copyLeft, float copyTop)
    {
        // Not paired with a start event. It reports the shape and the copy's left and top
        // coordinates.
        WriteEvent(StageShapeCopyHereId, typeName, displayName, copyLeft, copyTop);
    }

    const int StageMoveShapeCanceledId = 8;
    [Event(StageMoveShapeCanceledId, Level = EventLevel.Informational)]
    public void MoveShapeCanceled(string typeName, string displayName)
    {
        // Identifies the shape by type and display name only, with no position.
        WriteEvent(StageMoveShapeCanceledId, typeName, displayName);
    }

    #endregion

    #region ResizeShape

    const int StageResizeShapeStartId = 9;
    [Event(StageResizeShapeStartId, Level = EventLevel.Informational)]
    public void ResizeShapeStart(int resizeReason, string typeName, string displayName, float width, float height)
    {
        // Same layout as the move start, with width and height in place of left and top.
        WriteEvent(StageResizeShapeStartId, resizeReason, typeName, displayName, width, height);
    }

    const int StageResizeShapeStopId = 10;
    [Event(StageResizeShapeStopId, Level = EventLevel.Informational)]
    public void ResizeShapeStop(string typeName, string displayName, float width, float height)
    {
        // Reports the final width and height along with the shape's names.
        WriteEvent(StageResizeShapeStopId, typeName, displayName, width, height);
    }

    #endregion

    #region SelectionChanged

    /// <summary>
    /// The selection ids are public constants, unlike the other ids in this source.
    /// </summary>
    public const int StageSelectionChangeStartId = 11;
    [Event(StageSelectionChangeStartId, Level = EventLevel.Informational)]
    public void SelectionChangeStart()
    {
        WriteEvent(StageSelectionChangeStartId);
    }

    public const int StageSelectionChangeStopId = 12;
    [Event(StageSelectionChangeStopId, Level = EventLevel.Informational)]
    public void SelectionChangeStop()
    {
        WriteEvent(StageSelectionChangeStopId);
    }

    public const int StageSelectShapeStartId = 13;
    [Event(StageSelectShapeStartId, Level = EventLevel.Informational)]
    public void SelectShapeStart(ulong reason, string typeName, string displayName)
    {
        // The reason is written as a 64-bit unsigned payload, ahead of both names.
        WriteEvent(StageSelectShapeStartId, reason, typeName, displayName);
    }

    public const int StageSelectShapeStopId = 14;
    [Event(StageSelectShapeStopId, Level = EventLevel.Informational)]
    public void SelectShapeStop(ulong reason, string typeName, string displayName)
    {
        // Written with the same three values the start event received.
        WriteEvent(StageSelectShapeStopId, reason, typeName, displayName);
    }

    #endregion
}
