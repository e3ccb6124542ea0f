/*
 * Modal dialog that asks for a folder name and, optionally, its starting permissions. ShowDialog
 * builds the dialog, shows it centred on the owner, and returns a result only when the user
 * confirms. The permission editor is seeded with the current user as Owner and the everyone group
 * as Viewer.
 */
using System.Windows;
using ElbeLia.Subscription;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia
{
    /// <summary>
    /// Interaction logic for FolderNameDialog.xaml
    /// </summary>
    public partial class FolderNameDialog : DialogWindow
    {
        private readonly PermissionsEditorControlViewModel permissionsModel;
        
        /// <summary>
        /// NewPermissions is null when the permissions chunk was hidden, because permissionsModel
        /// is then never created.
        /// </summary>
        public FolderNameDialogResult Result => new(NewName.Text, permissionsModel?.GetNewPermissions());

        private FolderNameDialog(ITeam team, bool showPermissionsChunk)
        {
            InitializeComponent();

            // The permission editor exists only in this branch, and the window is enlarged to fit
            // it.
            if (showPermissionsChunk)
            {
                permissionsModel = new PermissionsEditorControlViewModel(team,
                    new[]
                    {
                        new FolderPermission(team.CurrentUser) { Inherited = false, Role = PrincipalRole.Owner },
                        new FolderPermission(team.EveryoneGroup) { Inherited = false, Role = PrincipalRole.Viewer }
                    }, 
                    PermissionsEditorMode.Sharing);

                PermissionsChunk.DataContext = permissionsModel;
                PermissionsChunk.Visibility = Visibility.Visible;

                Width = 500d;
                Height = 600d;
            }
            
            // Focus and select-all let the user type over the prefilled name at once.
            NewName.Focus();
            NewName.SelectAll();
        }

        public static FolderNameDialogResult ShowDialog(ITeam team, bool showPermissionsChunk, Window owner)
        {
            var dialog = new FolderNameDialog(team, showPermissionsChunk);

            // ShowCenteredDialog gives a nullable bool, so a cancel and a close without a result
            // both return null.
            if (dialog.ShowCenteredDialog(owner) != true)
            {
                return null;
            }

            return dialog.Result;
        }

        public sealed record FolderNameDialogResult(
            string NewName, 
            UpdateFolderPermissionsArgs NewPermissions);
    }
}
