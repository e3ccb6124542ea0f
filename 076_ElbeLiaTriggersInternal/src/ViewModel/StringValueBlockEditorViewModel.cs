/*
 * Editor view model for string-valued blocks that takes all its editing behaviour from the base
 * class. Factory takes only the block, so the EditingCoordinator comes from whatever creates the
 * delegate.
 */
using ElbeLia.Triggers.Internal.View;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed class StringValueBlockEditorViewModel : ValueBlockEditorViewModelBase<string>
    {
        public StringValueBlockEditorViewModel(IValueBlock<string> valueBlock, EditingCoordinator editingCoordinator) : base(valueBlock, editingCoordinator)
        {
        }

        public delegate StringValueBlockEditorViewModel Factory(IValueBlock<string> valueBlock);
    }
}
