using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
public struct DEVMODE_DUMMYSTRUCTNAME
{
    public short dmOrientation;
    public short dmPaperSize;
    public short dmPaperLength;
    public short dmPaperWidth;
    public short dmScale;
    public short dmCopies;
    public short dmDefaultSource;
    public short dmPrintQuality;
}
