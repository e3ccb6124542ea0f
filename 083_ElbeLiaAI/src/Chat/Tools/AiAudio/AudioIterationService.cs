using File = System.IO.File;
using Zaldaren.Design.Ai.Captions;
using System.IO;
using System.Collections.Concurrent;
using Zaldaren.Design.Ai.Audio;
using Zaldaren.Design.WordTimings;

namespace ElbeLia.AI.Chat.Tools.AiAudio;

/// <param name="IterationId">Short, human-readable unique id for this iteration (e.g. "a1b2c3"). Used so the LLM can refer to it later.</param>
/// <param name="Label">Tracking label associated with this generation request, e.g. NarrationSlide5-Attempt1.</param>
internal sealed record AudioIterationData(string IterationId, Args.AiAudioGenerationType AudioType, string AudioFilePath, string CaptionsFilePath, WordTiming[] WordTimings, IAiAudioGenerationData GenerationData, string Label)
{

}

/// <summary>
/// Tracks AI generated audio iterations so the LLM can reference a prior iteration instead of
/// regenerating audio (and burning another API call).
/// </summary>
internal sealed class AudioIterationService
{
    private readonly ConcurrentDictionary<string, AudioIterationData> iterations = new();
    private string? lastIterationId;

    public void Add(AudioIterationData data)
    {
        // Entries without an id are dropped, since Get could never find them.
        if(data == null || string.IsNullOrEmpty(data.IterationId))
        {
            return;
        }

        // A repeated id replaces the earlier clip and still becomes the latest.
        iterations[data.IterationId] = data;
        lastIterationId = data.IterationId;
    }

    public AudioIterationData? Get(string? iterationId)
    {
        if(string.IsNullOrEmpty(iterationId))
        {
            return null;
        }

        return iterations.GetValueOrDefault(iterationId);
    }

    /// <summary>
    /// Returns the requested iteration, or the most recent one if no iteration id was given.
    /// </summary>
    public AudioIterationData? GetIterationOrLast(string? iterationId)
    {
        if(!string.IsNullOrEmpty(iterationId) && iterations.TryGetValue(iterationId, out var data))
        {
            return data;
        }

        // An unknown id also falls through to here, so a mistyped id returns the latest clip
        // instead of null.
        if(!string.IsNullOrEmpty(lastIterationId))
        {
            return iterations.GetValueOrDefault(lastIterationId);
        }

        return null;
    }

    public bool TryGetAudioFilePath(string? iterationId, out string? filePath)
    {
        filePath = Get(iterationId)?.AudioFilePath;
        // filePath stays set even when this returns false, e.g. if the file was deleted after
        // generation.
        return !string.IsNullOrEmpty(filePath) && File.Exists(filePath);
    }

    public void Reset()
    {
        iterations.Clear();
        // Cleared too, so GetIterationOrLast returns null until the next Add.
        lastIterationId = null;
    }
}
