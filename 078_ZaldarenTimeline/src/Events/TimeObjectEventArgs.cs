/*
 * Passes one time item to event handlers; only the constructor sets it.
 */
using System;
using Zaldaren.Timeline.Interfaces.Model;

namespace Zaldaren.Timeline.Events
{
    public sealed class TimeObjectEventArgs : EventArgs
    {
        public ITime Time { get; }

        public TimeObjectEventArgs(ITime time)
        {
            Time = time;
        }
    }
}
