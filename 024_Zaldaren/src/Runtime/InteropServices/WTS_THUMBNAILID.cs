using System.Runtime.InteropServices;

namespace Zaldaren.Runtime.InteropServices;

/// <summary>
/// The 16-byte key of a thumbnail in the thumbnail cache.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
public struct WTS_THUMBNAILID
{
    [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16)]
    public byte[] rgbKey;
}
