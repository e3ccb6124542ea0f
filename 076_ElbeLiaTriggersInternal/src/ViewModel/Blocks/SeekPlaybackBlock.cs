/*
 * Offers the two playback states that a seek trigger can set, play or pause, as a combo box block
 * whose value always counts as assigned.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

internal sealed class SeekPlaybackBlock(ITrigger trigger, ITriggerUnit<SeekPlaybackState> triggerUnit) : ComboBoxBlock(trigger) {

    public override string DisplayText {
        get {
            // Any state other than Play or Pause throws instead of producing a label.
            string displayText = triggerUnit.GetCurrent(Trigger) switch {
                SeekPlaybackState.Play => WizardResources.Play_timeline,
                SeekPlaybackState.Pause => WizardResources.Pause_timeline,
                _ => throw new ArgumentOutOfRangeException()
            };

            return displayText;
        }
    }

    public override bool IsAssigned => true;

    protected override IEnumerable<ITriggerOption> GetOptions() {
        // The state is read once when enumeration starts, so both options are marked against the
        // same value. Play is always listed before Pause.
        SeekPlaybackState seekPlaybackState = triggerUnit.GetCurrent(Trigger);

        yield return new TriggerOption(WizardResources.Play_timeline, string.Empty,
            isSelected: seekPlaybackState == SeekPlaybackState.Play,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekPlaybackState.Play));

        yield return new TriggerOption(WizardResources.Pause_timeline, string.Empty,
            isSelected: seekPlaybackState == SeekPlaybackState.Pause,
            selectedAction: CreateUnitChangeAction(triggerUnit, SeekPlaybackState.Pause));
    }
}
