/*
 * Dialog-level view model that wraps the permissions editor control's view model and adds the
 * dialog's button state and title. It relays the control's HasChanges notifications as
 * IsOkayEnabled, so in Editing mode OK is enabled only after something changes, while other modes
 * leave OK always enabled. Cancel is hidden in Viewing mode.
 */
using System.Collections.Generic;
using System.Windows;

using ElbeLia.Properties;
using ElbeLia.Subscription;

namespace ElbeLia.TeamMedia
{
    public class PermissionsEditorViewModel : NotifyPropertyChangedSource
    {
        public PermissionsEditorViewModel(ITeam team, IEnumerable<FolderPermission> initialPermissions, PermissionsEditorMode mode, string folderName)
        {
            this.mode       = mode;
            this.folderName = folderName;
            ControlViewModel = new PermissionsEditorControlViewModel(team, initialPermissions, mode);
            ControlViewModel.PropertyChanged += (_, e) =>
            {
                if (e.PropertyName == nameof(PermissionsEditorControlViewModel.HasChanges))
                {
                    NotifyPropertyChanged(nameof(IsOkayEnabled));
                }
            };
        }

        public PermissionsEditorControlViewModel ControlViewModel { get; }

        public bool IsOkayEnabled => mode != PermissionsEditorMode.Editing || ControlViewModel.HasChanges;

        public Visibility CancelVisibility => mode switch
                                              {
                                                  PermissionsEditorMode.Viewing => Visibility.Collapsed,
                                                  _                             => Visibility.Visible
                                              };

        public string Title => string.Format(Resources.ShareAFolder, folderName);

        private readonly PermissionsEditorMode mode;
        private readonly string                folderName;
    }
}
