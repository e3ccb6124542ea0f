using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// A brush description for CreateBrushIndirect.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct LOGBRUSH
{
    public uint lbStyle;
    public uint lbColor;
    public nuint lbHatch;
}
