using ElbeLia.AI.Audio.Voices;

namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
///     A selectable voice entry in the combo box.
/// </summary>
internal class MyVoiceComboBoxItem : MyVoiceBaseComboBoxItem
{
    public MyVoiceComboBoxItem(MyVoice voice) => Voice = voice;

    /// <summary>
    /// Set once in the constructor; the item never switches to another voice.
    /// </summary>
    public MyVoice Voice { get; }

    /// <summary>
    /// Only voice entries report true, so only they can become the chosen voice.
    /// </summary>
    public override bool IsSelectable => true;
}
