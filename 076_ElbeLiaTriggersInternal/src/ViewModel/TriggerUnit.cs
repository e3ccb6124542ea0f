/*
 * Binds one trigger property to a getter and setter so callers can read it, write it now, or
 * package a write as an Action for later. Writes either go straight to SetAndApplyChanges or, when
 * the unit allows grouping, through the modification behavior keyed by the trigger's object group
 * and trigger group.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal sealed partial class TriggerUnit<TValue> : ITriggerUnit<TValue> 
    {
        /// <summary>
        /// Takes only the per-property arguments; the modification behavior and rules service must
        /// be supplied by whoever produces the delegate.
        /// </summary>
        public delegate TriggerUnit<TValue> Factory(Func<ITrigger, TValue> getter, Action<TValue, ITrigger> setter, bool canBeGrouped);

        public TriggerUnit(Func<ITrigger, TValue> getter, Action<TValue, ITrigger> setter, bool canBeGrouped, ITriggerModificationBehavior modificationBehavior, ITriggerChangedRulesService triggerChangedRulesService)
        {
            this.getter = getter;
            this.setter = setter;
            this.canBeGrouped = canBeGrouped;
            this.modificationBehavior = modificationBehavior;
            this.triggerChangedRulesService = triggerChangedRulesService;
        }

        private readonly Func<ITrigger, TValue> getter;
        private readonly Action<TValue, ITrigger> setter;
        private readonly bool canBeGrouped;
        private readonly ITriggerModificationBehavior modificationBehavior;
        private readonly ITriggerChangedRulesService triggerChangedRulesService;

        public TValue GetCurrent(ITrigger trigger)
        {
            return getter(trigger);
        }

        public Action CreateSetAction(ITrigger trigger, TValue value)
        {
            // The closure captures this trigger and value, so running the action later applies
            // exactly them through SetValue.
            return () => SetValue(trigger, value);
        }

        public void SetValue(ITrigger trigger, TValue value)
        {
            if (canBeGrouped)
            {
                // Grouped writes pass SetAndApplyChanges as a callback together with the
                // object-group and trigger-group keys, leaving the modification behavior to decide
                // how the value is applied.
                modificationBehavior.SetGroup(trigger.Context.TriggerObjectGroup.ObjectGroupKey, trigger.Context.TriggerGroup.TriggerGroupKey, SetAndApplyChanges, value, trigger);
            }
            else
            {
                SetAndApplyChanges(value, trigger);
            }
        }
    }
}
