using System.Runtime.InteropServices;
using ObjIdl;

/// <summary>
/// Owns one reference to a moniker: resetPtr releases the moniker held and keeps the new one.
/// </summary>
internal unsafe partial class MonikerPointerWrapper
{
    public void resetPtr(IMoniker* p)
    {
        if (Pointer != null)
        {
            Marshal.Release(new System.IntPtr(Pointer));
        }
        Pointer = p;
    }
}
