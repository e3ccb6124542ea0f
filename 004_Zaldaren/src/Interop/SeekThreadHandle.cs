/*
 * Owns one SeekThread and disposes it when it is replaced or when the handle is disposed.
 */
using System;
using Zaldaren.Replay.Platform;

namespace Interop
{
    internal class SeekThreadHandle : IDisposable
    {
        SeekThread p;
        public SeekThreadHandle(SeekThread _ptr) { p = _ptr; }
        public SeekThread op_MemberSelection() { return p; }
        public void reset() { var current = p; if (current != null) { current.Dispose(); p = null; } }
        /// <summary>
        /// Passing the object already held does nothing, so the handle never disposes the object it
        /// is about to keep.
        /// </summary>
        public void reset(SeekThread _new_ptr)
        {
            var current = p;
            if (!ReferenceEquals(current, _new_ptr))
            {
                if (current != null) current.Dispose();
                p = _new_ptr;
            }
        }
        private void DeleteOwned()
        {
            var current = p; if (current != null) current.Dispose();
        }
        bool IsNotNull() { return p != null; }
        /// <summary>
        /// Only the disposing path releases the thread, because a finalizer must not touch other
        /// managed objects.
        /// </summary>
        protected virtual void Dispose(bool disposing) { if (disposing) { var current = p; if (current != null) current.Dispose(); } }
        public void Dispose() { Dispose(true); GC.SuppressFinalize(this); }
    }
}
