/*
 * Describes one generated audio result: its audio file, display name, captions file, asset id,
 * generation data, sound type and per-word timings, plus a flag for whether the result holds
 * nothing.
 */
using System;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.WordTimings;

namespace Zaldaren.Design.Ai.Audio
{
    public interface IAiAudioResult
    {
        string FileName { get; }
        string DisplayName { get; }
        string CaptionsFileName { get; }
        Guid AssetGuid { get; }
        bool IsEmpty { get; }
        IAiGenerationData GenerationData { get; }
        Zaldaren.Enums.AiSoundType SoundType { get; }
        WordTiming[] WordTimings { get; }
    }
}
