using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to a DirectShow filter: resetPtr releases the filter held and keeps the new one.
/// </summary>
internal unsafe class ComPointerBase : BaseFilterPointer
{
    public void resetPtr(IBaseFilter* p)
    {
        if (Pointer != null)
        {
            Marshal.Release(new System.IntPtr(Pointer));
        }
        Pointer = p;
    }
}
