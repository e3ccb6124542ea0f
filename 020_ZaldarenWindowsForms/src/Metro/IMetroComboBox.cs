/*
 * Lets code select, size and refill a combo box through an index, a height, an item count and
 * add/clear calls.
 */
namespace Zaldaren.Windows.Forms.Metro
{
#nullable enable

    public interface IMetroComboBox
    {
        int SelectedIndex { get; set; }
        int DropDownHeight { get; set; }
        int ItemCount { get; }

        void BeginUpdate();
        void EndUpdate();

        void ClearItems();
        void AddItem(IMetroComboBoxItem item);
    }
}
