/*
 * Event unit that reads and writes the trigger's RestoreOnMouseLeave flag directly, with no other
 * logic.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class RestoreOnMouseLeaveUnitFactory : TriggerUnitFactory<bool>
    {
        protected override bool IsEventUnit => true;

        public RestoreOnMouseLeaveUnitFactory(TriggerUnit<bool>.Factory factory) : base(factory)
        {
        }

        protected override bool Getter(ITrigger trigger) => trigger.RestoreOnMouseLeave;

        protected override void Setter(bool value, ITrigger trigger) => trigger.RestoreOnMouseLeave = value;
    }
}
