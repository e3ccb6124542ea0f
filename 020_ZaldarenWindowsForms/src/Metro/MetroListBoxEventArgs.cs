namespace Zaldaren.Windows.Forms.Metro;

/// <summary>
/// Event arguments of MetroListBox.ItemTextChanged: the item edited in place, its new text, and
/// Cancel to keep the old text.
/// </summary>
public class MetroListBoxEventArgs : ListBoxExEventArgs
{
    public MetroListBoxEventArgs(int index)
        : base(index)
    {
    }
}
