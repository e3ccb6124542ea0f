/*
 * Pairs the project audio built for a shape with the voice group it was generated from. Create
 * builds the base audio first and returns null when that fails. Otherwise it wraps the result in a
 * TtsProjectAudio.
 */
using System;
using Zaldaren.Design;
using ElbeLia.AI.Audio.ViewModel;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// A <see cref="ProjectAudio"/> that carries the <see cref="VoiceGroup"/> it was generated from.
/// </summary>
internal class TtsProjectAudio : ProjectAudio
{
    private VoiceGroup? voiceGroup;

    /// <summary>
    /// Private, so instances come only from Create and always start from a non-null base audio.
    /// </summary>
    private TtsProjectAudio(ProjectAudio baseProjectAudio, VoiceGroup voiceGroup) : base(baseProjectAudio)
    {
        VoiceGroup = voiceGroup;
    }

    public VoiceGroup? VoiceGroup
    {
        get => voiceGroup;
        set => SetField(ref voiceGroup, value);
    }

    public static TtsProjectAudio? Create(IShape shape, VoiceGroup voiceGroup,
        IProjectNavigator projectNavigator, Action? onInProjectContentPreviewed = null)
    {
        var baseProjectAudio = Create(shape, projectNavigator, onInProjectContentPreviewed);
        // No voice-group wrapper is created when the base factory yields nothing.
        if (baseProjectAudio == null)
            return null;
        return new TtsProjectAudio(baseProjectAudio, voiceGroup);
    }
}
