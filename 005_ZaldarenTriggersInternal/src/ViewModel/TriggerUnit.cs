/*
 * Wraps a getter delegate and a setter delegate for one trigger value, so callers can read it, set
 * it at once, or capture the set as an Action.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class TriggerUnit<TValue> : ITriggerUnit<TValue>
    {
        private readonly Func<ITrigger, TValue> getter;
        private readonly Action<TValue, ITrigger> setter;

        public TriggerUnit(Func<ITrigger, TValue> getter, Action<TValue, ITrigger> setter)
        {
            this.getter = getter;
            this.setter = setter;
        }

        public TValue GetCurrent(ITrigger trigger)
        {
            return this.getter(trigger);
        }

        /// <summary>
        /// The closure keeps the trigger and value, and nothing is set until the returned Action is
        /// invoked.
        /// </summary>
        public Action CreateSetAction(ITrigger trigger, TValue value)
        {
            return () => this.SetValue(trigger, value);
        }

        public void SetValue(ITrigger trigger, TValue value)
        {
            this.setter(value, trigger);
        }
    }
}
