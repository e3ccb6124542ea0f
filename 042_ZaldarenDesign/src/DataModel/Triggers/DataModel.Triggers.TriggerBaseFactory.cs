/*
 * Builds triggers behind ITriggerBaseFactory: each Create overload constructs a Trigger from
 * whichever of name, type, guid and group it receives, runs the optional callback on its Data,
 * then returns it as ITriggerBase.
 */
using System;
using Zaldaren.Design.Triggers;
using Zaldaren.DataModel.Enums;

namespace Zaldaren.Design.DataModel.Triggers
{
    public sealed class TriggerBaseFactory : ITriggerBaseFactory
    {
        public ITriggerBase Create(string name, TriggerType triggerType, Action<ITriggerData> initializeTriggerData = null)
        {
            Trigger t = new Trigger(name, triggerType);
            // The callback runs only after construction, so it works on the Data the constructor
            // produced; a null callback is skipped.
            initializeTriggerData?.Invoke(t.Data);
            return t;
        }
        public ITriggerBase Create(string name, TriggerType triggerType, Guid guid, Action<ITriggerData> initializeTriggerData = null)
        {
            Trigger t = new Trigger(name, triggerType, guid);
            initializeTriggerData?.Invoke(t.Data);
            return t;
        }

        public ITriggerBase Create(string name, TriggerType triggerType, Guid guid, TriggerGroup triggerGroupParam, Action<ITriggerData> initializeTriggerData = null)
        {
             Trigger t = new Trigger(name, triggerType, guid, triggerGroupParam);
             initializeTriggerData?.Invoke(t.Data);
             return t;
        }

        public ITriggerBase Create(Action<ITriggerData> initializeTriggerData = null)
        {
            // With no arguments, name, type and guid are whatever the parameterless Trigger
            // constructor leaves.
            Trigger t = new Trigger();
            initializeTriggerData?.Invoke(t.Data);
            return t;
        }

        public IHyperLinkTrigger CreateHyperLinkTrigger()
        {
            // No initialization callback is offered here, and the result is typed as
            // IHyperLinkTrigger.
            return new HyperLinkTrigger();
        }
    }
}
