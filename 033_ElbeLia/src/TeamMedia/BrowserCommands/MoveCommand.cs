/*
 * Enables moving for folders and media that can be moved or shared, and hands all selected content
 * items to the dialog's move flow in one call.
 */
using Zaldaren.Design;
using Zaldaren.Wpf;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal class MoveCommand : CommandBase
    {
        private readonly TeamMediaBrowserDialog dialog;

        public MoveCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel browserViewModel, TeamMediaDiagnosticsHelper diagnostics) : base(dialog, browserViewModel, diagnostics)
        {
            this.dialog = dialog;
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            switch (target)
            {
                case FolderViewModel folder:
                    // Share permission alone is enough to enable the command.
                    return folder.CanMove || folder.CanShare;

                case MediumViewModel medium:
                    return medium.CanMove || medium.CanShare;

                default:
                    return false;
            }
        }

        protected override async Task<bool> ExecuteAllAsync(IEnumerable<object> targets, Options<ExecutedRoutedEventArgs> options)
        {
            var contentItemsToMove = targets.OfType<IFolderContentItem>().ToArray();

            // With no content items, the dialog is not opened and the command reports false.
            if (!contentItemsToMove.Any())
            {
                return false;
            }

            // Resumes on the UI thread; the dialog's result becomes the command's result.
            return await dialog.MoveAsync(contentItemsToMove).ConfigureAwait(true);
        }
    }
}
