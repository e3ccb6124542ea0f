/*
 * Creates a team folder with a default name that no existing folder uses. It registers the folder
 * on the server and in the local manifest, adds a radio button for it, selects it and starts an
 * in-place rename. The button is enabled only while the search box is empty, and every change to
 * the search text raises EnabledChanged. ExecuteAsync keeps the wait cursor up for the whole
 * operation. Any exception is logged and reported in an error message box instead of being
 * rethrown.
 */
using Zaldaren.ContentLibrary.ViewModel.TeamSlides;
using Zaldaren.ContentLibrary.Resources.Properties;
using Zaldaren.Diagnostics;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.ViewModel;
using Microsoft.Extensions.Logging;
using System;
using System.Globalization;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.ContentLibrary.ViewModel.Internal.TeamSlides
{
    sealed class AddNewFolderButton : IButton
    {
        /// <summary>
        /// First suffix number tried when the plain default name is taken. If "New Folder" exists,
        /// the loop below tries NewFolderX formatted with 2, then 3, and so on.
        /// </summary>
        const int DuplicateNewFolderStartingNumber = 2;

        readonly ITeamSlides teamSlides;
        readonly ITeamSlidesManifest teamSlidesManifest;
        readonly ISelection<string> folderSelection;
        readonly INotifyUpdated foldersUpdated;
        readonly Func<string, string, ITeamFolderRadioButton> teamFolderRadioButtonFactory;
        readonly IList<ITeamFolderRadioButton> teamFolderRadioButtons;
        readonly ITextBox searchTextBox;
        readonly Zaldaren.Windows.Forms.IMessageBox messageBox;
        readonly IWaitCursor waitCursor;

        /// <summary>
        /// The accessors are empty because Visible is a constant true, so there is never a change
        /// to report.
        /// </summary>
        public event EventHandler VisibleChanged { add { } remove { } }

        public event EventHandler EnabledChanged;

        public bool Visible { get { return true; } }

        /// <summary>
        /// Disabled while a search filter is active. The handler attached in the constructor raises
        /// EnabledChanged whenever the search text changes.
        /// </summary>
        public bool Enabled { get { return string.IsNullOrEmpty(searchTextBox.Text); } }

        public string Text { get { return Zaldaren.ContentLibrary.Resources.Properties.Resources.NewFolder; } }

        public AddNewFolderButton(ITeamSlides teamSlides, ITeamSlidesManifest teamSlidesManifest, ISelection<string> folderSelection, INotifyUpdated foldersUpdated,
            Func<string, string, ITeamFolderRadioButton> teamFolderRadioButtonFactory, IList<ITeamFolderRadioButton> teamFolderRadioButtons, ITextBox searchTextBox, Zaldaren.Windows.Forms.IMessageBox messageBox, IWaitCursor waitCursor)
        {
            this.teamSlides = teamSlides;
            this.teamSlidesManifest = teamSlidesManifest;
            this.folderSelection = folderSelection;
            this.foldersUpdated = foldersUpdated;
            this.teamFolderRadioButtonFactory = teamFolderRadioButtonFactory;
            this.teamFolderRadioButtons = teamFolderRadioButtons;
            this.searchTextBox = searchTextBox;
            this.messageBox = messageBox;
            this.waitCursor = waitCursor;

            // The lambda captures this button, and the subscription is never removed, so the
            // button stays reachable for as long as the search box is.
            searchTextBox.TextChanged += (_, __) => { OnEnabledChanged(); };
        }

        public async Task ExecuteAsync()
        {
            try
            {
                using (waitCursor.Show())
                {
                    var newFolderName = Zaldaren.ContentLibrary.Resources.Properties.Resources.NewFolder;
                    var index = DuplicateNewFolderStartingNumber;

                    // The comparison is culture-aware and case-sensitive. With folders "New
                    // Folder" and the "2" variant already present, the loop checks both, tries 3,
                    // and stops with index at 4. The name is chosen from the local manifest before
                    // any server call.
                    while (teamSlidesManifest.Folders.Any(folder => newFolderName.Equals(folder.Name, StringComparison.CurrentCulture)))
                        newFolderName = string.Format(CultureInfo.CurrentCulture, Zaldaren.ContentLibrary.Resources.Properties.Resources.NewFolderX, index++);

                    // Awaits with ConfigureAwait(true) so the list, selection and rename steps
                    // that follow run on the captured context.
                    var teamFolderId = await teamSlides.CreateFolderAsync(newFolderName).ConfigureAwait(true);

                    // The manifest changes only after the server returns an id. If creation
                    // throws, no local state has been touched.
                    teamSlidesManifest.CreateFolder(teamFolderId, newFolderName);

                    var teamFolderRadioButton = teamFolderRadioButtonFactory(teamFolderId, newFolderName);

                    // The radio button is added and listeners are notified before the folder is
                    // selected, so the selected id already has a listed button. Renaming starts
                    // last.
                    teamFolderRadioButtons.Add(teamFolderRadioButton);
                    foldersUpdated.NotifyUpdated();
                    folderSelection.Set(teamFolderId);
                    teamFolderRadioButton.StartRename();
                }
            }
            catch (Exception ex)
            {
                Loggers.TeamSlides.LogCritical(ex, "AddNewFolderButton.ExecuteAsync Exception when adding a new team folder: {ExceptionMessage}", ex.Message);
                messageBox.Show(Zaldaren.ContentLibrary.Resources.Properties.Resources.AddNewFolderError, Zaldaren.Resources.Properties.Resources.TeamSlides, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Error);
            }
        }

        void OnEnabledChanged()
        {
            EnabledChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
