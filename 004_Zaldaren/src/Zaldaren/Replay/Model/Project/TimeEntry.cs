using System;

namespace Zaldaren.Replay.Model.Project
{
    /// <summary>
    /// The base of timeline entries: the time range it takes; disposing is left to the entry.
    /// </summary>
    public abstract class TimeEntry : ITimeEntry, IDisposable
    {
        protected TimeEntry(TimeRange range)
        {
            Range = range;
        }

        public TimeRange Range { get; set; }

        public abstract void Dispose();
    }
}
