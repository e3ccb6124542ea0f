using System.Runtime.InteropServices;
using ObjIdl;

/// <summary>
/// Owns one reference to a bind context: resetPtr releases the one held and keeps the new one.
/// </summary>
internal unsafe class BindContextOwner : BindContextPointer
{
    public void resetPtr(IBindCtx* p)
    {
        if (Pointer != null)
        {
            Marshal.Release(new System.IntPtr(Pointer));
        }
        Pointer = p;
    }
}
