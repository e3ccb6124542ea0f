/*
 * Parses the encoder's stderr progress lines into a frame count and an output size. Lines are
 * split on spaces and '=' so each name and value becomes its own token. Only a line beginning
 * "frame=" with at least twelve tokens counts as a report.
 */
using System;

namespace Zaldaren.PublishToMp4;

internal sealed class EncoderProgressReport
{
    private const string ProgressOutputPrefix = "frame=";
    private const string FileSizeValueSuffix = "kB";
    private const string ExtraFileSizeValueSuffix = "KiB";
    private const int ExpectedValuesLength = 12;
    private const int FrameCountValueIndex = 1;
    private const int FileSizeValueIndex = 7;

    public static EncoderProgressReport FromString(string consoleOutput)
    {
        // For "frame=  120 fps= 30 q=28.0 size=   512kB ..." the tokens are frame, 120, fps, 30,
        // q, 28.0, size, 512kB. Index 1 gives 120, and index 7 with the size suffix stripped gives
        // 512.
        var values = SplitValues(consoleOutput);
        if (values.Length < ExpectedValuesLength)
        {
            return new EncoderProgressReport(0, 0);
        }

        var frameCount = ParseIntValue(values[FrameCountValueIndex]);
        var kb = ParseIntValue(values[FileSizeValueIndex]
            .Replace(FileSizeValueSuffix, string.Empty, StringComparison.Ordinal)
            .Replace(ExtraFileSizeValueSuffix, string.Empty, StringComparison.Ordinal));

        return new EncoderProgressReport(frameCount, kb);
    }

    public static bool IsProgressReport(string consoleOutput)
    {
        return consoleOutput.StartsWith(ProgressOutputPrefix, StringComparison.Ordinal) &&
               SplitValues(consoleOutput).Length >= ExpectedValuesLength;
    }

    private EncoderProgressReport(int frameCount, int fileSizeKb)
    {
        FrameCount = frameCount;
        FileSizeKb = fileSizeKb;
    }

    public long FrameCount { get; }

    public int FileSizeKb { get; }

    /// <summary>
    /// A value that does not parse, such as "N/A", becomes 0.
    /// </summary>
    private static int ParseIntValue(string value)
    {
        var result = 0;
        int.TryParse(value, out result);
        return result;
    }

    private static string[] SplitValues(string consoleOutput)
    {
        return consoleOutput.Split(new[] { ' ', '=' }, StringSplitOptions.RemoveEmptyEntries);
    }
}
