/*
 * Pairs the publish-locally radio button with its folder selector; it only stores the two and
 * disposes neither.
 */
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal sealed class LocalReviewItem : ILocalReviewItem
{
    private readonly IRadioButton radioButton;
    private readonly IFolderSelector folderSelector;

    public IRadioButton RadioButton => radioButton;

    public IFolderSelector FolderSelector => folderSelector;

    public LocalReviewItem(IRadioButton radioButton, IFolderSelector folderSelector)
    {
        this.radioButton = radioButton;
        this.folderSelector = folderSelector;
    }
}
