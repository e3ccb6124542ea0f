/*
 * Timeline selection change events; the stop event reports how many items are selected.
 */
using System;

namespace Zaldaren.Diagnostics
{
    public partial interface ITimelineEventSource : IDisposable, IEventSource
    {
        void SelectionChangeStart();
        void SelectionChangeStop(int selectedCount);
    }
}
