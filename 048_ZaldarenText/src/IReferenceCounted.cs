/*
 * Disposable object tracked by a reference count adjusted by signed deltas.
 */
using System;

namespace Zaldaren.Text {
    public interface IReferenceCounted : IDisposable {
        bool IsReferenced { get; }
        bool IsShared { get; }
        bool IsDisposed { get; }
        void AdjustReferenceCount(int delta);
    }
}
