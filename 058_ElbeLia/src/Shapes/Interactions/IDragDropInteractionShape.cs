/*
 * Drag-and-drop interaction settings: a single-drop limit, the return mode and return to the start
 * point, snapping to targets and where to snap, one-at-a-time reveal with a Guid reveal order, and
 * delayed feedback.
 */
using Zaldaren.Design;
using Zaldaren.Enums;
using System;
using System.Collections.Generic;

namespace ElbeLia.Shapes.Interactions;

public interface IDragDropInteractionShape : IFreeFormInteractionBaseShape
{
    bool AllowOnlyOneDropItem { get; set; }

    DragDropReturnMode ReturnMode { get; set; }

    DragDropSnapLocation SnapLocation { get; set; }

    bool SnapToTargets { get; set; }

    bool RevealDragOneAtTime { get; set; }

    bool DelayFeedback { get; set; }

    bool ReturnToStartPoint { get; set; }
    
    IReadOnlyList<Guid> RevealOrder { get; set; }
}
