/*
 * Maps the trigger's time type to a bool read from IsCuePointValid, and writing sets the cue point
 * to match.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class TimeTypeUnitFactory : TriggerUnitFactory<bool>
    {
        protected override Grouping Grouping => Grouping.SourceObjectEvent;

        public TimeTypeUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(triggerUnitRulesService)
        {
        }

        protected override bool Getter(ITrigger trigger)
        {
            return trigger.IsCuePointValid;
        }

        protected override void Setter(bool value, ITrigger trigger)
        {
            // Writes only on a change, so an existing cue point is kept when the value already
            // matches; otherwise true stores 1 and false stores -1.
            if (value == trigger.IsCuePointValid)
            {
                return;
            }

            trigger.CuePoint = value ? 1 : -1;
        }
    }
}
