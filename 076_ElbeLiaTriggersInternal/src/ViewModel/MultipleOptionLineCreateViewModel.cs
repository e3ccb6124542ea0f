/*
 * Create prompt for a multiple-option line that commits through the editing coordinator when its
 * drop-down closes with option checks that differ from those captured at construction.
 */
using System.Collections.Generic;
using System.Linq;
using ElbeLia.Triggers.Internal.View;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal class MultipleOptionLineCreateViewModel : LineCreateViewModel
    {

        public delegate MultipleOptionLineCreateViewModel Factory(string createText, IWizardMultipleOptionBlock createBlock, bool isOptional);

        private bool isDropDownOpen;
        private readonly IEnumerable<bool> checkedState;
        private readonly IWizardMultipleOptionBlock createBlock;
        private readonly EditingCoordinator editingCoordinator;

        public override bool IsDropDownOpen
        {
            set
            {
                // This is computed before the field is overwritten, so it is true only when an
                // open drop-down closes; opening it, or closing one that is already closed, never
                // commits.
                bool updateOptionState = !value && isDropDownOpen;
                isDropDownOpen = value;
                if (updateOptionState && !checkedState.SequenceEqual(createBlock.GetOptionsCheckedState()))
                {
                    editingCoordinator.Commit(NavigationDirection.None);
                }
            }
        }

        public MultipleOptionLineCreateViewModel(
            string createText, 
            IWizardMultipleOptionBlock createBlock, 
            EditingCoordinator editingCoordinator, 
            bool isOptional, 
            BlockEditorFactory blockEditorFactory) 
            : base(createText, createBlock, isOptional, editingCoordinator, blockEditorFactory)
        {
            this.createBlock = createBlock;
            // Baseline for the close comparison, checked element by element in order with
            // SequenceEqual.
            checkedState = createBlock.GetOptionsCheckedState();
            this.editingCoordinator = editingCoordinator;
        }
    }
}
