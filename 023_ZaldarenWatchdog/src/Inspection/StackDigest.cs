using System.Text;

namespace Zaldaren.Watchdog.Inspection;

/// <summary>
/// Renders inspected threads as a compact, bounded text: threads with the same stack are folded
/// into one block, the main thread comes first, and the thread, frame and byte bounds are kept.
/// </summary>
internal static class StackDigest
{
    public static StackDigestResult Render(
        IReadOnlyList<InspectedThread>? threads,
        int bodyBudget,
        int maxThreads,
        int maxFramesPerThread)
    {
        threads ??= [];

        // Threads fold by the identity of their frames, so repetition counts do not split a group.
        var groups = threads
            .GroupBy(thread => string.Join("\n", thread.Frames.Select(frame => frame.Identity)), StringComparer.Ordinal)
            .Select(group => group.ToList())
            .OrderBy(group => group.Any(thread => thread.Kind == WatchdogThreadKind.Main) ? 0 : 1)
            .ToList();

        var text = new StringBuilder();
        var bytes = 0;
        var rendered = 0;
        var blocks = 0;
        var truncated = false;

        foreach (var group in groups)
        {
            if (blocks >= maxThreads)
            {
                truncated = true;
                break;
            }

            var block = RenderBlock(group, maxFramesPerThread, ref truncated);
            var blockBytes = Encoding.UTF8.GetByteCount(block);
            if (bytes + blockBytes > bodyBudget)
            {
                truncated = true;
                break;
            }

            text.Append(block);
            bytes += blockBytes;
            blocks++;
            rendered += group.Count;
        }

        return new StackDigestResult(text.ToString().TrimEnd(), threads.Count, groups.Count, rendered, truncated);
    }

    private static string RenderBlock(List<InspectedThread> group, int maxFramesPerThread, ref bool truncated)
    {
        var first = group[0];
        var block = new StringBuilder();
        block.Append("Thread 0x").Append(first.OsThreadId.ToString("x"))
            .Append(" (").Append(first.Kind).Append(", managed id ").Append(first.ManagedThreadId)
            .Append(first.IsBackground ? ", background" : string.Empty).Append(')');
        if (group.Count > 1)
        {
            block.Append(" and ").Append(group.Count - 1).Append(" more with the same stack");
        }

        if (!string.IsNullOrEmpty(first.CurrentException))
        {
            block.Append(" throwing ").Append(first.CurrentException);
        }

        block.Append('\n');
        foreach (var frame in first.Frames.Take(maxFramesPerThread))
        {
            block.Append("    ").Append(frame.Display).Append('\n');
        }

        if (first.Frames.Count > maxFramesPerThread)
        {
            truncated = true;
            block.Append("    ... ").Append(first.Frames.Count - maxFramesPerThread).Append(" more frames\n");
        }

        block.Append('\n');
        return block.ToString();
    }
}
