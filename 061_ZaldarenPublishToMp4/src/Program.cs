using Zaldaren.Design.Publish.MP4;
using System;

namespace Zaldaren.PublishToMp4;

internal class Program
{
    private const int FramesPerSecond = 30;

    /// <summary>
    /// Rejects missing addresses or paths and non-positive sizes; a negative quality is invalid,
    /// while any value above 2 is accepted.
    /// </summary>
    private static void ValidateArugments(Mp4CaptureProcessArguments arguments)
    {
        if (string.IsNullOrEmpty(arguments.InputAddress)
            || string.IsNullOrEmpty(arguments.OutputPath)
            || arguments.FrameHeight <= 0
            || arguments.FrameWidth <= 0
            || arguments.VideoQuality < 0)
        {
            throw new InvalidOperationException();
        }
    }
}
