using System.Runtime.InteropServices;

/// <summary>
/// Owns one reference to a DirectShow filter graph: resetPtr releases the graph held and keeps the
/// new one.
/// </summary>
internal unsafe class FilterGraph2Owner : FilterGraphPointer
{
    public void resetPtr(IFilterGraph2* p)
    {
        if (Pointer != null)
        {
            Marshal.Release(new System.IntPtr(Pointer));
        }
        Pointer = p;
    }
}
