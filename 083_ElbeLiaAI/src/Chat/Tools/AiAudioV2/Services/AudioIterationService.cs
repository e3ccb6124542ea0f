using ElbeLia.AI.Chat.Tools.AiAudio;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;

namespace ElbeLia.AI.Chat.Tools.AiAudioV2.Services;

/// <summary>
/// Shared per-session cache of AI audio v2 iterations keyed by iterationId.
/// Retains the generated audio file path of each iteration.
/// </summary>
internal sealed class AudioIterationService
{
    /// <summary>
    /// Keys are matched with the default ordinal, case-sensitive comparer, unlike the voice maps,
    /// so ids differing only in case are separate entries.
    /// </summary>
    private readonly ConcurrentDictionary<string, AudioIterationData> iterations = new();

    /// <summary>
    /// Stores (or overwrites) the iteration keyed by its IterationId.
    /// </summary>
    /// <param name="data">The iteration to cache.</param>
    public void Add(AudioIterationData data)
    {
        // Entries without an id are dropped silently, since there would be no key to look them up
        // by later.
        if (data == null || string.IsNullOrEmpty(data.IterationId))
        {
            return;
        }

        // Indexer assignment means a repeated IterationId replaces the earlier entry rather than
        // failing.
        iterations[data.IterationId] = data;
    }

    /// <summary>
    /// Returns the cached iteration for the given id, or null if unknown.
    /// </summary>
    /// <param name="iterationId">The iteration id to look up.</param>
    public AudioIterationData Get(string iterationId)
    {
        return string.IsNullOrEmpty(iterationId) ? null : iterations.GetValueOrDefault(iterationId);
    }

    /// <summary>
    /// Attempts to resolve the audio file path for an iteration.
    /// Returns true only when the iteration exists and the file is on disk.
    /// </summary>
    /// <param name="iterationId">The iteration id to look up.</param>
    /// <param name="filePath">The resolved path when successful; otherwise null.</param>
    public bool TryGetAudioFilePath(string iterationId, out string filePath)
    {
        filePath = Get(iterationId)?.AudioFilePath;
        // A cached path whose file has since been deleted reports false, but filePath still holds
        // that path rather than null.
        return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
    }

    /// <summary>
    /// Clears the shared cache (for testing; normally live for the whole session).
    /// </summary>
    public void Reset()
    {
        iterations.Clear();
    }
}
