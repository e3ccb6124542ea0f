using Zaldaren.Attributes;
using System;

namespace Zaldaren.Capture.Settings;

/// <summary>
/// Each member has its own bit, so Flags allows them to be combined.
/// </summary>
[LocalizableDescription(typeof(SoundFormatInfo))]
[Flags]
public enum SoundFormat
{
    WAVE_FORMAT_1M16 = 0x00000004,		/* 44.1   kHz, Mono,   16-bit */
    WAVE_FORMAT_2M16 = 0x00000040,		/* 44.1   kHz, Stereo, 16-bit */
    WAVE_FORMAT_4M16 = 0x00000400		/* 44.1   kHz, Full Stereo, 16-bit */
}
