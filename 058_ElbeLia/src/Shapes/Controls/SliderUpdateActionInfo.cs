/*
 * Maps a draggable control update action to its localized description from the capture resources.
 */
using CaptureResources = ElbeLia.Properties.CaptureResources;
namespace ElbeLia.Shapes.Controls
{
    using Zaldaren.Enums;
    using ElbeLia.Properties;
    using System;

    public static class SliderUpdateActionInfo
    {
        public static string GetDescription(DraggableControlUpdateAction updateAction)
        {
            switch (updateAction)
            {
                case DraggableControlUpdateAction.Release:
                    return CaptureResources.Resources.SliderUpdateActionRelease;
                case DraggableControlUpdateAction.Drag:
                    return CaptureResources.Resources.SliderUpdateActionDrag;
                default:
                    // Any action other than Release or Drag throws NotImplementedException instead
                    // of returning a description.
                    throw new NotImplementedException();
            }
        }
    }
}
