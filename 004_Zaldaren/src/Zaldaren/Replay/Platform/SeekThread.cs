/*
 * Runs seeks on a dedicated thread and keeps only the newest request. EnqueueSeek stores a target
 * under a lock on _work, sets _work and clears _idle. The thread takes the stored target, replaces
 * it with NoSeek and runs the provider. It sets _idle only if no newer target arrived during the
 * seek. If targets of 7s and then 9s arrive while a 5s seek is running, only the 9s seek runs
 * next.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Zaldaren.Replay.Platform
{
    class SeekThread : IDisposable
    {
        #region Delegate nested class
        /// <summary>
        /// Called on the seek thread. abortHandle carries the native handle of the shutdown event,
        /// so a long seek can stop when disposal begins.
        /// </summary>
        public unsafe delegate void SeekDelegate(TimeSpan target, void* abortHandle);
        #endregion

        #region Fields
        readonly SeekDelegate _provider;
        readonly Thread _thread;
        readonly ManualResetEvent _shutdown;
        readonly ManualResetEvent _work;
        readonly ManualResetEvent _idle;
        TimeSpan _exchange;
        
        /// <summary>
        /// Marks that no target is waiting. A request for TimeSpan.MinValue itself is therefore
        /// indistinguishable from "no seek".
        /// </summary>
        static readonly TimeSpan NoSeek = TimeSpan.MinValue;
        #endregion

        #region Methods

        void Shutdown()
        {
            _shutdown.Set();
            _thread.Join();
        }

        public void EnqueueSeek(TimeSpan target)
        {
            // Equal targets are skipped, so repeating the pending target does not wake the thread
            // again.
            lock (_work)
            if (_exchange != target)
            {
                lock(_work)
                    _exchange = target;
                _work.Set();
                // Idle is cleared so that waiters on IdleEvent block until this target has been
                // handled.
                _idle.Reset();
            }
        }

        public WaitHandle IdleEvent { get { return _idle; } }
        #endregion

        #region Internal methods

        private unsafe void _ThreadProc()
        {
            var handles = new WaitHandle[] {_shutdown, _work};
            // Shutdown is index 0 and wins over pending work, so after disposal starts no new seek
            // is run.
            if (WaitHandle.WaitAny(handles) == 1)
            {
                do
                {
                    TimeSpan target;
                    lock(_work)
                    {
                        // Resetting _work inside the same lock that takes the target ensures a
                        // later EnqueueSeek sets it again and is not lost.
                        _work.Reset();
                        target = _exchange;
                        _exchange = NoSeek;
                    }
                    if (target != NoSeek)
                    {
                        _provider(target, _shutdown.Handle.ToPointer());
                    }
                    lock (_work)
                    {
                        // Idle is signaled only when nothing new was queued during the seek.
                        // Otherwise the loop runs again with the newer target.
                        if (_exchange == NoSeek)
                            _idle.Set();
                    }
                } while (WaitHandle.WaitAny(handles) == 1);
            }
        }
        #endregion

        #region Implementation of IDisposable

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    // The thread is joined first, because it waits on the events that are disposed
                    // next.
                    Shutdown();
                }
                finally
                {
                    try
                    {
                        _idle.Dispose();
                    }
                    finally
                    {
                        try
                        {
                            _work.Dispose();
                        }
                        finally
                        {
                            try
                            {
                                _shutdown.Dispose();
                            }
                            finally
                            {
                            }
                        }
                    }
                }
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    }
}
