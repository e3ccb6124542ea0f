/*
 * Pairs the create-new-item radio button with the text box for the new item's title, which
 * OnlineTargetContext prefills with the project title.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal sealed class NewReviewItem : INewReviewItem
{
    private readonly IRadioButton radioButton;
    private readonly ITextBox textBox;

    public IRadioButton RadioButton => radioButton;

    public ITextBox TextBox => textBox;

    public NewReviewItem(IRadioButton radioButton, ITextBox textBox)
    {
        this.radioButton = radioButton;
        this.textBox = textBox;
    }
}
