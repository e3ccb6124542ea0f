using System;

namespace Zaldaren.Capture.Settings;

/// <summary>
/// The display names of the <see cref="SoundFormat"/> values, from the resources. The wave format
/// flags stand for 11.025, 22.05 and 44.1 kHz 16-bit sound.
/// </summary>
internal static class SoundFormatInfo
{
    public static string GetDescription(this SoundFormat soundFormat)
    {
        return soundFormat switch
        {
            SoundFormat.WAVE_FORMAT_1M16 => Properties.Resources.SoundFormat11Khz,
            SoundFormat.WAVE_FORMAT_2M16 => Properties.Resources.SoundFormat22Khz,
            SoundFormat.WAVE_FORMAT_4M16 => Properties.Resources.SoundFormat44Khz,
            _ => throw new ArgumentOutOfRangeException(nameof(soundFormat), soundFormat, null),
        };
    }
}
