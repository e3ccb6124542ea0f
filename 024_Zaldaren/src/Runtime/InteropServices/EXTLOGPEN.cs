using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// A pen as an EMF record stores it (LogPenEx, MS-EMF 2.2.20): style bits, width, brush style,
    /// COLORREF, hatch and the number of style entries that follow.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct EXTLOGPEN
    {
        public uint elpPenStyle;
        public uint elpWidth;
        public uint elpBrushStyle;
        public uint lbColor;
        public uint elpHatch;
        public uint elpNumEntries;
    }
}
