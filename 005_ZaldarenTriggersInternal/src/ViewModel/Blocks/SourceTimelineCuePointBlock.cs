/*
 * Selects the cue point (marker) on the trigger's slide that fires the trigger, storing the
 * IMarker through a trigger unit. The block always reports itself as assigned.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Design.Properties;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class SourceTimelineCuePointBlock : ComboBoxBlock
    {
        private readonly ITriggerUnit<IMarker> triggerUnit;

        /// <summary>
        /// Appends the current marker's ID, so ID 3 gives "&lt;cue point label&gt; #3". This
        /// requires a current marker to be set.
        /// </summary>
        public override string DisplayText => $"{Design.Properties.Resources.TriggerCuePoint} #{this.triggerUnit.GetCurrent(this.Trigger).ID}";

        public override bool IsAssigned => true;

        protected override Color AssignedColor => TriggersListStyles.ValueFontColor;

        protected override Color AssignedSelectedColor => TriggersListStyles.SelectedValueFontColor;

        public SourceTimelineCuePointBlock(ITrigger trigger, ITriggerUnit<IMarker> triggerUnit) : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // Selection is matched by marker ID, not by reference, so a different IMarker instance
            // with the same ID still shows as selected.
            return Trigger.Slide.Markers.Select(marker => new TriggerOption(marker.ToString(), string.Empty, marker.ID.Equals(this.triggerUnit.GetCurrent(this.Trigger).ID), this.CreateUnitChangeAction(this.triggerUnit, marker), true));
        }
    }
}
