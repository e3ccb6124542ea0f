/*
 * Pairs a radio button with a folder selector.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel
{
    internal interface ILocalReviewItem
    {
        IRadioButton RadioButton { get; }
        IFolderSelector FolderSelector { get; }
    }
}
