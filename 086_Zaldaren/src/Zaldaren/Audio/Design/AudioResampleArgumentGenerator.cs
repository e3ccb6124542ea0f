/*
 * Builds the FFmpeg argument string for an audio re-encode in a fixed order: input path, volume
 * filter, Xing header switch, audio bitrate, then output path. Both paths are quoted so that
 * spaces in them survive.
 */
using System.Globalization;
namespace Zaldaren.Audio.Design;

internal static class AudioResampleArgumentGenerator
{
    public static string GenerateArguments(string inputFilePath, string outputFilePath, double gainDecibels, EncodingBitrates bitrates)
    {
        return string.Format(CultureInfo.InvariantCulture, "-i \"{0}\" {1} {2} {3} \"{4}\"", inputFilePath, GetFfMpegVolumeArgument(gainDecibels), DisableZingHeaderArgument(), GetBitRateArgument(bitrates), outputFilePath);
    }

    private static string GetBitRateArgument(EncodingBitrates bitRate)
    {
        return string.Format(CultureInfo.InvariantCulture, "-b:a {0}k", bitRate.GetHashCode());
    }

    private static string DisableZingHeaderArgument()
    {
        return "-write_xing 0";
    }

    private static string GetFfMpegVolumeArgument(double gainDecibels)
    {
        // Invariant culture keeps the decimal point a dot on any system locale, so a gain of -3.5
        // becomes volume=-3.5dB.
        return string.Format(CultureInfo.InvariantCulture, "-af \"volume={0}dB\"", gainDecibels);
    }
}
