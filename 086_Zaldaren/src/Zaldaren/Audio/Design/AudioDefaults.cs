/*
 * Holds shared static LAME switch presets and default bitrate and frequency pairs for web, medium
 * and CD-ROM output. WaveFrequencyToMp3Freq maps a wave format's sample rate onto a Frequencies
 * member and uses the 44 kHz member as the fallback.
 */
using System;
namespace Zaldaren.Audio.Design;
public sealed class AudioDefaults
{
    public static string cmdWeb = " --alt-preset cbr 24 -a --resample 22 --lowpass 7 -Z";
    public static string cmdCdRom = " --alt-preset cbr 128";

    private static string lameexenameandpath = string.Empty;

    public static string LameExeNameAndPath
    {
        get => lameexenameandpath;
        set => lameexenameandpath = value;
    }

    public static EncodingBitrates webBitrate = EncodingBitrates.Br24Kbps;
    public static Frequencies webFrequency = Frequencies.Fq44KHz;

    public static EncodingBitrates mediumBitrate = EncodingBitrates.Br64Kbps;
    public static Frequencies mediumFrequency = Frequencies.Fq44KHz;

    public static EncodingBitrates cdRomBitrate = EncodingBitrates.Br128Kbps;
    public static Frequencies cdRomFrequency = Frequencies.Fq44KHz;

    /// <summary>
    /// A null format, or a rate that matches no member, gives Fq44KHz.
    /// </summary>
    public static Frequencies WaveFrequencyToMp3Freq(Dalretro.Audio.WaveFormat waveformat)
    {
        if (waveformat == null)
        {
            return Frequencies.Fq44KHz;
        }

        // A member matches only when its GetHashCode value equals nSamplesPerSec. For an
        // int-backed enum this is the member's numeric value.
        foreach (Frequencies freq in Enum.GetValues(typeof(Frequencies)))
        {
            if (freq.GetHashCode() == waveformat.nSamplesPerSec)
            {
                return freq;
            }
        }

        return Frequencies.Fq44KHz;
    }
}
