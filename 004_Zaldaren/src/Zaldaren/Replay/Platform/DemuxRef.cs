/*
 * Holds one counted reference to an IDemux. Assigning a demux raises its reference count, and
 * replacing, clearing or disposing the holder lowers the count of the demux it held.
 */
using System;

namespace Zaldaren.Replay.Platform
{
    internal class DemuxRef : IDisposable
    {
        private IDemux _demux;

        public DemuxRef()
        {
        }

        public DemuxRef(IDemux value)
        {
            Reset(value);
        }

        private void Release()
        {
            if (_demux != null)
            {
                _demux.AdjustReferenceCount(-1);

                _demux = null;
            }
        }

        public void Reset()
        {
            if (_demux != null)
            {
                _demux.AdjustReferenceCount(-1);

                _demux = null;
            }
        }

        /// <summary>
        /// Assigning the object already held does nothing, so its count is not touched. Otherwise
        /// the new value gains a reference before the old one loses its own, and null simply clears
        /// the holder.
        /// </summary>
        public void Reset(IDemux newValue)
        {
            if (!ReferenceEquals(_demux, newValue))
            {
                if (newValue != null)
                {
                    newValue.AdjustReferenceCount(1);
                }
                if (_demux != null)
                {
                    _demux.AdjustReferenceCount(-1);
                }

                _demux = newValue;
            }
        }

        public IDemux Get()
        {
            return _demux;
        }

        /// <summary>
        /// Returns the held demux without adding a reference.
        /// </summary>
        public static IDemux op_MemberSelection(DemuxRef reference)
        {
            return reference._demux;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Release();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
