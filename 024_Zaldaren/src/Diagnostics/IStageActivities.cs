/*
 * Creates stage activity scopes. Values known at the start are passed directly, while values known
 * only afterwards, such as moved counts or a shape's final name and position, come through Func
 * callbacks shaped like the matching Stop event's arguments.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public interface IStageActivities
    {
        IActivity MoveSelection(Func<int> movedCountFunc);
        IActivity ResizeSelection(Func<int> resizedCountFunc);
        IActivity MoveShape(int moveReason, string typeName, string displayName, float left, float top, Func<(string typeName, string displayName, float left, float top)> movedFunc);
        IActivity ResizeShape(int resizeReason, string typeName, string displayName, float width, float height, Func<(string typeName, string displayName, float width, float height)> resizedFunc);
        IActivity SelectionChange();
        IActivity SelectShape(ulong reason, string typeName, string displayName);
    }
}
