using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to a Direct3D 9 device: resetPtr releases the one held and keeps the new one.
/// </summary>
internal class OwnedDirect3DDeviceHandle : Direct3DDeviceHandle
{
    public unsafe void resetPtr(IDirect3DDevice9* p)
    {
        if (DevicePointer != null)
        {
            Marshal.Release(new System.IntPtr(DevicePointer));
        }
        DevicePointer = p;
    }
}
