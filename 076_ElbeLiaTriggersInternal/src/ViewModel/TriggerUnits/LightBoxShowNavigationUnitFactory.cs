/*
 * Event unit that reads and writes the trigger's LightBoxShowNavigation flag directly, with no
 * extra logic or side effects on other fields.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class LightBoxShowNavigationUnitFactory : TriggerUnitFactory<bool>
    {
        protected override bool IsEventUnit => true;

        public LightBoxShowNavigationUnitFactory(TriggerUnit<bool>.Factory factory) : base(factory)
        {
        }

        protected override bool Getter(ITrigger trigger) => trigger.LightBoxShowNavigation;

        protected override void Setter(bool value, ITrigger trigger) => trigger.LightBoxShowNavigation = value;
    }
}
