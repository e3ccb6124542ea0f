/*
 * Acts as a menu entry that holds a list of child items and opens itself when its command runs;
 * the list is exposed read-only and registered for WPF cross-thread collection access.
 */
namespace Zaldaren.ThreeSixty.App.ViewModel
{
    using System.Collections.ObjectModel;
    using System.Windows.Input;
    using Zaldaren.Doubles.Windows.Threading;
    using Zaldaren.ThreeSixty.Design.ViewModel;
    using Zaldaren.Wpf;

    public sealed class SubMenu : NotifyPropertyChangedSource, IMenuCommand, IMenuItem
    {
        private bool isOpen;

        private readonly object synchronizationLock = new object();

        public ReadOnlyObservableCollection<IMenuItem> Items { get; }

        public ObservableCollection<IMenuItem> ItemsCollection { get; }

        public string Text { get; }

        public ICommand Command { get; }

        public bool IsEnabled => true;

        public bool IsOpen
        {
            get => isOpen;
            set
            {
                // Returns early on an unchanged value, so bindings get no PropertyChanged event
                // for it.
                if (Equals(isOpen, value))
                {
                    return;
                }

                isOpen = value;
                NotifyPropertyChanged(nameof(IsOpen));
            }
        }

        public SubMenu(string text, IDispatcher dispatcher)
        {
            Text = text;
            ItemsCollection = new ObservableCollection<IMenuItem>();
            // Items wraps ItemsCollection, so items added to ItemsCollection show up in Items.
            Items = new ReadOnlyObservableCollection<IMenuItem>(ItemsCollection);
            // The command only opens the menu; closing happens only when something else sets
            // IsOpen to false.
            Command = new Command(() => IsOpen = true);
            // Registration runs on the dispatcher thread, and WPF then takes synchronizationLock
            // when it reads Items.
            dispatcher.Invoke(() => System.Windows.Data.BindingOperations.EnableCollectionSynchronization(Items, synchronizationLock));
        }
    }
}
