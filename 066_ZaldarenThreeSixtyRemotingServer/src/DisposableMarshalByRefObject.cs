using System;

namespace Zaldaren.ThreeSixty.Remoting.Server
{
    /// <summary>
    /// A remotable object that is released by Dispose rather than by a remoting lease: Dispose runs
    /// DisposeManagedResources and then DisposeUnmanagedResources once; the finalizer runs only
    /// DisposeUnmanagedResources.
    /// </summary>
    public abstract class DisposableMarshalByRefObject : MarshalByRefObject, IDisposable
    {
        private bool isDisposed;

        ~DisposableMarshalByRefObject()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public override object InitializeLifetimeService()
        {
            // A null lease: the object lives until it is disposed or its application domain ends.
            return null;
        }

        private void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            isDisposed = true;
            if (disposing)
            {
                DisposeManagedResources();
            }

            DisposeUnmanagedResources();
        }

        protected virtual void DisposeManagedResources()
        {
        }

        protected virtual void DisposeUnmanagedResources()
        {
        }
    }
}
