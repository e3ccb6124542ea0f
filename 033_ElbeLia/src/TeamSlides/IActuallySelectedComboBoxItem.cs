/*
 * Exposes the combo box item that is currently selected.
 */
namespace ElbeLia.TeamSlides;

using Zaldaren.Design;
using Zaldaren.Windows.Forms.Metro;

internal interface IActuallySelectedComboBoxItem
{
    IMetroComboBoxItem SelectedItem { get; }
}
