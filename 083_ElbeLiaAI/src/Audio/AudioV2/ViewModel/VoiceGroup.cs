/*
 * Pairs an account voice with whether its group is expanded; both setters go through SetField so
 * bound views receive change notifications.
 */
using ElbeLia.AI.Audio.AudioV2.Voices;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

internal class VoiceGroup : NotifyPropertyChangedSource
{
    private AccountVoice voice;

    public AccountVoice Voice
    {
        get => voice;
        set => SetField(ref voice, value);
    }

    private bool isExpanded;

    public bool IsExpanded
    {
        get => isExpanded;
        set => SetField(ref isExpanded, value);
    }

    public VoiceGroup(AccountVoice voice) : base()
    {
        Voice = voice;
    }
}
