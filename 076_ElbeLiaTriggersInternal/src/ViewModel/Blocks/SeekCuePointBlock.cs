using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;
using Zaldaren.Design.Triggers;
using Zaldaren.Enums;
using ElbeLia.Triggers.Properties;

namespace ElbeLia.Triggers.Internal.ViewModel.Blocks;

/// <summary>
/// Combo box block that picks the cue point a seek lands on, from the cue points of the seek's
/// target slide.
/// </summary>
internal sealed class SeekCuePointBlock(ITrigger trigger, ITriggerUnit<int> triggerUnit) : ComboBoxBlock(trigger) {

    public override string DisplayText {
        get {
            if (!IsAssigned) {
                return Design.Properties.Resources.Unassigned;
            }

            // A marker id with no matching cue point shows as time 0 rather than failing;
            // IsAssigned has already ruled that out here.
            int markerId = triggerUnit.GetCurrent(Trigger);
            // Cue point times are milliseconds; for example 2500 shows as 2.5 seconds.
            double timeSeconds = TimeSpan.FromMilliseconds(GetTimelineCuePoints().FirstOrDefault(marker => marker.Id == markerId)?.Time ?? 0)
                               .TotalSeconds;
            return string.Format(PanelResources.CuePointDisplayText, markerId, timeSeconds);
        }
    }

    /// <summary>
    /// Assigned only when the id is not the invalid sentinel and still matches a cue point on the
    /// target slide, so a deleted cue point reads as unassigned.
    /// </summary>
    public override bool IsAssigned {
        get {
            int targetMarker = triggerUnit.GetCurrent(Trigger);
            if (targetMarker == SeekTimelineHelper.InvalidCuePointId) {
                return false;
            }

            return GetTimelineCuePoints().FirstOrDefault(marker => marker.Id == targetMarker) != null;
        }
    }

    /// <summary>
    /// Editing needs a target slide, because the choices are that slide's cue points.
    /// </summary>
    public override bool IsEditable => SeekTimelineHelper.GetTargetSlide(Trigger) != null;
    protected override System.Drawing.Color AssignedColor => TriggersListStyles.ValueFontColor;
    protected override System.Drawing.Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

    protected override IEnumerable<ITriggerOption> GetOptions() {
        // The unassigned entry maps to InvalidCuePointId, the same sentinel IsAssigned checks.
        return PrependUnassignedOption(triggerUnit, SeekTimelineHelper.InvalidCuePointId,
            GetTimelineCuePoints()
                .Select(marker => new TriggerOption(marker.ToString(), string.Empty,
                    marker.Id.Equals(triggerUnit.GetCurrent(Trigger)),
                    CreateUnitChangeAction(triggerUnit, marker.Id), true)));
    }

    /// <summary>
    /// With no target slide this yields an empty list, so the options are just the unassigned
    /// entry.
    /// </summary>
    private IEnumerable<ITimelineCuePoint> GetTimelineCuePoints() =>
        SeekTimelineHelper.GetTargetSlide(Trigger)?.TimelineCuePoints ?? Array.Empty<ITimelineCuePoint>();
}
