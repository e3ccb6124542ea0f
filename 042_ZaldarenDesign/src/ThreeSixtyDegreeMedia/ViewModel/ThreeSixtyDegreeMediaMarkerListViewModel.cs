/*
 * Keeps an observable list of item view models in step with the markers on the editor's backing
 * slide. For the side panel it also mirrors the editor's marker selection, navigation type and
 * progress indicator setting. The list is filled in navigation order at construction and then
 * follows the slide's collection change events. After adds, removals, drops and page load, each
 * item's Index is rewritten to its list position, and the editor refreshes its numbered icons if
 * anything changed. The collection is read and written here under one lock, which is also
 * registered for WPF collection synchronization. Setting SelectedMarker only asks the editor to
 * select; the field changes when the editor raises SelectedMarkerChanged.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Media;
using Zaldaren.Enums;
using Zaldaren.Resources;
using Zaldaren.Wpf;
using Zaldaren.Design.Properties;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using System.Collections.ObjectModel;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.ViewModel
{
    using Resources = Zaldaren.Design.Properties.Resources;

    public sealed class ThreeSixtyDegreeMediaMarkerListViewModel : NotifyPropertyChangedSource, IDisposable
    {
        /// <summary>
        /// Holds the progress indicator setting from before the switch to guided tour. It stays
        /// null until guided tour is chosen and is never cleared. For example, with the indicator
        /// off, choosing guided tour stores false and forces it on, and switching back restores
        /// false. Choosing guided tour twice in a row stores true the second time.
        /// </summary>
        private bool? lastShowProgressIndicatorSetting;
        private readonly ThreeSixtyDegreeMediaEditor editor;
        /// <summary>
        /// Guards MarkerCollection, both in this class and for WPF through
        /// EnableCollectionSynchronization; it does not guard selectedMarker.
        /// </summary>
        private readonly object markerCollectionLock;
        private ThreeSixtyDegreeMediaMarkerListItemViewModel selectedMarker;

        /// <summary>
        /// Derived from ShowMarkerList, so reading it takes the same lock. OnCollectionChanged
        /// raises notifications for both properties.
        /// </summary>
        public bool ShowNoMarkersOrHotspotsPrompt => ShowMarkerList == false;

        public bool IsEnabled { get; private set; }

        public string NoMarkersOrHotspotsPrompt => Resources.ThreeSixtyDegreeNoMarkersOrHotspots;

        public bool ShowMarkerList
        {
            get
            {
                lock (this.markerCollectionLock)
                    return MarkerCollection.Count > 0;
            }
        }

        public bool ShowNavigationOptions => ShowMarkerList;

        public ImageSource LargeMarkerIcon { get; }

        public ObservableCollection<ThreeSixtyDegreeMediaMarkerListItemViewModel> MarkerCollection { get; }

        /// <summary>
        /// The getter returns the field, which only the constructor and OnSelectedMarkerChanged
        /// set. A value matching the editor's current marker is ignored. Any other value, including
        /// null while a marker is selected, starts the editor request through Task.Run without
        /// awaiting it. Until the editor reports the change, the getter keeps returning the old
        /// item.
        /// </summary>
        public ThreeSixtyDegreeMediaMarkerListItemViewModel SelectedMarker
        {
            get
            {
                return selectedMarker;
            }
            set
            {
                if (value?.Marker != this.editor.SelectedMarker)
                {
                    async Task selectMarkerAction()
                    {
                        await this.editor.SetSelectedMarkerAsync(value?.Marker, MarkerSelectionReason.MarkerSidePanelSelected).ConfigureAwait(true);
                    }
                    Task.Run(selectMarkerAction).Forget();
                }
            }
        }

        public string ThreeSixtyDegreeMediaFreeNavigation => Resources.ThreeSixtyDegreeMediaFreeNavigation;

        public string ThreeSixtyDegreeMediaFreeNavigationTooltip => Resources.ThreeSixtyDegreeMediaFreeNavigationTooltip;

        public string ThreeSixtyDegreeMediaGuidedTour => Resources.ThreeSixtyDegreeMediaGuidedTour;

        public string ThreeSixtyDegreeMediaGuidedTourTooltip => Resources.ThreeSixtyDegreeMediaGuidedTourTooltip;

        public string ThreeSixtyDegreeMediaShowProgressIndicators => Resources.ThreeSixtyDegreeMediaShowProgressIndicator;

        public string ThreeSixtyDegreeMediaShowProgressIndicatorsTooltip => Resources.ThreeSixtyDegreeMediaShowProgressIndicatorTooltip;

        /// <summary>
        /// Switching to guided tour forces the progress indicator on. Switching to any other type
        /// restores the remembered setting if there is one.
        /// </summary>
        public ThreeSixtyDegreeImageNavigationType NavigationType
        {
            get
            {
                return this.editor.NavigationType;
            }
            set
            {
                this.editor.NavigationType = value;

                // Change the progress indicator to "enabled" if the user chooses
                // guided tour mode, since the progress indicator is an indispensable
                // component for this mode.
                if (value == ThreeSixtyDegreeImageNavigationType.GuidedTour)  
                {
                    // Remember the original Show Progress Indicator setting so it
                    // can be restored in case the user changes back to the Free Navigation type.
                    this.lastShowProgressIndicatorSetting = this.ShowProgressIndicator;

                    // Enable the Show Progress Indicator option and update the view.
                    this.ShowProgressIndicator = true;
                }
                else if (this.lastShowProgressIndicatorSetting.HasValue)
                {
                    // Restore the Show Progress Indicator setting if the user switches back to
                    // Free Navigation from Guided Tour.
                    this.ShowProgressIndicator = this.lastShowProgressIndicatorSetting.Value;
                }

                NotifyPropertyChanged(nameof(NavigationType));
                // EnableProgressTrackingExclusion depends on NavigationType, so it is notified
                // here; ShowProgressIndicator is notified by its own setter.
                NotifyPropertyChanged(nameof(EnableProgressTrackingExclusion));
            }
        }

        public bool ShowProgressIndicator
        {
            get
            {
                return this.editor.ShowProgressIndicator;
            }
            set
            {
                this.editor.ShowProgressIndicator = value;
                NotifyPropertyChanged(nameof(ShowProgressIndicator));
            }
        }

        /// <summary>
        /// Excluding single markers from progress tracking is offered only in free navigation.
        /// </summary>
        public bool EnableProgressTrackingExclusion
        {
            get
            {
                return NavigationType == ThreeSixtyDegreeImageNavigationType.FreeNavigation;
            }
        }

        /// <summary>
        /// Subscribes to four editor events, which Dispose removes. Markers are added in ascending
        /// NavigationOrder, so when the orders are consecutive from zero, each item's list position
        /// matches its order.
        /// </summary>
        public ThreeSixtyDegreeMediaMarkerListViewModel(ThreeSixtyDegreeMediaEditor editor)
        {
            this.editor = editor;
            IsEnabled = false;

            markerCollectionLock = new object();
            LargeMarkerIcon = StockResources.GetSharedImage(StockImages.Threesixty).ToBitmapImage();
            MarkerCollection = new ObservableCollection<ThreeSixtyDegreeMediaMarkerListItemViewModel>();
            // WPF takes this lock when it reads the collection for bindings, so changes made under
            // the same lock on other threads are allowed.
            BindingOperations.EnableCollectionSynchronization(MarkerCollection, markerCollectionLock);

            foreach (var item in editor.BackingSlide.FindThreeSixtyDegreeMediaMarkers().OrderBy(item => item.NavigationOrder))
            {
                lock (markerCollectionLock)
                    MarkerCollection.Add(CreateListItem(item));
            }

            editor.BackingSlide.CollectionChanged += OnCollectionChanged;
            editor.SelectedMarkerChanged += OnSelectedMarkerChanged;
            editor.OnPageLoaded += OnPageLoaded;
            editor.ModeChanged += OnModeChanged;

            // Assigned directly, because the setter does nothing when the item already belongs
            // to the editor's current selection.
            this.selectedMarker = FindCorrespondingListItem(editor.SelectedMarker);
        }

        /// <summary>
        /// Items are disposed under the lock but stay in the collection.
        /// </summary>
        public void Dispose()
        {
            lock (markerCollectionLock)
            {
                foreach (var item in MarkerCollection)
                {
                    item.Dispose();
                }
            }

            editor.BackingSlide.CollectionChanged -= OnCollectionChanged;
            editor.SelectedMarkerChanged -= OnSelectedMarkerChanged;
            editor.OnPageLoaded -= OnPageLoaded;
            editor.ModeChanged -= OnModeChanged;
        }

        /// <summary>
        /// newIndex arrives as an insertion point measured before the item is removed. When an item
        /// moves down, its old slot disappears, so the index is reduced by one. For example, in
        /// five items, dropping index 1 at point 4 moves it to index 3.
        /// </summary>
        internal async void OnItemDropped(int oldIndex, int newIndex)
        {
            lock (markerCollectionLock)
            {
                if (oldIndex < newIndex)
                    newIndex--;

                MarkerCollection.Move(oldIndex, newIndex);
            }

            // Renumbers every item by its new position. If any Index changed, this also refreshes
            // the editor's numbered icons.
            await UpdateMarkerNavigationOrderAsync().ConfigureAwait(true);

            NotifyPropertyChanged(nameof(MarkerCollection));

            // If nothing is selected, the dropped item is selected through the SelectedMarker
            // setter, so the editor is asked asynchronously.
            if (selectedMarker == null)
            {
                lock (markerCollectionLock)
                    SelectedMarker = this.MarkerCollection[newIndex];
            }
        }

        private async void OnPageLoaded(object sender, EventArgs e)
        {
            // Some markers may have had their positions determined while loading.
            // Cover that case by making sure that markers are up to date at page load
            // before allowing any interaction.
            await UpdateMarkerNavigationOrderAsync().ConfigureAwait(true);
        }

        /// <summary>
        /// Enablement is recomputed from CommandConditions rather than from newMode. The panel is
        /// enabled only when IsMediaShowing is false and AreModeCommandsEnabled returns true for
        /// Default, EditingText and SettingInitialCameraAngle.
        /// </summary>
        private void OnModeChanged(object sender, ThreeSixtyDegreeMediaEditorMode newMode)
        {
            var isEnabled = IsEnabled;

            IsEnabled = !CommandConditions.IsMediaShowing 
                        && CommandConditions.AreModeCommandsEnabled(
                            CommandConditions.Requires.None, ThreeSixtyDegreeMediaEditorMode.Default, 
                            ThreeSixtyDegreeMediaEditorMode.EditingText,
                            ThreeSixtyDegreeMediaEditorMode.SettingInitialCameraAngle);

            // Notifies only when the value actually changed.
            if (isEnabled != IsEnabled)
                NotifyPropertyChanged(nameof(IsEnabled));
        }

        /// <summary>
        /// Added markers are appended at the end whatever their NavigationOrder, then renumbered by
        /// position. Removed markers are matched to list items by reference, then removed and
        /// disposed, and markers with no list item are skipped. A replace event supplies both lists
        /// and is handled as an add followed by a removal. A reset supplies neither, so the list is
        /// only renumbered.
        /// </summary>
        private async void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if(e.NewItems != null)
            {
                // The foreach cast throws InvalidCastException if an added item is not an
                // IThreeSixtyDegreeMediaMarker.
                foreach (IThreeSixtyDegreeMediaMarker item in e.NewItems)
                {
                    lock (markerCollectionLock)
                        MarkerCollection.Add(CreateListItem(item));
                }
            }

            var itemsWereRemoved = false;

            if(e.OldItems != null)
            {
                foreach (IThreeSixtyDegreeMediaMarker item in e.OldItems)
                {
                    var listItem = FindCorrespondingListItem(item);

                    if(listItem != null)
                    {
                        lock (markerCollectionLock)
                            MarkerCollection.Remove(listItem);

                        listItem.Dispose();

                        itemsWereRemoved = true;
                    }
                }
            }

            // Passing itemsWereRemoved forces an icon refresh after a removal even when no
            // remaining Index changes. That happens, for example, when the last marker is removed.
            await UpdateMarkerNavigationOrderAsync(itemsWereRemoved).ConfigureAwait(true);

            NotifyPropertyChanged(nameof(MarkerCollection));
            NotifyPropertyChanged(nameof(ShowMarkerList));
            NotifyPropertyChanged(nameof(ShowNoMarkersOrHotspotsPrompt));
            NotifyPropertyChanged(nameof(ShowNavigationOptions));
        }

        /// <summary>
        /// Sets each item's Index to its position and records whether any value changed. For
        /// example, orders 0, 2, 3 become 0, 1, 2. The editor's icons are then refreshed once,
        /// outside the lock, since C# does not allow await inside a lock.
        /// </summary>
        private async System.Threading.Tasks.Task UpdateMarkerNavigationOrderAsync(bool itemsRemoved = false)
        {
            var itemsChanged = itemsRemoved;

            lock (markerCollectionLock)
            {
                for (var index = 0; index < MarkerCollection.Count; index++)
                {
                    if(MarkerCollection[index].Index != index)
                    {
                        MarkerCollection[index].Index = index;
                        itemsChanged = true;
                    }
                }
            }

            if (itemsChanged)
                await editor.UpdateMarkerNumberedIconsAsync(false).ConfigureAwait(true);
        }

        private ThreeSixtyDegreeMediaMarkerListItemViewModel CreateListItem(IThreeSixtyDegreeMediaMarker marker)
        {
            return new ThreeSixtyDegreeMediaMarkerListItemViewModel(marker, this);
        }

        /// <summary>
        /// Runs on every editor selection change, whatever caused it; a marker with no list item
        /// sets the selection to null.
        /// </summary>
        private void OnSelectedMarkerChanged(object sender, MarkerSelectedEventArgs args)
        {
            this.selectedMarker = FindCorrespondingListItem(args.Marker);
            NotifyPropertyChanged(nameof(SelectedMarker));
        }

        /// <summary>
        /// Compares markers by reference rather than by the item's Equals. A null marker finds
        /// nothing, because every item's constructor dereferences its marker.
        /// </summary>
        private ThreeSixtyDegreeMediaMarkerListItemViewModel FindCorrespondingListItem(IThreeSixtyDegreeMediaMarker marker)
        {
            lock (this.markerCollectionLock)
                return MarkerCollection.FirstOrDefault(listItem => listItem.Marker == marker);
        }
    }
}
