/*
 * Edits a URL value block, adding a BrowseCommand that asks Browse from TriggersListUrlControl for
 * a URL. While browsing, Commit is blocked, so any Commit reached then, for example from
 * OnLostFocus, is ignored.
 */
using System.Windows.Input;
using Zaldaren.Wpf;
using static ElbeLia.Triggers.Internal.View.TriggersListUrlControl;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class UrlValueBlockEditorViewModel : ValueBlockEditorViewModelBase<string>
{
    private bool isBrowsing;

    public ICommand BrowseCommand { get; }
        
    public UrlValueBlockEditorViewModel(IValueBlock<string> valueBlock, EditingCoordinator editingCoordinator) : base(valueBlock, editingCoordinator)
    {
        BrowseCommand = new Command(() =>
        {
            isBrowsing = true;
            var url = string.Empty;

            // If Browse returns false, Value is left as it was. The Commit below still runs, and
            // the base cancels editing when nothing changed.
            if (Browse(ref url))
            {
                Value = url;
            }

            // The flag is cleared before committing, otherwise the override below would swallow
            // this commit too.
            isBrowsing = false;

            Commit(NavigationDirection.None); 
        });
    }
        
    public override void Commit(NavigationDirection navigationDirection)
    {
        if (isBrowsing)
        {
            return;
        }
            
        base.Commit(navigationDirection);
    }

    public delegate UrlValueBlockEditorViewModel Factory(IValueBlock<string> valueBlock);
}
