/*
 * A disposable timer handle that can be stopped or given a new due time.
 */
using System;

namespace Zaldaren
{
    public interface ITimer : IDisposable
    {
        void Stop();

        void Change(TimeSpan dueTime);
    }
}
