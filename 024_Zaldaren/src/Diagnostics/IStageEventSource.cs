/*
 * Stage editing events. Move, resize and select operations come as start and stop pairs: the start
 * carries the reason and initial geometry, and the stop carries the final values.
 * MoveShapeCanceled and ShapeCopyHere are single events.
 */
using System;

namespace Zaldaren.Diagnostics;

public partial interface IStageEventSource : IDisposable, IEventSource
{
    void MoveSelectionStart();
    void MoveSelectionStop(int movedCount);
    void ResizeSelectionStart();
    void ResizeSelectionStop(int resizedCount);
    void MoveShapeStart(int moveReason, string typeName, string displayName, float left, float top);
    void MoveShapeStop(string typeName, string displayName, float left, float top);
    void MoveShapeCanceled(string typeName, string displayName);
    void ResizeShapeStart(int resizeReason, string typeName, string displayName, float width, float height);
    void ResizeShapeStop(string typeName, string displayName, float width, float height);
    void ShapeCopyHere(string typeName, string displayName, float copyLeft, float copyTop);
    void SelectionChangeStart();
    void SelectionChangeStop();
    /// <summary>
    /// Selection reasons are ulong, unlike the int reasons used for moves and resizes.
    /// </summary>
    void SelectShapeStart(ulong reason, string typeName, string displayName);
    void SelectShapeStop(ulong reason, string typeName, string displayName);
}
