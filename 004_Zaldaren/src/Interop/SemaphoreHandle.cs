using System;
using System.Threading;
using msclr;

namespace Interop {
    internal class SemaphoreHandle : IDisposable {
        private Semaphore semaphore;

        /// <summary>
        /// Takes ownership of the given semaphore.
        /// </summary>
        /// <param name="_ptr">The semaphore.</param>
        public SemaphoreHandle(Semaphore _ptr) {
            // The handle takes ownership. The semaphore is disposed together with it, so the
            // caller must not dispose it as well.
            semaphore = _ptr;
        }

        /// <summary>
        /// Releases the owned semaphore.
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // A null semaphore is allowed, and disposal then does nothing.
                IDisposable temp = semaphore;
                if (temp != null) {
                    temp.Dispose();
                }
            }
        }

        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public Semaphore op_MemberSelection() {
            return semaphore;
        }

        public string op_Implicit() {
            // Picks one of two values depending only on whether a semaphore is held.
            return semaphore != null ? _detail_class._safe_true : _detail_class._safe_false;
        }
    }
} // namespace Interop
