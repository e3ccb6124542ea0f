/*
 * Wraps System.Progress<T> so that reports surface as an event: handlers attach directly to the
 * inner Progress, and Report forwards through the explicit IProgress interface.
 */
using System;

namespace Zaldaren.ThreeSixty.Core.Internal
{
    internal sealed class EventedProgress<T> : IEventedProgress<T>
    {
        private readonly System.Progress<T> progress;

        public EventedProgress()
        {
            progress = new System.Progress<T>();
        }

        public event EventHandler<T> ProgressChanged
        {
            add => progress.ProgressChanged += value;
            remove => progress.ProgressChanged -= value;
        }

        public void Report(T value)
        {
            ((IProgress<T>)progress).Report(value);
        }
    }
}
