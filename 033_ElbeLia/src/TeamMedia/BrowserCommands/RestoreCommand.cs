/*
 * Restores content items that allow it, handing all targets to the dialog in one call.
 */
using ElbeLia.Properties;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class RestoreCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;

        public RestoreCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel browserViewModel, TeamMediaDiagnosticsHelper diagnostics) : base(dialog, browserViewModel, diagnostics)
        {
            this.dialog = dialog;
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            return target is IFolderContentItem item && item.CanRestore;
        }

        protected override async Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            var list = targets.OfType<IFolderContentItem>().ToList();
            // Reports true once RestoreAsync completes, even for an empty list.
            await dialog.RestoreAsync(list).ConfigureAwait(true);
            return true;
        }
    }
}
