/*
 * Wraps one ILineItem for display, copying its indentation and turning each of its blocks into the
 * matching block view model.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Shapes;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using IEditableBlock = Zaldaren.Design.Triggers.IEditableBlock;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class LineItemViewModel : ILineItemViewModel
    {
        public float IndentationLevel { get; }

        public IEnumerable<BlockViewModel> Blocks { get; }

        public IEnumerable<ILineAction> Actions { get; }

        public LineItemViewModel(ILineItem lineItem, IEnumerable<ILineAction> actions = null)
        {
            // A null actions argument becomes an empty sequence, so Actions is never null.
            Actions = actions ?? Enumerable.Empty<ILineAction>();
            IndentationLevel = lineItem.IndentationLevel;
            // ToArray builds each block's view model once here, not on every enumeration of
            // Blocks.
            Blocks = lineItem.Blocks.Select(block => {
                // The first matching case wins, so a block that fits several types gets the
                // earlier view model, and reordering the cases changes what is built. Anything
                // unmatched becomes a plain VisibleBlockViewModel.
                switch(block)
                {
                    case UnassignedWizardMultipleSourceBlock unassignedWizardMultipleSourceBlock:
                        return new LineCreateViewModel(unassignedWizardMultipleSourceBlock.DisplayText, unassignedWizardMultipleSourceBlock, true);
                    case IStateChangeWizardMultipleOptionBlock stateChangeWizardMultipleOptionBlock:
                        return new StateChangeMultipleOptionBlockViewModel(stateChangeWizardMultipleOptionBlock);
                    case IWizardMultipleOptionBlock wizardMultipleOptionBlock:
                        return new MultipleOptionBlockViewModel(wizardMultipleOptionBlock);
                    case IEditableBlock editableBlock:
                        return new EditableBlockViewModel(editableBlock);
                }
                return new VisibleBlockViewModel(block);
            }).ToArray();
        }
    }
}
