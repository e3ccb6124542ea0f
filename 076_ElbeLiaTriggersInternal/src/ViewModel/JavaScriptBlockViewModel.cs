/*
 * Backs a JavaScript block in the trigger editor. It exposes editing and focus state, and commands
 * that either hand navigation to the editing coordinator or open the block's editor and commit.
 */
using System.Windows.Input;
using ElbeLia.Triggers.Internal.View;
using Zaldaren.Wpf;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class JavaScriptBlockViewModel : VisibleBlockViewModel, IEditableBlockViewModel
{
    private bool isEditing;
    private bool isFocused;
    public IEditableBlock Block { get; }

    public bool IsEditing
    {
        get => isEditing;
        set
        {
            // Notification is raised only on a real change, whereas IsFocused notifies on every
            // set so focus can be re-requested.
            if (isEditing == value) {return;}

            isEditing = value;
            NotifyPropertyChanged(nameof(IsEditing));
        }
    }

    public bool Enabled => true;

    public string ToolTip => null;

    public ICommand Navigate { get; }

    public ICommand Edit { get; }

    public bool HasBackground => !Block.IsAssigned;

    public bool IsFocused
    {
        get => isFocused;
        set
        {
            isFocused = value;
            NotifyPropertyChanged(nameof(IsFocused));
        }
    }

    public JavaScriptBlockViewModel(IJavaScriptBlock javaScriptBlock, EditingCoordinator editingCoordinator) : base(
        javaScriptBlock)
    {
        Block = javaScriptBlock;
        // The command parameter must be a NavigationDirection, because it is cast directly.
        Navigate = new Command(direction => editingCoordinator.Navigate((NavigationDirection)direction));

        Edit = new Command(() =>
        {
            javaScriptBlock.Edit();
            // Committing with NavigationDirection.None ends the edit without moving to another
            // block.
            editingCoordinator.Commit(NavigationDirection.None);
        });
    }

    public delegate JavaScriptBlockViewModel Factory(IJavaScriptBlock javaScriptBlock);
}
