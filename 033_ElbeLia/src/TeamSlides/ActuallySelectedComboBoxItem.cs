/*
 * Reports the combo box's selected item only while the box's text still matches that item's
 * description, and null otherwise.
 */
using Zaldaren.Windows.Forms.Metro;
using Zaldaren.Windows.Forms.ViewModel;

namespace ElbeLia.TeamSlides
{
    internal sealed class ActuallySelectedComboBoxItem : IActuallySelectedComboBoxItem
    {
        private readonly IComboBox comboBox;

        /// <summary>
        /// For example, if "Sales" is selected and the text is then edited to "Sales2", this
        /// returns null; a null SelectedItem also gives null.
        /// </summary>
        public IMetroComboBoxItem SelectedItem 
            => !string.Equals(comboBox.Text, comboBox.SelectedItem?.Description) ? null : comboBox.SelectedItem;

        public ActuallySelectedComboBoxItem(IComboBox comboBox)
        {
            this.comboBox = comboBox;
        }
    }
}
