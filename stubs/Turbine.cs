// Stand-in for the native types of the Turbine video encoder engine, which the Turbine.TVE4 wrapper
// (006) holds by pointer: the engine itself (native code) is not available. The types carry no
// fields; their sizes cover the byte offsets the wrapper reads and writes. The engine's entry points
// stand in 006_Turbine/src/Module1.cs.
using System.Runtime.InteropServices;

/// <summary>
/// The native encoder object; the wrapper writes the async priority at byte 4220.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4224)]
public struct EncoderClass
{
}

public struct AudioVideoEncoderClass
{
    /// <summary>
    /// The encoder's settings block; the wrapper reaches its fields by byte offset, the last at
    /// 2400.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 2404)]
    public struct avsettings
    {
    }
}
