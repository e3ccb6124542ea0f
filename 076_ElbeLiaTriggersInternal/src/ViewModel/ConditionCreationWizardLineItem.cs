/*
 * Optional wizard line item for adding conditions to a trigger, built on a condition-type block
 * that stores a copy of the wizard's condition.
 */
using System;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class ConditionCreationWizardLineItem : CreationWizardLineItem
{
    public override bool IsOptional => true;

    public override string Subtitle { get; }

    public override System.Windows.Visibility TitleVisibility { get; }

    public ConditionCreationWizardLineItem(ITrigger trigger, IConditionItem conditionItem, bool isHeader, bool triggerHasConditions, BlockViewModelFactory blockViewModelFactory)
        : base(Resources.Conditions, Resources.PlusIf, isHeader, 0, new ConditionCreationTypeBlock(trigger, conditionItem, string.Empty), blockViewModelFactory)
    {
        // Hidden rather than Collapsed keeps the title's layout space once the trigger already has
        // conditions.
        TitleVisibility = !triggerHasConditions ? System.Windows.Visibility.Visible : System.Windows.Visibility.Hidden;
        // Only the header line shows the Optional subtitle.
        Subtitle = isHeader ? Resources.Optional : string.Empty;
    }

    private sealed class ConditionCreationTypeBlock : Blocks.ConditionTypeBlock
    {
        public ConditionCreationTypeBlock(ITrigger trigger, IConditionItem condition, string displayText)
            : base(trigger, condition, displayText)
        {
        }

        /// <summary>
        /// Adds the object returned by Clone to the legacy trigger's conditions, not the wizard's
        /// own condition item.
        /// </summary>
        protected override void AddConditionIfNeeded()
        {
            Trigger.LegacyTrigger.Conditions.Add((ITriggerConditionItem) ((ICloneable) Condition.LegacyConditionItem).Clone());
        }
    }
}
