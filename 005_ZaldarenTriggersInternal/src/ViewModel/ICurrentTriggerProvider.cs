/*
 * Exposes the current trigger provider through SetCurrent and an observable of provider changes.
 * It also gives its property bag and whether it can have triggers.
 */
using System;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal interface ICurrentTriggerProvider
    {
        bool CanHaveTriggers { get; }
        ITriggerProvider LegacyProvider { get; }
        PropertyBag PropertyBag { get; }

        IObservable<ITriggerProvider> WhenProviderChanged { get; }

        void SetCurrent(ITriggerProvider triggerProvider);
    }
}
