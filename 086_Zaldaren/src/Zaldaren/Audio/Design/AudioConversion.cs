using System;
using System.IO;
using System.Runtime.InteropServices;
using Dalretro.Audio;

namespace Zaldaren.Audio.Design;

/// <summary>Conversion helpers of the audio editor.</summary>
public static partial class AudioConversion
{
    /// <summary>The format of a RIFF/WAVE file, read through the audio library's wave reader.</summary>
    public static WaveFormat GetWaveFormat(string fileName)
    {
        using var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new WaveReader(stream);
        var format = reader.ReadFormat();
        try
        {
            return AudioCompressionManager.GetWaveFormat(format);
        }
        finally
        {
            Marshal.FreeHGlobal(format);
        }
    }
}
