/*
 * A modification behavior that adds nothing: CreateSetter ignores the keys and grouping and
 * returns the given setter unchanged.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class NoOpModificationBehavior : ITriggerModificationBehavior
    {
        public Action<T, ITrigger> CreateSetter<T>(IObjectGroupKey objectGroupKey, ITriggerGroupKey triggerGroupKey, Grouping grouping, Action<T, ITrigger> setAction)
        {
            return setAction;
        }
    }
}
