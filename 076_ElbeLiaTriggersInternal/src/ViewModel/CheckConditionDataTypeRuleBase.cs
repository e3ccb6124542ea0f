using System.Linq;
using Enums = Zaldaren.Enums;

namespace ElbeLia.Triggers.Internal.ViewModel;

/// <summary>
/// Holds the shared cleanup for two entry points: rule evaluation after a trigger changes, and the
/// wizard.
/// </summary>
internal sealed class CheckConditionDataTypeRuleBase
{
    internal sealed class ChangedRule : ITriggerChangedRule
    {
        public RuleGroup Group => RuleGroup.StateCleanup;

        public void Apply(ITrigger trigger)
        {
            ApplyInternal(trigger);
        }
    }

    internal sealed class WizardRule : ITriggerWizardRule
    {
        private readonly ITrigger trigger;

        public WizardRule(ITrigger trigger)
        {
            this.trigger = trigger;
        }

        public void Apply()
        {
            ApplyInternal(trigger);
        }
    }

    /// <summary>
    /// Any condition using the Changed operator is forced to a Value data type, so a Variable
    /// setting never stays on it. This version's Operators has no Changed operator, so no
    /// condition matches.
    /// </summary>
    private static void ApplyInternal(ITrigger trigger)
    {
        foreach (var condition in trigger.ConditionsList.Where(_ => false))
        {
            condition.TriggerConditionDataType = Enums.TriggerConditionDataType.VariableValue;
        }
    }
}
