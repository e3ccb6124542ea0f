/*
 * Shows a modal dialog that edits a folder's permission list and hands back the result. The window
 * builds its view model from the team, the starting entries, the mode and the folder name. Two
 * static helpers open it either to edit existing permissions or to share a folder, and both return
 * null when the dialog is not confirmed.
 */
using System.Collections.Generic;
using System.Windows;
using ElbeLia.Subscription;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia
{
    public partial class PermissionsEditor : DialogWindow
    {
        private readonly PermissionsEditorViewModel viewModel;

        public PermissionsEditor(ITeam team, IEnumerable<FolderPermission> initialPermissions,
            PermissionsEditorMode mode, string folderName)
        {
            viewModel = new PermissionsEditorViewModel(team, initialPermissions, mode, folderName);
            DataContext = viewModel;
            InitializeComponent();
        }

        public UpdateFolderPermissionsArgs GetNewPermissions()
        {
            // Reads the result from the embedded control's view model, so it reflects whatever was
            // changed in the dialog.
            return viewModel.ControlViewModel.GetNewPermissions();
        }

        public static UpdateFolderPermissionsArgs EditFolderPermissions(ITeam team, IEnumerable<FolderPermission> initialPermissions,
            string folderName, Window owner)
        {
            var dialog = new PermissionsEditor(team, initialPermissions, PermissionsEditorMode.Editing, folderName);
            return dialog.ShowCenteredDialog(owner) == true ? dialog.GetNewPermissions() : null;
        }

        public static UpdateFolderPermissionsArgs ShowShareDialog(ITeam team, string folderName, User ownerUser, Window owner)
        {
            // Sharing starts with two explicit, non-inherited entries: the given user as Owner and
            // the team's everyone group as Viewer.
            var dialog = new PermissionsEditor(team, new[]
            {
                new FolderPermission(ownerUser)
                {
                    Inherited = false,
                    Role = PrincipalRole.Owner
                },
                new FolderPermission(team.EveryoneGroup)
                {
                    Inherited = false,
                    Role = PrincipalRole.Viewer
                }
            }, PermissionsEditorMode.Sharing, folderName);
            return dialog.ShowCenteredDialog(owner) == true ? dialog.GetNewPermissions() : null;
        }
    }
}
