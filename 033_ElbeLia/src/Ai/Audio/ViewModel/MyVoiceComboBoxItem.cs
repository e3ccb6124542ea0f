/*
 * A selectable combo box entry that carries one voice, given at construction.
 */
using MyVoice = ElbeLia.AI.Audio.Voices.MyVoice;

namespace ElbeLia.Ai.Audio.ViewModel;

internal class MyVoiceComboBoxItem : MyVoiceBaseComboBoxItem
{
    public override bool IsSelectable => true;

    public MyVoiceComboBoxItem(MyVoice voice)
    {
        Voice = voice;
    }

    public MyVoice Voice { get; }
}
