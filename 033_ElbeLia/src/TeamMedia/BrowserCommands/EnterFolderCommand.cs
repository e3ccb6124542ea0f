/*
 * Navigates the browser into a folder by setting the view model's CurrentFolder, and it works
 * offline. It enables when every collected target is a folder view model, without checking how
 * many there are. Execution refuses anything other than exactly one target, so with two folders
 * selected the command shows as enabled, yet running it returns false and leaves CurrentFolder
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class EnterFolderCommand : CommandBase
    {
        private readonly TeamMediaBrowserViewModel model;

        protected override IEnumerable<Type> AllowedTargetTypes => new[] { typeof(FolderViewModel) };

        protected override bool CanExecuteOffline => true;

        public EnterFolderCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel model, TeamMediaDiagnosticsHelper diagnostics) :
            base(dialog, model, diagnostics) =>
            this.model = model;

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options) =>
            target is FolderViewModel;

        protected override Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            var all = targets.ToArray();
            if (all.Length != 1)
                return Task.FromResult(false);

            return base.ExecuteAllAsync(all, options);
        }

        protected override Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options)
        {
            if (target is FolderViewModel folder)
            {
                this.model.CurrentFolder = folder;
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }
    }
}
