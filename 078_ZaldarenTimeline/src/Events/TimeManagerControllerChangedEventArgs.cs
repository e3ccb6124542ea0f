/*
 * Carries the time manager controller to handlers of a controller-change event; only the
 * constructor sets it.
 */
using System;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Events
{
    public sealed class TimeManagerControllerChangedEventArgs : EventArgs
    {
        public ITimeManagerController TimeManagerController { get; }

        public TimeManagerControllerChangedEventArgs(ITimeManagerController timeManager)
        {
            TimeManagerController = timeManager;
        }
    }
}
