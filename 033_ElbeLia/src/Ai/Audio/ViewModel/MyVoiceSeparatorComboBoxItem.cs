/*
 * An empty entry that cannot be selected and acts as a divider.
 */
namespace ElbeLia.Ai.Audio.ViewModel;

internal class MyVoiceSeparatorComboBoxItem : MyVoiceBaseComboBoxItem
{
    public override bool IsSelectable => false;
}
