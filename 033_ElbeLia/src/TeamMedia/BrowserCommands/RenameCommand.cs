/*
 * Switches an item into inline rename mode rather than renaming it. Media have a single flag.
 * Folders choose grid or tree editing from the element that raised the command, falling back to
 * keyboard focus. The result tells whether any rename mode was turned on.
 */
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;

namespace ElbeLia.TeamMedia.BrowserCommands
{
    internal sealed class RenameCommand : CommandBase
    {
        public RenameCommand(TeamMediaBrowserDialog dialog, TeamMediaBrowserViewModel browserViewModel, TeamMediaDiagnosticsHelper diagnostics) : base(dialog, browserViewModel, diagnostics)
        {
        }

        protected override bool CanExecute(object target, Options<CanExecuteRoutedEventArgs> options)
        {
            switch (target)
            {
                case FolderViewModel folder:
                    return folder.CanRename;

                case MediumViewModel medium:
                    return medium.CanRename;

                default:
                    return false;
            }
        }

        protected override Task<bool> ExecuteAsync(object target, Options<ExecutedRoutedEventArgs> options)
        {
            bool renaming;

            switch (target)
            {
                case FolderViewModel folder:
                {
                    // A list-box element starts editing in the grid view, and a tree element
                    // starts it in the tree view.
                    switch (options.Args.OriginalSource)
                    {
                        case ListBoxItem _:
                        case ListBox _:
                            // invoked via ListBoxItem
                            folder.IsRenamingInGridView = renaming = true;
                            break;

                        case TreeViewItem _:
                        case TreeView _:
                            // invoked via TreeViewItem
                            folder.IsRenamingInTreeView = renaming = true;
                            break;

                        default:
                            // When the source is neither, the focused element decides, but only if
                            // its DataContext is a folder; the flag is still set on the target
                            // folder.
                            switch (Keyboard.FocusedElement)
                            {
                                case ListBoxItem listBoxItem when listBoxItem.DataContext is FolderViewModel:
                                    // invoked via keyboard on ListBoxItem
                                    folder.IsRenamingInGridView = renaming = true;
                                    break;

                                case TreeViewItem treeViewItem when treeViewItem.DataContext is FolderViewModel:
                                    // invoked via keyboard on TreeViewItem
                                    folder.IsRenamingInTreeView = renaming = true;
                                    break;

                                default:
                                    // No matching element: nothing is switched on and the command
                                    // reports false.
                                    renaming = false;
                                    break;
                            }

                            break;
                    }

                    break;
                }

                case MediumViewModel medium:
                    // Media use one rename flag whatever the source.
                    medium.IsRenaming = renaming = true;
                    break;

                default:
                    renaming = false;
                    break;
            }

            return Task.FromResult(renaming);
        }
    }
}
