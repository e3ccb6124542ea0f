/*
 * Wraps any IDisposable, possibly null, so it can sit in a using declaration and be disposed when
 * the scope ends.
 */
using System;

namespace msclr
{
    using global::System;

    internal class DisposableHandle : IDisposable
    {
        private IDisposable m_handle;

        public DisposableHandle(IDisposable handle)
        {
            this.m_handle = handle;
        }

        private void InternalDispose()
        {
            IDisposable m_handle = this.m_handle;
            // A null handle is allowed, and disposing the wrapper then does nothing.
            if (m_handle == null)
                return;
            m_handle.Dispose();
        }

        private bool valid()
        {
            return m_handle != null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
                this.InternalDispose();
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
