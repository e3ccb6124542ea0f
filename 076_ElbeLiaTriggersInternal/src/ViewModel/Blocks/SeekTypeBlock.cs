/*
 * Switches a seek trigger between a literal value and a variable through a bool unit. False shows
 * and selects the value option, and true the variable option.
 */
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SeekTypeBlock(ITrigger trigger, ITriggerUnit<bool> triggerUnit) : ComboBoxBlock(trigger) {

    public override string DisplayText {
        get {
            if (!triggerUnit.GetCurrent(Trigger)) {
                return PanelResources.value;
            }

            return PanelResources.variable;
        }
    }

    public override bool IsAssigned => true;

    protected override IEnumerable<ITriggerOption> GetOptions() {
        // Read once at enumeration start so both options are judged against the same value. The
        // value option comes first.
        bool useRelativeTime = triggerUnit.GetCurrent(Trigger);
        yield return new TriggerOption(Zaldaren.Design.Properties.Resources.Value, string.Empty,
            isSelected: !useRelativeTime,
            selectedAction: CreateUnitChangeAction(triggerUnit, false));

        yield return new TriggerOption(Zaldaren.Design.Properties.Resources.Variable, string.Empty,
            isSelected: useRelativeTime,
            selectedAction: CreateUnitChangeAction(triggerUnit, true));
    }
}
