/*
 * Base for the sort-order chooser. It pairs each available sorting from the view options with a
 * localized label and starts at the default sorting. It raises Updated when Selected changes.
 * Subclasses decide Enabled and Visible from the window state they are given, and call the
 * protected notifiers when those change.
 */
namespace Zaldaren.ContentLibrary.ViewModel.Internal
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Resources.Properties;

    internal abstract class SortingSelection : ISortingSelection
    {
        private Sorting selected;

        protected SortingSelection(IWindowState windowState, ISortingViewOptions viewOptions)
        {
            WindowState = windowState;

            // Select is lazy, so labels are looked up each time Values is enumerated, and an
            // unsupported sorting throws only then rather than in the constructor.
            Values = viewOptions.AvailableSortings.Select(
                availableSorting => Tuple.Create(
                    availableSorting,
                    GetSortingLabel(availableSorting)));

            Label = Resources.SortBy;
            // Starts at DefaultSorting without raising Updated.
            selected = viewOptions.DefaultSorting;
        }

        public event EventHandler EnabledChanged;

        public event EventHandler VisibleChanged;

        public event EventHandler Updated;

        public abstract bool Enabled { get; }

        public string Label { get; }

        public IEnumerable<Tuple<Sorting, string>> Values { get; }

        public Sorting Selected
        {
            get => selected;
            set
            {
                // Assigning the current value raises no event.
                if (selected == value) return;
                selected = value;
                NotifyUpdated();
            }
        }

        public abstract bool Visible { get; }

        protected IWindowState WindowState { get; }

        protected void NotifyEnabledChanged()
        {
            OnEnabledChanged(EventArgs.Empty);
        }

        private void OnEnabledChanged(EventArgs eventArgs) => EnabledChanged?.Invoke(this, eventArgs);

        protected void NotifyVisibleChanged()
        {
            OnVisibleChanged(EventArgs.Empty);
        }

        private void OnVisibleChanged(EventArgs eventArgs) => VisibleChanged?.Invoke(this, eventArgs);

        private void NotifyUpdated()
        {
            OnUpdated(EventArgs.Empty);
        }

        private void OnUpdated(EventArgs eventArgs) => Updated?.Invoke(this, eventArgs);

        /// <summary>
        /// Maps each of the three known sortings to its resource text; any other value throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetSortingLabel(Sorting sorting)
        {
            switch (sorting)
            {
                case Sorting.Alphabetical:
                    return Resources.Alphabetical;
                case Sorting.PublishDate:
                    return Resources.PublishDate;
                case Sorting.RecentlyUsed:
                    return Resources.RecentlyUsed;
                default:
                    throw new ArgumentOutOfRangeException(nameof(sorting), sorting, null);
            }
        }
    }
}
