/*
 * Holds an editable copy of a value block's value and decides, when editing ends, whether to write
 * it back. Value starts as the block's value. Commit compares the two with Equals: if they differ,
 * it writes the value back and commits through the EditingCoordinator; if not, it cancels or only
 * navigates. OnLostFocus reuses the same comparison.
 */
using System.Windows.Input;
using Zaldaren.Wpf;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal abstract class ValueBlockEditorViewModelBase<T> : NotifyPropertyChangedSource,
    IBlockEditorViewModel
{
    private T value;
    private readonly IValueBlock<T> valueBlock;
    private readonly EditingCoordinator editingCoordinator;


    public T Value
    {
        get => value;
        set
        {
            this.value = value;
            NotifyPropertyChanged();
        }
    }

    public ICommand CommitCommand { get; }

    protected ValueBlockEditorViewModelBase(IValueBlock<T> valueBlock, EditingCoordinator editingCoordinator)
    {
        this.valueBlock = valueBlock;
        this.editingCoordinator = editingCoordinator;

        value = valueBlock.Value;
        CommitCommand = new Command(parameter =>
        {
            // A parameter that is not a NavigationDirection, including null, counts as None.
            Commit(parameter is NavigationDirection navigationDirection ? navigationDirection : NavigationDirection.None);
        });
    }

    public virtual void Commit(NavigationDirection navigationDirection)
    {
        if (Equals(Value, valueBlock.Value))
        {
            if (navigationDirection == NavigationDirection.None)
            {
                editingCoordinator.Cancel();
                return;
            }

            editingCoordinator.Navigate(navigationDirection);
            return;
        }

        // The block gets the new value before the coordinator's Commit is called.
        valueBlock.Value = Value;
        editingCoordinator.Commit(navigationDirection);
    }

    public void OnLostFocus()
    {
        // Only a changed value is committed on focus loss; an unchanged one causes no Cancel or
        // navigation here.
        if (!Equals(Value, valueBlock.Value))
        {
            Commit(NavigationDirection.None);
        }
    }

    public bool UpdateEditing(NavigationDirection navigationDirection)
    {
        return editingCoordinator.Navigate(navigationDirection);
    }

    public void Cancel()
    {
        // Cancel only resets the local copy to the block's value; it does not call the
        // coordinator.
        Value = valueBlock.Value;
    }
}
