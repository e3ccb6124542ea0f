/*
 * Holds one generated audio file with its display name, sound type, generation data and optional
 * captions file, asset id and word timings, exposed through IAiAudioResult.
 */
using Zaldaren.Enums;
using Zaldaren.Design.Ai;
using Zaldaren.Design.Ai.Audio;
using ElbeLia.AI.Utils;
using Zaldaren.Design.WordTimings;
using Zaldaren.Design.Ai.Captions;
using System;

namespace ElbeLia.Ai.Audio;

internal sealed class AiAudioResult : IAiAudioResult
{
    /// <summary>
    /// Sets only the file name. The public constructor chains here, and Empty uses it alone, so the
    /// other properties keep their default values.
    /// </summary>
    private AiAudioResult(string fileName)
    {
        FileName = fileName;
    }

    public AiAudioResult(
        string fileName,
        string displayName,
        AiSoundType soundType,
        IAiGenerationData generationData,
        string? captionsFileName = null,
        Guid assetGuid = default,
        WordTiming[]? wordTimings = null) : this(fileName)
    {
        // The name is passed through LabelHelper.MakeDisplayName before it is stored.
        DisplayName = LabelHelper.MakeDisplayName(displayName);
        SoundType = soundType;
        GenerationData = generationData;
        CaptionsFileName = captionsFileName;
        AssetGuid = assetGuid;
        WordTimings = wordTimings;
    }

    public string FileName { get; }

    public string DisplayName { get; }

    public string? CaptionsFileName { get; }

    public Guid AssetGuid { get; }

    public bool IsEmpty { get; private init; }

    public IAiGenerationData GenerationData { get; }

    public AiSoundType SoundType { get; }

    public WordTiming[]? WordTimings { get; }

    /// <summary>
    /// Each read builds a new instance with an empty file name and IsEmpty set to true; this is the
    /// only place that sets IsEmpty.
    /// </summary>
    public static AiAudioResult Empty => new(string.Empty) { IsEmpty = true };
}
