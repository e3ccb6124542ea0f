/*
 * An entry that cannot be selected and shows fixed header text above a group of voices.
 */
namespace ElbeLia.Ai.Audio.ViewModel;

internal class MyVoiceHeaderComboBoxItem : MyVoiceBaseComboBoxItem
{
    public override bool IsSelectable => false;

    public MyVoiceHeaderComboBoxItem(string display)
    {
        Display = display;
    }

    public string Display { get; }
}
