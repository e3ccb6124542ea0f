/*
 * Opens a folder's permission settings: the edit flow when allowed, otherwise a view-only flow.
 */
using Zaldaren.Design;
using Zaldaren.Wpf;
using System;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class ShareSettingsCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;

        public ShareSettingsCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel browserViewModel, TeamMediaDiagnosticsHelper diagnostics) : base(dialog, browserViewModel, diagnostics)
        {
            this.dialog = dialog;
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            return target is FolderViewModel folder
                   && (folder.CanEditPermissions || folder.CanViewPermissions);
        }

        protected override async Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options)
        {
            // Edit is checked first, so a folder allowed both gets the edit flow; anything else
            // reports false.
            return await (target switch
            {
                FolderViewModel folder when folder.CanEditPermissions => dialog.EditPermissionsAsync(folder),
                FolderViewModel folder when folder.CanViewPermissions => dialog.ViewPermissionsAsync(folder),
                _ => Task.FromResult(false)
            }).ConfigureAwait(true);
        }
    }
}
