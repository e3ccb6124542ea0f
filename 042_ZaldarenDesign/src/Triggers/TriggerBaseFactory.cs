/*
 * Creates Trigger and HyperLinkTrigger instances for TriggerBaseCreator. Each Create overload
 * builds a Trigger from the identity values it was given. If a callback was supplied, it then runs
 * that callback on trigger.Data, so the data is set before the caller sees the trigger.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers
{
    public sealed class TriggerBaseFactory : ITriggerBaseFactory
    {
        public ITriggerBase Create(Action<ITriggerData> initializeTriggerData = null)
        {
            var trigger = new Trigger();

            // A null callback leaves the trigger's data as the Trigger constructor set it.
            initializeTriggerData?.Invoke(trigger.Data);

            return trigger;
        }

        /// <summary>
        /// Unlike the Create overloads, this takes no data callback.
        /// </summary>
        public IHyperLinkTrigger CreateHyperLinkTrigger()
        {
            return new HyperLinkTrigger();
        }

        public ITriggerBase Create(string name, TriggerType triggerType, Action<ITriggerData> initializeTriggerData = null)
        {
            var trigger = new Trigger(name, triggerType);

            initializeTriggerData?.Invoke(trigger.Data);

            return trigger;
        }

        public ITriggerBase Create(string name, TriggerType triggerType, Guid guid, Action<ITriggerData> initializeTriggerData = null)
        {
            var trigger = new Trigger(name, triggerType, guid);
            
            initializeTriggerData?.Invoke(trigger.Data);
            
            return trigger;
        }

        public ITriggerBase Create(string name, TriggerType triggerType, Guid guid, TriggerGroup triggerGroupParam, Action<ITriggerData> initializeTriggerData = null)
        {
            var trigger = new Trigger(name, triggerType, guid, triggerGroupParam);
            
            initializeTriggerData?.Invoke(trigger.Data);
            
            return trigger;
        }
    }
}
