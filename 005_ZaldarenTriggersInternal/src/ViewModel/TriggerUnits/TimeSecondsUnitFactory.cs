/*
 * Exposes the trigger's TimeSeconds as an event-side unit, passing reads and writes straight
 * through.
 */
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class TimeSecondsUnitFactory : TriggerUnitFactory<double>
    {
        protected override Grouping Grouping => Grouping.SourceObjectEvent;

        public TimeSecondsUnitFactory(ITriggerUnitRulesService triggerUnitRulesService) : base(triggerUnitRulesService)
        {
        }

        protected override double Getter(ITrigger trigger)
        {
            return trigger.TimeSeconds;
        }

        /// <summary>
        /// Any double, including negative values, is stored as given with no checks.
        /// </summary>
        protected override void Setter(double value, ITrigger trigger)
        {
            trigger.TimeSeconds = value;
        }
    }
}
