/*
 * Maps each DragDropReturnMode value to its localized description from CaptureResources, for use
 * as an extension method on the enum.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
using System;
using Zaldaren.Enums;
using ElbeLia.Properties;

namespace ElbeLia.Shapes.Interactions;

static class DragDropReturnModeInfo
{
    public static string GetDescription(this DragDropReturnMode dragDropReturnMode)
    {
        // Any value other than the two listed throws ArgumentOutOfRangeException instead of
        // returning a default text.
        return dragDropReturnMode switch
        {
            DragDropReturnMode.OutsideDropTarget => CaptureResources.Resources.OutsideDropTarget,
            DragDropReturnMode.OutsideCorrectDropTarget => CaptureResources.Resources.OutsideCorrectDropTarget,
            _ => throw new ArgumentOutOfRangeException("dragDropReturnMode"),
        };
    }
}
