/*
 * Event unit for the trigger's event name. Every write runs EventInitializer so that related
 * settings get defaults for the new event.
 */
using Zaldaren.Design.Triggers;

namespace ElbeLia.Triggers.Internal.ViewModel.TriggerUnits
{
    internal sealed class OnStringEventUnitFactory : TriggerUnitFactory<string>
    {
        private readonly EventInitializer eventInitializer;
        
        protected override bool IsEventUnit => true;

        public OnStringEventUnitFactory(TriggerUnit<string>.Factory factory, EventInitializer eventInitializer) : base(factory)
        {
            this.eventInitializer = eventInitializer;
        }

        protected override string Getter(ITrigger trigger)
        {
            // An OnNextButtonClick event whose source is the next-button trigger GUID is shown as
            // OnClick. Every other value is returned unchanged.
            if (trigger.OnStringEvent.Equals("OnNextButtonClick"))
            {
                if (trigger.SourceObjectGuid.Equals(TriggerCollection.nextbuttonTriggerGuid))
                {
                    return "OnClick";
                }
            }

            return trigger.OnStringEvent;
        }

        protected override void Setter(string value, ITrigger trigger)
        {
            trigger.OnStringEvent = value;

            // Initialize must run after the name is stored, because it switches on
            // trigger.OnStringEvent.
            eventInitializer.Initialize(trigger);
        }
    }
}
