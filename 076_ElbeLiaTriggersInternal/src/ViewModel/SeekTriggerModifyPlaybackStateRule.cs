/*
 * A state-cleanup rule: for seek-timeline triggers whose seek time type is relative, it turns off
 * the seek data's flag to modify playback state. It leaves other triggers untouched.
 */
using Zaldaren.Design.Triggers;
using ElbeLia.Triggers.Internal.ViewModel.Blocks;

namespace ElbeLia.Triggers.Internal.ViewModel;

internal sealed class SeekTriggerModifyPlaybackStateRule : ITriggerChangedRule {
	public RuleGroup Group { get; } = RuleGroup.StateCleanup;

	public void Apply(ITrigger trigger) {
		if (trigger.Action != Zaldaren.Design.Triggers.Action.SeekTimeline) {
			return;
		}

		if (SeekTimelineHelper.GetTimeType(trigger) == SeekTimeType.Relative) {
			trigger.Data.SeekTimelineData.ModifyPlaybackState = false;
		}
	}
}
