// Stand-in for the picture struct of the FFmpeg release that the media engine (004) was built on,
// which the served FFmpeg.AutoGen no longer has: the plane pointers fill its first 32 bytes and
// the eight line sizes sit at byte offset 32, where the engine reads them (64 bytes in all).
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Explicit, Size = 64)]
public unsafe struct AVPicture
{
    /// <summary>The plane pointers (av_image_alloc writes the first four).</summary>
    [FieldOffset(0)]
    public fixed byte data[32];

    [FieldOffset(32)]
    public fixed int linesize[8];
}
