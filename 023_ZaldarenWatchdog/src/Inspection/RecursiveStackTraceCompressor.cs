namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Folds recursion in a stack: a run of one frame, or of a short sequence of frames, that repeats
/// back to back becomes one <see cref="StackFrameKind.RepeatedSequence"/> frame ending in
/// " repeated xN".
/// </summary>
internal static class RecursiveStackTraceCompressor
{
    /// <summary>The longest sequence of frames looked for as a repeating unit.</summary>
    private const int MaxPeriod = 8;

    /// <summary>
    /// Returns the folded frames, stopping once more than <paramref name="maxFrames"/> are produced.
    /// </summary>
    public static List<InspectedFrame> Compress(IReadOnlyList<InspectedFrame> frames, int maxFrames)
    {
        var result = new List<InspectedFrame>();
        var index = 0;
        while (index < frames.Count && result.Count <= maxFrames)
        {
            var (period, count) = FindRepetition(frames, index);
            if (count < 2)
            {
                result.Add(frames[index]);
                index++;
                continue;
            }

            var unit = frames.Skip(index).Take(period).ToList();
            var display = string.Join(" -> ", unit.Select(frame => frame.Identity)) + " repeated x" + count;
            result.Add(period == 1
                ? new InspectedFrame(StackFrameKind.RepeatedSequence, display, unit[0].ModuleName, unit[0].ModuleRva)
                : new InspectedFrame(StackFrameKind.RepeatedSequence, display));
            index += period * count;
        }

        return result;
    }

    /// <summary>The shortest unit starting at <paramref name="start"/> that repeats, and how often.</summary>
    private static (int Period, int Count) FindRepetition(IReadOnlyList<InspectedFrame> frames, int start)
    {
        for (var period = 1; period <= MaxPeriod && start + period * 2 <= frames.Count; period++)
        {
            var count = 1;
            while (start + period * (count + 1) <= frames.Count && SameUnit(frames, start, start + period * count, period))
            {
                count++;
            }

            if (count >= 2)
            {
                return (period, count);
            }
        }

        return (1, 1);
    }

    private static bool SameUnit(IReadOnlyList<InspectedFrame> frames, int first, int second, int period)
    {
        for (var offset = 0; offset < period; offset++)
        {
            if (frames[first + offset].Kind != frames[second + offset].Kind
                || !string.Equals(frames[first + offset].Identity, frames[second + offset].Identity, StringComparison.Ordinal))
            {
                return false;
            }
        }

        return true;
    }
}
