/*
 * Dialog window for folder permissions that uses the dialog view model as its data context. A
 * static helper opens it read-only as a dialog relative to an owner window.
 */
using System.Collections.Generic;
using System.Windows;

using ElbeLia.Subscription;
using Zaldaren.Wpf.View;

namespace ElbeLia.TeamMedia
{
    public partial class PermissionsViewer : DialogWindow
    {
        public PermissionsViewer(ITeam team, IEnumerable<FolderPermission> initialPermissions, PermissionsEditorMode mode, string folderName)
        {
            // The data context is set before InitializeComponent, so bindings find the view model
            // as soon as the markup loads.
            DataContext = new PermissionsEditorViewModel(team, initialPermissions, mode, folderName);
            InitializeComponent();
        }

        public static void ViewFolderPermissions(ITeam team, IEnumerable<FolderPermission> initialPermissions, string folderName, Window owner)
        {
            var viewer = new PermissionsViewer(team, initialPermissions, PermissionsEditorMode.Viewing, folderName);
            viewer.ShowCenteredDialog(owner);
        }
    }
}
