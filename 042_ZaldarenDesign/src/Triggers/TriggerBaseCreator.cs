/*
 * Static entry point for creating triggers that forwards each overload to one ITriggerBaseFactory.
 * That factory is a TriggerBaseFactory created on first use and reused for every later call.
 * Callers can pass an optional callback that fills in the new trigger's data before it is
 * returned.
 */
using System;
using Zaldaren.Enums;

namespace Zaldaren.Design.Triggers
{
    public static class TriggerBaseCreator
    {
        private static ITriggerBaseFactory factory;

        private static ITriggerBaseFactory Factory => factory ?? (factory = new TriggerBaseFactory());

        public static ITriggerBase Create(Action<ITriggerData> initializeTriggerData = null)
        {
            return Factory.Create(initializeTriggerData);
        }

        public static ITriggerBase Create(string name, TriggerType triggerType, Action<ITriggerData> initializeTriggerData = null)
        {
            return Factory.Create(name, triggerType, initializeTriggerData);
        }

        public static ITriggerBase Create(string name, TriggerType triggerType, Guid guid, Action<ITriggerData> initializeTriggerData = null)
        {
            return Factory.Create(name, triggerType, guid, initializeTriggerData);
        }

        /// <summary>
        /// The overloads differ only in how much identity (name, type, guid, group) the trigger is
        /// given up front.
        /// </summary>
        public static ITriggerBase Create(string name, TriggerType triggerType, Guid guid, TriggerGroup triggerGroupParam, Action<ITriggerData> initializeTriggerData = null)
        {
            return Factory.Create(name, triggerType, guid, triggerGroupParam, initializeTriggerData);
        }

        public static IHyperLinkTrigger CreateHyperLinkTrigger()
        {
            return Factory.CreateHyperLinkTrigger();
        }
    }
}
