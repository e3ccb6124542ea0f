/*
 * Combo-box editor specialised for condition-type blocks; its Factory delegate hides the base one
 * and takes a ConditionTypeBlock instead of any IComboBoxBlock.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionCreateBlockEditorViewModel : ComboBoxBlockEditorViewModel
{
    public ConditionCreateBlockEditorViewModel(Blocks.ConditionTypeBlock conditionTypeBlock, EditingCoordinator editingCoordinator)
        : base(conditionTypeBlock, editingCoordinator)
    {
    }

    public new delegate ConditionCreateBlockEditorViewModel Factory(Blocks.ConditionTypeBlock conditionTypeBlock);
}
