/*
 * SetGroup runs a typed setter with its value on a trigger, given the trigger's object group key
 * and trigger group key.
 */
using System;

namespace ElbeLia.Triggers.Internal.ViewModel
{
    internal interface ITriggerModificationBehavior
    {
        void SetGroup<T>(IObjectGroupKey objectGroupKey,
            ITriggerGroupKey triggerGroupKey,
            Action<T, ITrigger> setAction,
            T value, 
            ITrigger trigger);
    }
}
