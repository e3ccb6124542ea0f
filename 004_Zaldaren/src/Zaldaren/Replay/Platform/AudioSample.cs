using System.Runtime.InteropServices;

namespace Zaldaren.Replay.Platform
{
    /// <summary>
    /// One frame of the composer's audio: a signed 16-bit sample for each of the two channels,
    /// four bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct AudioSample
    {
        public short Left;
        public short Right;
    }
}
