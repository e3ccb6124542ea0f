namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
///     A non-selectable group header in the combo box.
/// </summary>
internal class MyVoiceHeaderComboBoxItem : MyVoiceBaseComboBoxItem
{
    public MyVoiceHeaderComboBoxItem(string display) => Display = display;

    /// <summary>
    /// Fixed at construction; no change notification is raised for it.
    /// </summary>
    public string Display { get; }

    /// <summary>
    /// Headers label a group but can never be chosen.
    /// </summary>
    public override bool IsSelectable => false;
}
