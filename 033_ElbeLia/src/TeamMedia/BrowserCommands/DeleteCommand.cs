/*
 * Deletes the selected folder and media items as one batch. The base class filters the targets to
 * folder and medium view models. The command is enabled only when every remaining target is an
 * IFolderContentItem that reports CanDelete. Execution passes the whole list to the dialog's
 * DeleteAsync and returns that task's result unchanged.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElbeLia.Properties;
using Zaldaren.Wpf;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class DeleteCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;

        public DeleteCommand
        (
            TeamMediaBrowserDialog dialog,
            TeamMediaBrowserViewModel browserViewModel,
            TeamMediaDiagnosticsHelper diagnostics) :
            base(dialog, browserViewModel, diagnostics) =>
            this.dialog = dialog;

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            return
                target is IFolderContentItem item
                && item.CanDelete;
        }

        protected override Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            var items =
                targets
                    .OfType<IFolderContentItem>()
                    .ToList();

            return this.dialog.DeleteAsync(items);
        }
    }
}
