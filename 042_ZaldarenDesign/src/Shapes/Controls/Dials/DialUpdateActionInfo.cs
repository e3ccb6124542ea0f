/*
 * Maps each draggable control update action to its localized display text for the dial. Only
 * Release and Drag have text.
 */
using System;
using Zaldaren.Design.Properties;
using Zaldaren.Enums;

namespace Zaldaren.Design.Shapes.Controls.Dials
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public static class DialUpdateActionInfo
    {
        public static string GetDescription(this DraggableControlUpdateAction updateAction)
        {
            switch (updateAction)
            {
                case DraggableControlUpdateAction.Release:
                    return Resources.DialUpdateActionRelease;
                case DraggableControlUpdateAction.Drag:
                    return Resources.DialUpdateActionDrag;
                default:
                    // Any other value throws ArgumentOutOfRangeException instead of returning a
                    // description.
                    throw new ArgumentOutOfRangeException(nameof(updateAction));
            }
        }
    }
}
