/*
 * Reference-counting contract: callers change the count by a signed delta and query the
 * referenced, shared and disposed states, each marshaled as a one-byte bool.
 */
namespace Zaldaren.Replay.Platform {
    public interface IReferenceCounted {
        void AdjustReferenceCount(int delta);
        bool IsReferenced { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] get; }
        bool IsShared { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] get; }
        bool IsDisposed { [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] get; }
    }
}
