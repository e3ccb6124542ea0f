/*
 * Events-group change rule that marks the trigger's legacy trigger as changed if one exists,
 * re-announces it through NotifyTriggerAdded, then marks the current project dirty.
 */
using Zaldaren.Design;
using Zaldaren.Design.Triggers;
using Serilog;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class TriggerUpdatedChangedRule : ITriggerChangedRule {
    public RuleGroup Group => RuleGroup.Events;

    public void Apply(ITrigger trigger) {
        trigger.LegacyTrigger.ITrigger?.Change(true);
        ProjectFile.Current.NotifyTriggerAdded(trigger.LegacyTrigger);
        ((ProjectFileBase<Zaldaren.Design.IProject>)ProjectFile.Current).MakeDirty(false);
    }
}
