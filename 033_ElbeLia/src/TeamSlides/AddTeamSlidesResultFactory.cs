/*
 * Turns the state of the Add Team Slides dialog into a result: either replace an existing template
 * or create a new one in a folder.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.Metro;

namespace ElbeLia.TeamSlides
{
    internal sealed class AddTeamSlidesResultFactory : IAddTeamSlidesResultFactory
    {
        public IAddTeamSlidesResult Create(IAddTeamSlidesViewModel addTeamSlidesViewModel, ITeamSlidesManifest teamSlidesManifest)
        {
            // Replacing looks the template up by the selected template item's value, so that item
            // must not be null here.
            if (addTeamSlidesViewModel.ReplaceExistingTemplateRadioButton.Checked)
            {
                return new ReplaceExistingTeamSlidesResult(teamSlidesManifest.GetTemplate(addTeamSlidesViewModel.ExistingTeamSlidesTemplatesComboBox.SelectedItem.Value.ToString()));
            }
            // Text that no longer matches the selected folder names a new folder; a matching item
            // with a null value means no folder; otherwise the item's value is used as the folder
            // id.
            var selectedItem = new ActuallySelectedComboBoxItem(addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox).SelectedItem;
            return selectedItem is null
                ? new CreateNewTeamSlidesResult(addTeamSlidesViewModel.NewTemplateNameTextBox.Text, new TeamFolder {Name = addTeamSlidesViewModel.ExistingTeamSlidesFoldersComboBox.Text})
                : (selectedItem.Value is null
                    ? new CreateNewTeamSlidesResult(addTeamSlidesViewModel.NewTemplateNameTextBox.Text, null)
                    : new CreateNewTeamSlidesResult(addTeamSlidesViewModel.NewTemplateNameTextBox.Text, new TeamFolder {Id = selectedItem.Value.ToString()}));
        }
    }
}
