/*
 * Builds the valid target state for publishing: a backup check box and three radio-button options,
 * which create a new item, publish a new version of an existing one, or publish locally. The
 * constructor picks the starting option from whether any review item already belongs to the
 * project. Two event handlers move the checked option when the existing-item list reloads or its
 * option is disabled. IsSelectedItemValid then tells whether the checked option has what it needs.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using Zaldaren.Design.Properties;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.ViewModel;
using Zaldaren.Model;

namespace Zaldaren.Design.Publish.ThreeSixty.ViewModel;

using Resources = Zaldaren.Design.Properties.Resources;

internal sealed class OnlineTargetContext : IOnlineTargetContext
{
    private readonly IPublishFolder publishFolder;

    public event EventHandler? OnDismissCallout;

    public bool IsValid => true;

    public ICheckBox BackupToReview { get; }

    public INewReviewItem NewReviewItem { get; }

    public IExistingReviewItems ExistingReviewItems { get; }

    public ILocalReviewItem LocalReviewItem { get; }

    public bool IsSelectedItemValid
    {
        get
        {
            // Multi-language projects are always reported valid, whatever option is checked or
            // filled in.
            if (ProjectProvider.Current?.IsMultiLanguageProject is true)
            {
                return true;
            }
            
            // Each option counts only while its radio button is checked: a new item needs a title
            // that is not blank or whitespace, an existing one needs a combo selection, and the
            // local option needs nothing more.
            var newItemIsValid = NewReviewItem.RadioButton.Checked && !string.IsNullOrWhiteSpace(NewReviewItem.TextBox.Text);
            var existingItemIsValid = ExistingReviewItems.RadioButton.Checked && ExistingReviewItems.ComboBox.SelectedItem is not null;
            var localItemIsValid = LocalReviewItem.RadioButton.Checked;
            return newItemIsValid || existingItemIsValid || localItemIsValid;
        }
    }

    public bool StackExistsInReview { get; set; }

    public OnlineTargetContext(IProjectMetadata projectMetadata, IPublishFolder publishFolder, IReviewItemFactory reviewItemFactory, Factories.RadioButton radioButtonFactory, Factories.CheckBox checkBoxFactory, Factories.FolderSelector folderSelectorFactory, Factories.TextBox textBoxFactory, Factories.ComboBox comboBoxFactory, Factories.NewReviewItem newReviewItemFactory, Factories.ExistingReviewItems existingReviewItemsFactory, Factories.LocalReviewItem localReviewItemFactory)
    {
        this.publishFolder = publishFolder;

        // Reuses Metas when it is already a list and otherwise copies it once, so the two Any
        // calls below do not enumerate it twice.
        var reviewItemMetas = reviewItemFactory.Metas is IList<IReviewItemMeta> metas ? metas : reviewItemFactory.Metas.ToList();

        // Uses the same ordinal, case-insensitive match that the combo box uses to preselect a
        // row.
        var hasExistingReviewItems = reviewItemMetas.Any(reviewItemMeta => reviewItemMeta.ProjectId.Equals(projectMetadata.Id.Id, StringComparison.OrdinalIgnoreCase));

        // Starts unchecked when the metadata is not an IProject.
        BackupToReview = checkBoxFactory(true, (projectMetadata as IProject)?.BackupToReview ?? false, Resources.ReviewBackupCheckboxText);

        // Checked exactly when the existing option is not, so one of the two always starts
        // checked.
        var newReviewItemRadioButton = radioButtonFactory(true, !hasExistingReviewItems, Resources.CreateANewItem);
        NewReviewItem = newReviewItemFactory(newReviewItemRadioButton, textBoxFactory(newReviewItemRadioButton, projectMetadata.Title));

        // Enabled when any review item exists, even one from another project, but checked only for
        // the project's own. Example: items from other projects only give an enabled but unchecked
        // existing option and a checked new option.
        var existingReviewItemsRadioButton = radioButtonFactory(reviewItemMetas.Any(), hasExistingReviewItems, Resources.PublishANewVersion);
        var existingReviewItemsComboBox = comboBoxFactory(existingReviewItemsRadioButton);
        ExistingReviewItems = existingReviewItemsFactory(existingReviewItemsRadioButton, existingReviewItemsComboBox);

        // The local option is enabled but never starts checked.
        var localReviewItemRadioButton = radioButtonFactory(true, false, Resources.PublishLocallyForManualUpload);
        var folderSelector = folderSelectorFactory(localReviewItemRadioButton, true, publishFolder);
        LocalReviewItem = localReviewItemFactory(localReviewItemRadioButton, folderSelector);

        // If the existing option is disabled while it is checked, the check moves to the new-item
        // option.
        existingReviewItemsRadioButton.EnabledChanged += (_, _) => { if (!existingReviewItemsRadioButton.Enabled && existingReviewItemsRadioButton.Checked) newReviewItemRadioButton.Checked = true; };
        // After a reload, the checked option follows the combo: no selection checks the new-item
        // option, and a selection checks the existing option.
        existingReviewItemsComboBox.ItemsUpdated += (_, _) =>
        {
            if (existingReviewItemsComboBox.SelectedItem is null)
            {
                newReviewItemRadioButton.Checked = true;
            }
            else
            {
                existingReviewItemsRadioButton.Checked = true;
            }

            // Reads the factory's current Metas, not the constructor's snapshot, so the option is
            // disabled once the factory is empty.
            if (!reviewItemFactory.Metas.Any())
            {
                existingReviewItemsRadioButton.Enabled = false;
            }
        };
    }

    public void Dispose()
    {
        // Only the existing-items pair is disposed here.
        ExistingReviewItems.Dispose();
    }

    public void DismissBetaCallout()
    {
        // Raises OnDismissCallout with this context as sender; nothing happens when no handler is
        // attached.
        OnDismissCallout?.Invoke(this, EventArgs.Empty);
    }
}
