using System.Linq;
using Zaldaren.Design.Ai.Captions;

namespace Zaldaren.Design.WordTimings;

/// <summary>
/// Whether word timings can be used to sync to: timings of several words whose timestamps have
/// collapsed (every word at the same start, or no word with any length) are degenerate.
/// </summary>
public static class WordTimingQuality
{
    public static bool HasDegenerateTimestamps(WordTiming[] wordTimings) =>
        wordTimings is { Length: > 1 } &&
        (wordTimings.All(timing => timing.End <= timing.Start) ||
         wordTimings.Select(timing => timing.Start).Distinct().Count() == 1);
}
