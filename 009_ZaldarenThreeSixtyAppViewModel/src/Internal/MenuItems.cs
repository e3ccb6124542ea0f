/*
 * Base for menu lists bound by WPF. Subclasses edit a private observable collection, while views
 * get a read-only wrapper that is registered for cross-thread access.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Zaldaren.Doubles.Windows.Threading;
using Zaldaren.ThreeSixty.Design.ViewModel;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal
{
    internal abstract class MenuItems : IMenuItems, Design.ViewModel.IMenuItems
    {
        private readonly ObservableCollection<IMenuItem> items;
        public Visibility Visibility => Visibility.Visible;
        public ReadOnlyObservableCollection<IMenuItem> Items { get; }

        /// <summary>
        /// Subclasses change the menu through this collection, and every edit shows up in the
        /// read-only Items view.
        /// </summary>
        protected ObservableCollection<IMenuItem> ItemsCollection => items;

        /// <summary>
        /// WPF takes this lock when it reads Items for bindings, so edits from other threads must
        /// hold the same lock.
        /// </summary>
        private readonly object synchronizationLock = new object();

        /// <summary>
        /// Starts with no items.
        /// </summary>
        protected MenuItems(IDispatcher dispatcher): this(Enumerable.Empty<IMenuItem>(), dispatcher)
        {
        }

        protected MenuItems(System.Collections.Generic.IEnumerable<IMenuItem> menuItems, IDispatcher dispatcher)
        {
            items = new ObservableCollection<IMenuItem>(menuItems);
            // This wrapper, not the inner collection, is the object registered for
            // synchronization.
            Items = new ReadOnlyObservableCollection<IMenuItem>(items);
            // Enable cross access to this collection thru the lock we use to manipulate collection.
            dispatcher.Invoke(()=> BindingOperations.EnableCollectionSynchronization(Items, synchronizationLock));
        }
    }
}
