/*
 * Wraps an XApiAdvancedBlock for the editor. The block is handed the EditingCoordinator at
 * construction, Navigate forwards a direction to that coordinator, and Edit runs the block's own
 * edit, then commits with no direction and navigates backwards from the last edit.
 */
using System.Windows.Input;
using Zaldaren.Wpf;
using NavigationDirection = ElbeLia.Triggers.Internal.View.NavigationDirection;


namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class XApiAdvancedBlockViewModel : VisibleBlockViewModel, IEditableBlockViewModel
{
    private bool isEditing;
    private bool isFocused;

    public bool IsEditing
    {
        get => isEditing;
        set
        {
            // Setting the same value again raises no change notification.
            if (isEditing == value)
            {
                return;
            }
                
            isEditing = value;
            NotifyPropertyChanged();
        }
    }

    public bool Enabled => true;

    public string ToolTip { get; }
        
    public IEditableBlock Block { get; }

    public ICommand Navigate { get; }
        
    public ICommand Edit { get; }
        
    public bool HasBackground { get; }

    public bool IsFocused
    {
        get => isFocused;
        set
        {
            // Unlike IsEditing, IsFocused notifies on every set, even when the value is unchanged.
            isFocused = value;
            NotifyPropertyChanged();
        }
    }

    public XApiAdvancedBlockViewModel(IXApiAdvancedBlock xApiAdvancedBlock, EditingCoordinator editingCoordinator) : base(xApiAdvancedBlock)
    {
        Block = xApiAdvancedBlock;
        xApiAdvancedBlock.SetEditingCoordinator(editingCoordinator);

        // The parameter is cast directly, so it has to be a NavigationDirection; null or any other
        // type throws.
        Navigate = new Command(direction => editingCoordinator.Navigate((NavigationDirection)direction));
        Edit = new Command(() =>
        {
            xApiAdvancedBlock.Edit();
            editingCoordinator.Commit(NavigationDirection.None);
            editingCoordinator.NavigateFromLastEdit(NavigationDirection.Backwards);
        });
    }

    public delegate XApiAdvancedBlockViewModel Factory(IXApiAdvancedBlock xApiAdvancedBlock);
}
