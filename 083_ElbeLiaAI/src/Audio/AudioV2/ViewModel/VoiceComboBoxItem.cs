using ElbeLia.AI.Audio.AudioV2.Voices;

namespace ElbeLia.AI.Audio.AudioV2.ViewModel;

/// <summary>
/// Combo box entry for one account voice; always selectable.
/// </summary>
internal class VoiceComboBoxItem : ComboBoxItemBase
{
    public override bool IsSelectable => true;

    public override string AutomationName => Voice.IsZaldaren ? string.Format(Properties.Resources.AiVoiceZaldarenAutomationNameFormat, Voice.Name) : Voice.Name;

    public AccountVoice Voice { get; }

    public bool ShowZaldarenBadge { get; }

    public VoiceComboBoxItem(AccountVoice voice, bool isInZaldarenGroup = false) : base()
    {
        Voice = voice;
        // The badge is hidden inside the Zaldaren group, where every entry would carry it anyway.
        ShowZaldarenBadge = voice.IsZaldaren && !isInZaldarenGroup;
    }
}
