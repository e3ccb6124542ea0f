/*
 * Extends trigger operations with a stream that signals trigger changes, a Rebuild call, and
 * access to the wrapped triggers.
 */
using System;
using System.Collections.Generic;
using System.Reactive;

using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ITriggerList : ITriggerOperations
    {
        IObservable<Unit> WhenTriggersChanged { get; }

        void Rebuild();

        IEnumerable<ITrigger> GetWrappedTriggers();
    }
}
