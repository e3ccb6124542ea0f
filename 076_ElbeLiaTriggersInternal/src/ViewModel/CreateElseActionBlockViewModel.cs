/*
 * Block view model for the entry that creates an else action. Its Edit command makes this block
 * the coordinator's current edit, has the block create the else trigger with the given
 * initializer, commits without moving, and then navigates backwards from the last edit.
 */
using System.Windows.Input;
using ElbeLia.Triggers.Internal.View;
using Zaldaren.Wpf;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class CreateElseActionBlockViewModel : VisibleBlockViewModel, IEditableBlockViewModel
{
    public ICommand Edit { get; }

    public CreateElseActionBlockViewModel(ICreateElseActionBlock createElseActionBlock, EditingCoordinator editingCoordinator, ITriggerInitializer triggerInitializer) : base(createElseActionBlock)
    {
        Block = createElseActionBlock;

        Edit = new Command(() =>
        {
            // This block becomes the current edit before the else trigger is created and
            // committed.
            editingCoordinator.Current = this;
            createElseActionBlock.CreateElseTrigger(triggerInitializer);

            editingCoordinator.Commit(NavigationDirection.None);
            editingCoordinator.NavigateFromLastEdit(NavigationDirection.Backwards);
        });
    }

    public bool Enabled => true;

    public string ToolTip => null;

    public bool HasBackground => false;

    /// <summary>
    /// Takes only the block; the coordinator and initializer have to be supplied by whatever
    /// implements this delegate.
    /// </summary>
    public delegate CreateElseActionBlockViewModel Factory(ICreateElseActionBlock createElseActionBlock);

    public IEditableBlock Block { get; }

    public bool IsFocused { get; set; }

    public bool IsEditing { get; set; }
}
