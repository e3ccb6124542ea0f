/*
 * Tracks the trigger provider in use and re-publishes each change. Changes from
 * TriggerEventObserver, or from direct SetCurrent calls, update LegacyProvider and are then pushed
 * to WhenProviderChanged subscribers.
 */
using System;
using System.Reactive.Subjects;
using Zaldaren.Design;
using Zaldaren.Design.Triggers;

namespace Zaldaren.Triggers.Internal.ViewModel
{
    internal sealed class CurrentTriggerProvider : ICurrentTriggerProvider
    {
        private readonly ISubject<ITriggerProvider> providerChangedSubject;
        private readonly IDisposable providerChangedSubscription;

        /// <summary>
        /// False while no provider is set, as well as when the provider says it cannot have
        /// triggers.
        /// </summary>
        public bool CanHaveTriggers => LegacyProvider?.CanHaveTriggers == true;

        public IObservable<ITriggerProvider> WhenProviderChanged => providerChangedSubject;

        public ITriggerProvider LegacyProvider { get; private set; }

        /// <summary>
        /// Null when there is no provider or it has no slide base.
        /// </summary>
        public PropertyBag PropertyBag => LegacyProvider?.GetSlideBase()?.AdditionalProperties;


        public CurrentTriggerProvider(TriggerEventObserver triggerEventObserver)
        {
            providerChangedSubject = new Subject<ITriggerProvider>();
            providerChangedSubscription = triggerEventObserver.WhenProviderChanged.Subscribe(SetCurrent);
        }

        public void Dispose()
        {
            // Ends only the observer subscription. The subject is not completed.
            providerChangedSubscription?.Dispose();
        }

        public void SetCurrent(ITriggerProvider triggerProvider)
        {
            LegacyProvider = triggerProvider;
            // LegacyProvider is set before publishing, so subscribers that read it during OnNext
            // see the new provider.
            providerChangedSubject.OnNext(triggerProvider);
        }
    }
}
