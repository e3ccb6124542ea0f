/*
 * Copies the flag visibility and tooltip from the state-change block once, at construction. The
 * overrides are get-only, so later changes on the block do not show.
 */
using System.Windows;
using Zaldaren.Triggers.Internal.ViewModel.Blocks;
using Shape = Zaldaren.Design.Shape;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal class StateChangeMultipleOptionBlockViewModel : MultipleOptionBlockViewModel
    {
        public StateChangeMultipleOptionBlockViewModel(IStateChangeWizardMultipleOptionBlock stateChagneMultipleBlock) : base(stateChagneMultipleBlock)
        {
            FlagVisibility = stateChagneMultipleBlock.StateMissingVisibility;
            FlagTooltip = stateChagneMultipleBlock.Tooltip;
        }

        public override Visibility FlagVisibility { get; }

        public override string FlagTooltip { get; }
    }
}
