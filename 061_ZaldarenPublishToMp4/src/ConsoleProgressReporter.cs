/*
 * Writes the encoded duration and current slide id to standard output as one
 * Progress:duration|slide line.
 */
using System;

namespace Zaldaren.PublishToMp4;

internal sealed class ConsoleProgressReporter
{
    internal void ReportProgress(TimeSpan totalDurationEncoded, string currentSlideId)
    {
        Console.WriteLine("Progress:{0}|{1}", totalDurationEncoded, currentSlideId);
    }
}
