/*
 * Pairs the existing-item radio button with the combo box that lists review items.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal sealed class ExistingReviewItems : IExistingReviewItems
{
    private readonly IRadioButton radioButton;
    private readonly IUpdatableComboBox comboBox;

    public IRadioButton RadioButton => radioButton;

    public IUpdatableComboBox ComboBox => comboBox;

    public ExistingReviewItems(IRadioButton radioButton, IUpdatableComboBox comboBox)
    {
        this.radioButton = radioButton;
        this.comboBox = comboBox;
    }

    public void Dispose()
    {
        // Only the combo box is disposed; the radio button is left to its owner.
        comboBox.Dispose();
    }
}
