/*
 * Pairs a radio button with a text box for the new-review option.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface INewReviewItem
    {
        IRadioButton RadioButton { get; }
        ITextBox TextBox { get; }
    }
}
