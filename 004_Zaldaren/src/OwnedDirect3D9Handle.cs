using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to the Direct3D 9 object: resetPtr releases the one held and keeps the new one.
/// </summary>
internal class OwnedDirect3D9Handle : Direct3D9Handle
{
    public unsafe void resetPtr(IDirect3D9* p)
    {
        if (Direct3D9Pointer != null)
        {
            Marshal.Release(new System.IntPtr(Direct3D9Pointer));
        }
        Direct3D9Pointer = p;
    }
}
