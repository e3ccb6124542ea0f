/*
 * Switches a trigger's timing between a time and a cue point, stored in the trigger unit as a bool
 * where true means cue point. It always counts as assigned.
 */
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.Blocks
{
    internal sealed class TimeTypeBlock : ComboBoxBlock
    {
        #region Fields

        private readonly ITriggerUnit<bool> triggerUnit;

        #endregion

        public TimeTypeBlock(ITrigger trigger, ITriggerUnit<bool> triggerUnit)
            : base(trigger)
        {
            this.triggerUnit = triggerUnit;
        }

        public override string DisplayText => triggerUnit.GetCurrent(Trigger) ? Design.Properties.Resources.TriggerCuePoint : Design.Properties.Resources.TriggerTime;

        public override bool IsAssigned => true;

        protected override IEnumerable<ITriggerOption> GetOptions()
        {
            // The options use the unit's own CreateSetAction with false or true. The cue point
            // option also gets Trigger.Slide.Markers.Any(), evaluated when the options are built.
            yield return new TriggerOption(Design.Properties.Resources.TriggerTime, string.Empty, !triggerUnit.GetCurrent(Trigger),
                                           triggerUnit.CreateSetAction(Trigger, false));
            yield return new TriggerOption(Design.Properties.Resources.TriggerCuePoint, string.Empty, triggerUnit.GetCurrent(Trigger),
                                           triggerUnit.CreateSetAction(Trigger, true), Trigger.Slide.Markers.Any());
        }
    }
}
