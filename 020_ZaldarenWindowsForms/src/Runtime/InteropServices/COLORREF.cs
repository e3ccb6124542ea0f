using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices
{
    /// <summary>
    /// A Win32 COLORREF (0x00BBGGRR) as the theme functions fill it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct COLORREF
    {
        public uint ColorDWORD;

        public uint R => ColorDWORD & 0xFF;

        public uint G => (ColorDWORD >> 8) & 0xFF;

        public uint B => (ColorDWORD >> 16) & 0xFF;
    }
}
