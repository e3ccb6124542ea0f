namespace ElbeLia.AI.Audio.ViewModel;

/// <summary>
///     A non-selectable divider in the combo box.
/// </summary>
internal class MyVoiceSeparatorComboBoxItem : MyVoiceBaseComboBoxItem
{
    /// <summary>
    /// Dividers carry no data and can never be chosen; only their visibility can change.
    /// </summary>
    public override bool IsSelectable => false;
}
