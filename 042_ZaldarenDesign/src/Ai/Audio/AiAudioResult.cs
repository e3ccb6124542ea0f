/*
 * Carries the outcome of an AI audio generation: the produced file, its display name, sound type
 * and the settings used, plus optional captions, asset id and word timings. It also holds a target
 * for where the audio goes, which can only be built through Create.
 */
using Zaldaren.Design.Shapes;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.Design.Ai.Captions;
using Zaldaren.Design.WordTimings;
using Zaldaren.Enums;
using System;

namespace Zaldaren.Design.Ai.Audio;

public sealed record AiAudioResult(
    AiAudioResultType ResultType,
    string FileName,
    string DisplayName,
    AiSoundType SoundType,
    IAiGenerationData GenerationData,
    AiAudioResultTarget Target,
    string CaptionsFileName = null,
    Guid AssetGuid = default,
    WordTiming[] WordTimings = null,
    bool CloseAfterInsertOrReplace = true,
    string ShapeName = null);

public sealed class AiAudioResultTarget
{
    public AiAudioResultTargetType Type { get; private init; }

    public ISound Sound { get; private init; }

    public ISlideBase Slide { get; private init; }

    public IMarkerShape Marker { get; private init; }

    public IThreeSixtyDegreeMediaMarker ThreeSixtyDegreeMediaMarker { get; private init; }

    private AiAudioResultTarget()
    {
    }

    /// <summary>
    /// Cases are tried in order, so an object that is both a sound and a slide counts as a sound.
    /// The sound case also records the sound's slide, while the marker cases leave Slide null. Any
    /// other object, including null, yields null rather than a target.
    /// </summary>
    public static AiAudioResultTarget Create(object target) =>
        target switch
        {
            ISound s => new()
            {
                Sound = s,
                Slide = s.Slide,
                Type = AiAudioResultTargetType.Sound
            },
            ISlideBase s => new()
            {
                Slide = s,
                Type = AiAudioResultTargetType.Slide
            },
            IMarkerShape m => new()
            {
                Marker = m,
                Type = AiAudioResultTargetType.Marker,
            },
            IThreeSixtyDegreeMediaMarker m => new()
            {
                ThreeSixtyDegreeMediaMarker = m,
                Type = AiAudioResultTargetType.ThreeSixtyDegreeMediaMarker,
            },
            _ => null
        };
}
