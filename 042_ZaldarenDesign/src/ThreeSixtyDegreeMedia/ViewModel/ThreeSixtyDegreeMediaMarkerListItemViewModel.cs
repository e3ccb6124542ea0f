/*
 * Wraps one 360-degree media marker for the side panel list. It exposes the marker's name,
 * navigation order and tracking flag as bindable properties that write straight through to the
 * marker. It subscribes to the marker's name and type events in the constructor and removes them
 * only in Dispose, so the owning list disposes each item it drops. A type change swaps the small
 * icon between the shared marker and hotspot images. Editing, dragging and popup state exist only
 * in this object.
 */
using System;
using System.Windows.Media;
using Zaldaren.Design.ThreeSixtyDegreeMedia.Model;
using Zaldaren.ThreeSixty.Model;
using Zaldaren.Wpf.View;
using Zaldaren.Timeline.Model;
using Zaldaren.Wpf;
using Zaldaren.Resources;

namespace Zaldaren.Design.ThreeSixtyDegreeMedia.ViewModel
{
    public sealed class ThreeSixtyDegreeMediaMarkerListItemViewModel : NotifyPropertyChangedSource, IEquatable<ThreeSixtyDegreeMediaMarkerListItemViewModel>, IDragDropItem, IDisposable
    {
        /// <summary>
        /// Loaded once in the static constructor and shared by every item. MarkerIcon always holds
        /// one of these two images, because GetMarkerIcon throws for any other type.
        /// </summary>
        private static readonly ImageSource SmallMarkerIcon;
        private static readonly ImageSource SmallHotspotIcon;
        private bool dragging;
        private bool isEditing;
        private bool showPopup;

        static ThreeSixtyDegreeMediaMarkerListItemViewModel()
        {
            SmallMarkerIcon = StockResources.GetSharedImage(StockImages.Threesixty).ToBitmapImage();
            SmallHotspotIcon = StockResources.GetSharedImage(StockImages.Cursor).ToBitmapImage();
        }

        /// <summary>
        /// Raised only when IsEditing goes from false to true; the list row view then focuses its
        /// name box.
        /// </summary>
        public event EventHandler BeginEditing;

        /// <summary>
        /// The icon is resolved before the events are subscribed, so an unsupported marker type
        /// throws ArgumentOutOfRangeException and leaves no handler attached.
        /// </summary>
        internal ThreeSixtyDegreeMediaMarkerListItemViewModel(IThreeSixtyDegreeMediaMarker marker, ThreeSixtyDegreeMediaMarkerListViewModel parentList)
        {
            Marker = marker;
            MarkerIcon = GetMarkerIcon(marker.MarkerType);
            ParentList = parentList;

            marker.NameChanged += OnMarkerNameChanged;
            marker.MarkerTypeChanged += OnMarkerTypeChanged;
        }

        /// <summary>
        /// The getter reads DisplayName but the setter writes Name, so the value read back after a
        /// set can differ from the value written.
        /// </summary>
        public string MarkerName
        {
            get
            {
                return Marker.DisplayName;
            }
            set
            {
                Marker.Name = value;
                NotifyPropertyChanged(nameof(MarkerName));
            }
        }

        public bool IsEditing
        {
            get
            {
                return isEditing;
            }
            set
            {
                // Setting the same value does nothing, so BeginEditing is not raised again while
                // editing is already on.
                if (value != isEditing)
                {
                    isEditing = value;
                    NotifyPropertyChanged(nameof(IsEditing));
                    if (isEditing)
                        BeginEditing?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Mirrors the marker's NavigationOrder. The parent list rewrites it to match the item's
        /// list position after adds, removals and drops.
        /// </summary>
        public int Index
        {
            get
            {
                return Marker.NavigationOrder;
            }
            set
            {
                Marker.NavigationOrder = value;
                NotifyPropertyChanged(nameof(Index));
            }
        }

        public ImageSource MarkerIcon { get; private set; }

        public bool Dragging
        {
            get
            {
                return dragging;
            }
            set
            {
                if (dragging != value)
                {
                    dragging = value;
                    NotifyPropertyChanged(nameof(Dragging));
                }
            }
        }

        /// <summary>
        /// The setter notifies even when the value is unchanged, unlike Dragging and ShowPopup.
        /// </summary>
        public bool ExcludeFromProgressTracking
        {
            get { return Marker.Untracked; }
            set
            {
                Marker.Untracked = value;
                NotifyPropertyChanged(nameof(ExcludeFromProgressTracking));
            }
        }

        public bool ShowPopup
        {
            get
            {
                return showPopup;
            }
            set
            {
                if (showPopup != value)
                {
                    showPopup = value;
                    NotifyPropertyChanged(nameof(ShowPopup));
                }
            }
        }

        public ThreeSixtyDegreeMediaMarkerListViewModel ParentList { get; }

        internal IThreeSixtyDegreeMediaMarker Marker { get; }

        /// <summary>
        /// Two items are equal when their wrapped markers are equal by the marker's own Equals. A
        /// null argument passes null to that Equals.
        /// </summary>
        public bool Equals(ThreeSixtyDegreeMediaMarkerListItemViewModel other)
        {
            return Marker.Equals(other?.Marker);
        }

        /// <summary>
        /// Until this runs, the marker's event delegates keep a reference to this item and keep
        /// raising notifications on it.
        /// </summary>
        public void Dispose()
        {
            Marker.NameChanged -= OnMarkerNameChanged;
            Marker.MarkerTypeChanged -= OnMarkerTypeChanged;
        }

        private void OnMarkerNameChanged(object sender, EventArgs e)
        {
            NotifyPropertyChanged(nameof(MarkerName));
        }

        /// <summary>
        /// The icon is resolved again from the new type. MarkerName is notified as well, so
        /// bindings read DisplayName again after a type change.
        /// </summary>
        private void OnMarkerTypeChanged(object sender, EventArgs<MarkerType> e)
        {
            MarkerIcon = GetMarkerIcon(e.Value);
            NotifyPropertyChanged(nameof(MarkerIcon));
            NotifyPropertyChanged(nameof(MarkerName));
        }

        /// <summary>
        /// Any type other than Normal and Hotspot throws, whether this is called from the
        /// constructor or from the type change handler.
        /// </summary>
        private ImageSource GetMarkerIcon(MarkerType markerType)
        {
            return markerType switch
            {
                MarkerType.Normal => SmallMarkerIcon,
                MarkerType.Hotspot => SmallHotspotIcon,
                _ => throw new ArgumentOutOfRangeException(nameof(markerType), markerType, null),
            };
        }
    }
}
