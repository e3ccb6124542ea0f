/*
 * Stands in for the trigger list and trigger operations without doing any work: update scopes are
 * throwaway disposables, Rebuild does nothing, and no triggers are produced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Zaldaren.Design.Triggers;
using Zaldaren.Triggers.Internal.ViewModel;

namespace Zaldaren.Triggers.Internal
{
    internal sealed class DummyTriggerOperations : ITriggerList, ITriggerOperations
    {
        public IDisposable BeginUpdate() => new Autofac.Util.Disposable();
        
        public IObservable<System.Reactive.Unit> WhenTriggersChanged { get; }
        
        public IEnumerable<Zaldaren.Triggers.Internal.ViewModel.ITrigger> Triggers { get; }
        
        public void Rebuild()
        {
        }

        /// <summary>
        /// Returns an empty sequence instead of null, so callers can enumerate it without checks.
        /// </summary>
        public IEnumerable<Zaldaren.Triggers.Internal.ViewModel.ITrigger> GetWrappedTriggers() => Enumerable.Empty<Zaldaren.Triggers.Internal.ViewModel.ITrigger>();
    }
}
