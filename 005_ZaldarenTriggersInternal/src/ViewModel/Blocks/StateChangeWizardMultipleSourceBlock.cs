/*
 * A source block for state-change triggers that also flags a source shape lacking the trigger's
 * state. The tooltip names the shape and the trigger's state, or the Unassigned text when no state
 * is set. The tooltip and StateMissingVisibility are both fixed in the constructor.
 */
using System;
using System.Windows;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    // ReSharper disable once ClassNeverInstantiated.Global - Instantiated by trigger model!
    internal sealed class StateChangeWizardMultipleSourceBlock : WizardMultipleSourceBlock, IStateChangeWizardMultipleOptionBlock
    {
        public override string Tooltip { get; }
        public Visibility StateMissingVisibility { get; }

        public StateChangeWizardMultipleSourceBlock(ITrigger trigger, ITriggerObject source, ITriggerUnit<System.Collections.Generic.IEnumerable<Guid>> triggerUnit) : base(trigger, source, triggerUnit)
        {
            var triggerStateAssigned = !string.IsNullOrEmpty(trigger.StateName);

            Tooltip = string.Format(Zaldaren.Design.Properties.Resources.MissingStateToolTipSingle,
                source.Shape.DisplayName,
                (triggerStateAssigned ? trigger.StateName : Zaldaren.Design.Properties.Resources.Unassigned));

            // An unassigned state never marks a shape as missing; only an assigned state that the
            // shape does not have shows the border.
            if (!triggerStateAssigned || TriggerObjectHelper.ShapeHasState(source.Shape, trigger.StateName))
            {
                // Do not show the border around the block
                StateMissingVisibility = Visibility.Hidden;
            }
            else
            {
                // Show the border around the block to indicate missing state
                StateMissingVisibility = Visibility.Visible;
            }
        }
    }
}
