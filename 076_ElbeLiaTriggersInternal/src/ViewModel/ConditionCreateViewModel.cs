/*
 * Optional creation line for adding a condition, built on a condition-type block; its Factory
 * delegate hides the base one so that it takes a ConditionTypeBlock.
 */
namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionCreateViewModel : LineCreateViewModel
{
    public override bool IsOptional => true;

    public ConditionCreateViewModel(string createText, Blocks.ConditionTypeBlock conditionTypeBlock, EditingCoordinator editingCoordinator, BlockEditorFactory blockEditorFactory)
        : base(createText, conditionTypeBlock, false, editingCoordinator, blockEditorFactory)
    {
    }

    public new delegate ConditionCreateViewModel Factory(string createText, Blocks.ConditionTypeBlock conditionTypeBlock);
}
