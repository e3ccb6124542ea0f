using System;
using System.Collections.Generic;

namespace Zaldaren.Replay.Platform {
    public abstract partial class CountedPool<T> : IDisposable {
        private readonly Interop.SemaphoreHandle semaphore;
        private readonly CountedPool<T>.Collector poolCollector;
        private readonly Stack<T> freeStack;

        #region IDisposable Members

        /// <summary>
        /// Resource release implementation.
        /// </summary>
        /// <param name="disposing">
        /// The value <see langword="true" /> indicates that this method was called by the
        /// <see cref="Dispose()" /> method; otherwise <see langword="false" />.
        /// </param>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // The pool is closed before its semaphore is disposed. The finally releases the
                // semaphore even if Close throws.
                try {
                    this.Close();
                } finally {
                    this.semaphore.Dispose();
                }
            }
        }

        /// <summary> Releases the resources used by the current instance of the <see cref="T:Zaldaren.Replay.Platform.CountedPool`1"/> class. </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion

        #region Methods

        /// <summary> Creates a new new frame. </summary>
        /// <param name="collector"> The collector. </param>
        /// <returns> A T. </returns>
        protected abstract T Create(IPoolCountedCollector<T> collector);
        #endregion

        #region Collector

        private partial class Collector : IPoolCountedCollector<T>, IDisposable {
            /// <summary>
            /// Critical section owned by the collector. It is destroyed only in the collector's
            /// Dispose.
            /// </summary>
            public readonly AutoCritSec critSec;
            /// <summary>
            /// Not readonly and not disposed by the collector. Disposing the collector leaves the
            /// pool itself untouched.
            /// </summary>
            public CountedPool<T> pool;

            #region IDisposable Members

            /// <summary>
            /// Releases the resources used by the
            /// current instance of the <see cref="Collector" />
            /// class.
            /// </summary>
            public void Dispose() {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Releases the resources used by the
            /// current instance of the <see cref="Collector" />
            /// </summary>
            /// <param name="disposing">
            /// The value <see langword="true" /> indicates that this method was called by the
            /// <see cref="Dispose()" /> method; otherwise <see langword="false" />.
            /// </param>
            protected virtual void Dispose(bool disposing) {
                if (disposing) {
                    // Only the critical section is released here, and the pool reference is left
                    // as it is.
                    critSec.Dispose();
                }
            }

            #endregion
        } // Collector

        #endregion
    } // CountedPool
}
