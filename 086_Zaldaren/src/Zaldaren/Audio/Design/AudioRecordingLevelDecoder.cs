using System;

namespace Zaldaren.Audio.Design;

/// <summary>The input level of a recorded buffer, as the recording level bar shows it (0 to 255).</summary>
public static class AudioRecordingLevelDecoder
{
    /// <summary>The buffer's peak: 16-bit samples are signed, 8-bit ones unsigned around 128.</summary>
    public static int GetLevel(ReadOnlySpan<byte> data, ushort bits)
    {
        int peak = 0;
        if (bits == 16)
        {
            for (int i = 0; i + 1 < data.Length; i += 2)
            {
                peak = Math.Max(peak, Math.Abs((int)(short)(data[i] | (data[i + 1] << 8))));
            }
            return Math.Min(255, peak >> 7);
        }
        foreach (byte value in data)
        {
            peak = Math.Max(peak, Math.Abs(value - 128));
        }
        return Math.Min(255, peak * 2);
    }
}
