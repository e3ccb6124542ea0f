/*
 * Applies rules to a trigger now, or defers them in a disposable scope that has a cancel check.
 */
using System;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerUnitRulesService
    {
        void Apply(ITrigger trigger);

        IDisposable Defer(ITrigger trigger, Func<bool> cancel);
    }
}
