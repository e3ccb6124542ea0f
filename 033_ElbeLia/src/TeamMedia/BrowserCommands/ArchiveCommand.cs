/*
 * Archives the selected folder and media items as one batch. The base class collects the targets
 * and keeps only folder and medium view models. The command is enabled only when every remaining
 * target is an IFolderContentItem that reports CanArchive. Execution hands the whole list to the
 * dialog, and the dialog's task result becomes the command's result.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ElbeLia.Properties;
using Zaldaren.Wpf;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class ArchiveCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;

        public ArchiveCommand
        (
            TeamMediaBrowserDialog dialog,
            TeamMediaDiagnosticsHelper diagnostics,
            TeamMediaBrowserViewModel browserViewModel) :
            base(dialog, browserViewModel, diagnostics) =>
            this.dialog = dialog;

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            return
                target is IFolderContentItem item
                && item.CanArchive;
        }

        protected override Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            var items =
                targets
                    .OfType<IFolderContentItem>()
                    .ToList();

            return this.dialog.ArchiveAsync(items);
        }
    }
}
