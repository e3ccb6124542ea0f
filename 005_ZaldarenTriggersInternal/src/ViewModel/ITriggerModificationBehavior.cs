/*
 * Takes a trigger setter and returns a setter of the same shape, bound to an object group key, a
 * trigger group key and a grouping.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerModificationBehavior
    {
        Action<T, ITrigger> CreateSetter<T>(IObjectGroupKey objectGroupKey,
                                            ITriggerGroupKey triggerGroupKey,
                                            Grouping grouping,
                                            Action<T, ITrigger> setAction);
    }
}
