/*
 * Holds delegate types, not instances: each one describes how OnlineTargetContext asks for a
 * control and which arguments it supplies, such as the enabled flag, initial checked state and
 * label for radio buttons and check boxes. Controls tied to an option receive that option's radio
 * button as their first argument.
 */
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

internal sealed class Factories
{
    internal delegate ICheckBox CheckBox(bool enabled, bool @checked, string text);

    internal delegate IUpdatableComboBox ComboBox(IRadioButton radioButton);

    internal delegate IExistingReviewItems ExistingReviewItems(IRadioButton radioButton, IUpdatableComboBox comboBox);

    internal delegate IFolderSelector FolderSelector(IRadioButton radioButton, bool visible, IPublishFolder publishFolder);

    internal delegate ILocalReviewItem LocalReviewItem(IRadioButton radioButton, IFolderSelector folderSelector);

    internal delegate INewReviewItem NewReviewItem(IRadioButton radioButton, ITextBox textBox);

    internal delegate IRadioButton RadioButton(bool enabled, bool @checked, string text);

    internal delegate ITextBox TextBox(IRadioButton radioButton, string text);
}
