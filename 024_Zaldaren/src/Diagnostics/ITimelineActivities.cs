/*
 * SelectionChange's callback supplies an int, the same type as SelectionChangeStop's
 * selectedCount.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public interface ITimelineActivities
    {
        IActivity SelectionChange(Func<int> stopMethodArgsFunc);
    }
}
