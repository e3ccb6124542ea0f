using System.Runtime.InteropServices;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// One 32-bit pixel as it lies in memory: blue, green, red, alpha.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct PixelData
    {
        public byte B;
        public byte G;
        public byte R;
        public byte A;
    }
}
