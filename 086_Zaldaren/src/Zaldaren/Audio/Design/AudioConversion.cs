using System;
using System.IO;
using System.Runtime.InteropServices;
using Dalretro.Audio;

namespace Zaldaren.Audio.Design;

/// <summary>Conversion helpers of the audio editor.</summary>
public static partial class AudioConversion
{
    /// <summary>
    /// The length of an audio file in milliseconds: an .mp3 file's from its frame headers, any
    /// other's as a RIFF/WAVE file's, through the audio library's wave reader.
    /// </summary>
    public static int GetDurationInMs(string fileName)
    {
        if (string.Equals(Path.GetExtension(fileName), ".mp3", StringComparison.OrdinalIgnoreCase))
        {
            var mp3 = new Mp3Header();
            return mp3.ReadMp3Information(fileName) ? (int)(mp3.floatLength * 1000) : 0;
        }
        using var stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        using var reader = new WaveReader(stream);
        return reader.GetDurationInMS();
    }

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
