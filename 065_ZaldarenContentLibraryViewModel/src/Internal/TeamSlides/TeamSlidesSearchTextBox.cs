/*
 * Search box for team slides that is always enabled. Its placeholder text follows the display-mode
 * combo box, asking for a project in Project mode and for a slide otherwise.
 */
using System;
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.Windows.Forms.ViewModel;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    internal sealed class TeamSlidesSearchTextBox : SearchTextBox
    {
        public override bool Enabled
        {
            get => true;
            // Enabled is fixed, so setting it throws.
            set => throw new NotSupportedException();
        }

        public TeamSlidesSearchTextBox(IDisplayModeComboBox displayModeComboBox)
        {
            displayModeComboBox.Updated += (_, __) => UpdatePlaceholderText(displayModeComboBox);

            UpdatePlaceholderText(displayModeComboBox);
        }

        private void UpdatePlaceholderText(IDisplayModeComboBox displayModeComboBox)
        {
            PlaceholderText = displayModeComboBox.Selected == DisplayMode.Project
                ? Resources.Properties.Resources.SearchForAProject
                : Resources.Properties.Resources.SearchForASlide;
        }
    }
}
