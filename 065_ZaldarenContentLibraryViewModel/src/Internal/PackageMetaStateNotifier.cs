/*
 * Forwards StateChanged from a fixed set of meta items as one StateChanged event that carries the
 * item's meta and its current state. It subscribes to every item on construction and unsubscribes
 * on Dispose. Because metaItems is enumerated both times, the sequence must yield the same items
 * on each pass for every handler to be removed.
 */
using System;
using System.Collections.Generic;
using Zaldaren.ThreeSixty.Model;

namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    internal sealed class PackageMetaStateNotifier<T> : IStateNotifier where T : IContentLibraryPackageMeta
    {
        readonly IEnumerable<IMetaItem<T>> metaItems;

        public event EventHandler<EventArgs<IContentLibraryPackageMeta, State>> StateChanged;

        public PackageMetaStateNotifier(IEnumerable<IMetaItem<T>> metaItems)
        {
            this.metaItems = metaItems;

            RegisterForEvents();
        }

        public void Dispose()
        {
            UnregisterForEvents();
        }

        void RegisterForEvents()
        {
            foreach (var metaItem in metaItems)
            {
                metaItem.StateChanged += MetaItemOnStateChanged;
            }
        }

        void UnregisterForEvents()
        {
            foreach (var metaItem in metaItems)
            {
                metaItem.StateChanged -= MetaItemOnStateChanged;
            }
        }

        void MetaItemOnStateChanged(object sender, System.EventArgs eventArgs)
        {
            // The sender is cast to IMetaItem<T>. Its State is read when the event fires, so
            // listeners get the value after the change.
            var metaItem = (IMetaItem<T>)sender;
            NotifyStateChanged(metaItem.Meta, metaItem.State);
        }

        void NotifyStateChanged(IContentLibraryPackageMeta contentLibraryPackageMeta, State state)
        {
            OnStateChanged(EventArgs.Create(contentLibraryPackageMeta, state));
        }

        void OnStateChanged(EventArgs<IContentLibraryPackageMeta, State> eventArgs)
        {
            StateChanged?.Invoke(this, eventArgs);
        }
    }
}
