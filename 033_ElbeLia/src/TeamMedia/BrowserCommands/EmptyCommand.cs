/*
 * Empties folders one at a time. Only folder view models survive target filtering, and each one
 * must have CanEmpty set for the command to enable. Execution uses the base loop, which awaits the
 * dialog's EmptyDeletedRootAsync for each folder in turn. It reports false if any call returned
 * false or if there were no folders.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class EmptyCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;

        protected override IEnumerable<Type> AllowedTargetTypes => new[] { typeof(FolderViewModel) };

        public EmptyCommand
        (
            TeamMediaBrowserDialog dialog,
            TeamMediaBrowserViewModel browserViewModel,
            TeamMediaDiagnosticsHelper diagnostics) :
            base(dialog, browserViewModel, diagnostics) =>
            this.dialog = dialog;

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options) =>
            target is FolderViewModel { CanEmpty: true };

        protected override Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options)
        {
            return
                target is FolderViewModel folder
                    ? this.dialog.EmptyDeletedRootAsync(folder)
                    : Task.FromResult(false);
        }
    }
}
