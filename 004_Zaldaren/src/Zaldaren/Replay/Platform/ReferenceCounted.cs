using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// Provides an implementation of the reference counting object protocol.
    /// Can be used as a base class for reference counted objects.
    /// </summary>
    public abstract class ReferenceCounted : IReferenceCounted, IDisposable {
        #region Private Fields

#pragma warning disable 169
        /// <summary>
        /// Sentinel written into the counter on disposal, which IsDisposed compares against. As an
        /// int it is negative, so a disposed instance reports neither referenced nor shared.
        /// </summary>
        [ SuppressMessage("Microsoft.Performance", "CA1823:AvoidUnusedPrivateFields", Justification = "False Positive") ]
        private static int DefaultCounterValue = unchecked((int) 0xdeadbeef);
#pragma warning restore 169

        /// <summary>
        /// Starts at zero: a new instance is unreferenced until someone calls
        /// AdjustReferenceCount(1).
        /// </summary>
        private int refCounter_;

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ReferenceCounted" /> class.
        /// </summary>
        protected ReferenceCounted() {
            refCounter_ = 0;
        }

        #endregion

        #region Protected Methods

        /// <summary> Deallocates the reference counted object. </summary>
        protected virtual void Deallocate() {
            // By default, reaching zero references disposes the object. PoolCounted overrides this
            // to hand the object back to its pool instead.
            if (this != null) {
                ((IDisposable) this).Dispose();
            }
        }

        #endregion

        #region Protected Members

        /// <summary>
        /// Resource release implementation.
        /// </summary>
        /// <param name="disposing">
        /// The value <see langword="true" /> indicates that this method was called by the
        /// <see cref="Dispose()" /> method; otherwise <see langword="false" />.
        /// </param>
        protected virtual void Dispose(bool disposing) {
            if (disposing) {
                // The instance is marked disposed only when no references remain. With any other
                // count the counter is left as it is, so IsDisposed stays false.
                Interlocked.CompareExchange(ref refCounter_, DefaultCounterValue, 0);
            }
        }

        #endregion

        #region IReferenceCounted Members

        /// <summary>
        /// Adjusts the reference count of the current instance.
        /// If the resulting reference count is zero, the current instance
        /// will be deallocated by calling the <see cref="Deallocate" />
        /// method.
        /// </summary>
        /// <param name="delta">Amount by which the reference count should be altered.</param>
        public virtual void AdjustReferenceCount(int delta) {
            // A zero delta returns at once, so it never triggers Deallocate on an instance whose
            // count is already zero.
            if (delta != 0) {
                int priorRefCount;
                int newRefCount;

                // Lock-free update, retried until no other thread changed the counter between the
                // read and the exchange, so concurrent adjustments are not lost.
                do {
                    priorRefCount = refCounter_;
                    newRefCount = priorRefCount + delta;
                } while (Interlocked.CompareExchange(ref refCounter_, newRefCount, priorRefCount) != priorRefCount);

                // Only the thread whose adjustment produced zero deallocates. From 1, a delta of
                // -1 deallocates; from 2, it does not.
                if (newRefCount == 0) {
                    Deallocate();
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is referenced.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is referenced; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsReferenced {
            // Plain reads of the counter, so the answer can already be stale when other threads
            // adjust it.
            get { return 0 < refCounter_; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is shared.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is shared; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsShared {
            get { return 1 < refCounter_; }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is disposed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is disposed; otherwise, <c>false</c>.
        /// </value>
        public virtual bool IsDisposed {
            get { return refCounter_ == DefaultCounterValue; }
        }
        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases the resources used by the
        /// current instance of the <see cref="ReferenceCounted" />
        /// class.
        /// </summary>
        public void Dispose() {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        #endregion
    } // ReferenceCounted
}
