/*
 * Keeps the markers of an audio view in a CollectionBase list, with a play head and selection
 * start and end markers tracked in dedicated fields. When defaults are enabled, these three are
 * added on construction and after each Clear; otherwise their properties create them lazily.
 * Adding, deleting, clearing and copying run under one lock. Moving the selection markers or any
 * ordinary marker raises OnSelectionChange, while CopyCollection rebuilds the list from another
 * collection and re-links the dedicated fields by marker type.
 */
using System.Collections;
using System.Linq;
using Zaldaren.Audio.Properties;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design;

public sealed class MarkerCollection : CollectionBase
{
    private Marker playHead;
    private Marker selectionStartMarker;
    private Marker selectionEndMarker;
    private readonly object markerLock = new();
    private bool hasDefaultMarkers;

    public event AudioChangeEventHandler OnSelectionChange;

    public MarkerCollection() : this(true)
    {
    }

    public MarkerCollection(bool addDefault)
    {
        this.hasDefaultMarkers = addDefault;
        if (this.hasDefaultMarkers)
        {
            this.AddDefaultMarkers();
        }
    }

    public Marker this[int index]
    {
        get => (Marker)this.List[index];
        set => this.List[index] = value;
    }

    /// <summary>
    /// If the field is null, a new marker at sample 0 is added and kept, so the first read also
    /// increases Count.
    /// </summary>
    public Marker PlayHead => playHead ??= (Marker)this[this.Add(new Marker(0, AudioMarkerType.Playhead))];

    public Marker SelectionStart => selectionStartMarker ??= (Marker)this[this.Add(new Marker(0, AudioMarkerType.StartSelection))];

    public Marker SelectionEnd => selectionEndMarker ??= (Marker)this[this.Add(new Marker(0, AudioMarkerType.EndSelection))];

    public int IndexOf(Marker marker) => this.List.IndexOf(marker);

    /// <summary>
    /// CollectionBase.Clear runs OnClearComplete, which re-adds the default markers when
    /// hasDefaultMarkers is set.
    /// </summary>
    public new void Clear()
    {
        lock (markerLock)
        {
            base.Clear();
        }
    }

    public int Add(Marker marker)
    {
        lock (markerLock)
        {
            // Marker does not override Equals, so this compares references; adding the same
            // instance twice returns its existing index instead of adding a second entry.
            return !this.List.Contains(marker) ? this.List.Add(marker) : this.List.IndexOf(marker);
        }
    }

    public bool Delete(Marker marker)
    {
        lock (markerLock)
        {
            var idx = this.List.IndexOf(marker);
            if (idx != -1)
            {
                this.List.RemoveAt(idx);
            }

            // Returns true whenever the marker is absent afterwards, including when it was never
            // in the list.
            return !this.List.Contains(marker);
        }
    }

    public void UpdatePlayHead(long position, long sample)
    {
        PlayHead.PixelPos = position;
        PlayHead.Sample = sample;
    }

    public void UpdateSelectionStart(long position, long sample)
    {
        SelectionStart.PixelPos = position;
        SelectionStart.Sample = sample;
        this.DoSelectionChange();
    }

    public void UpdateSelectionEnd(long position, long sample)
    {
        SelectionEnd.PixelPos = position;
        SelectionEnd.Sample = sample;
        this.DoSelectionChange();
    }

    public void UpdateMarkerPos(Marker marker, long position, long sample)
    {
        if (marker == null)
        {
            return;
        }

        // These comparisons read the lazy properties, so a missing play head or selection marker
        // is created and added here.
        if (marker == SelectionStart)
        {
            this.UpdateSelectionStart(position, sample);
        }
        else if (marker == SelectionEnd)
        {
            this.UpdateSelectionEnd(position, sample);
        }
        else if (marker == PlayHead)
        {
            this.UpdatePlayHead(position, sample);
        }
        else
        {
            marker.PixelPos = position;
            // A sample of -1 moves only the pixel position and keeps the marker's current sample.
            if (sample != -1)
            {
                marker.Sample = sample;
            }

            this.DoSelectionChange();
        }
    }

    public void CopyCollection(MarkerCollection value)
    {
        if (value == null)
        {
            return;
        }

        lock (markerLock)
        {
            var oldHasDefaults = this.hasDefaultMarkers;
            try
            {
                // Turning defaults off first stops Clear from re-adding default markers before the
                // copy; the lock inside Clear is the same reentrant monitor, so it does not block.
                this.hasDefaultMarkers = false;
                this.Clear();
                this.playHead = null;
                this.selectionStartMarker = null;
                this.selectionEndMarker = null;
                for (var i = 0; i < value.Count; i++)
                {
                    if (value[i] == null)
                    {
                        continue;
                    }

                    // Every copy is a new Marker, so the two collections share no marker
                    // instances, though slide-based copies refer to the same AudioSlide.
                    var idx = this.Add(value[i].AudioSlide != null ? new Marker(value[i].AudioSlide) : new Marker(value[i].Sample, value[i].MarkerType));
                    var newMarker = this[idx];
                    newMarker.LastPos = value[i].LastPos;
                    newMarker.Color = value[i].Color;
                    newMarker.Name = value[i].Name;
                    newMarker.PixelPos = value[i].PixelPos;
                    newMarker.Sample = value[i].Sample;
                    newMarker.MarkerType = value[i].MarkerType;

                    // If the source holds several markers of one special type, the last one is
                    // linked; a missing type leaves the field null until its property creates one.
                    switch (value[i].MarkerType)
                    {
                        case AudioMarkerType.Playhead:
                            this.playHead = newMarker;
                            break;
                        case AudioMarkerType.StartSelection:
                            this.selectionStartMarker = newMarker;
                            break;
                        case AudioMarkerType.EndSelection:
                            this.selectionEndMarker = newMarker;
                            break;
                    }
                }
            }
            finally
            {
                this.hasDefaultMarkers = oldHasDefaults;
            }
        }

        // Replaces this collection's subscribers with the source's delegate, outside the lock.
        this.OnSelectionChange = value.OnSelectionChange;
    }

    public Marker FindSlideMarker(AudioSlide aslide)
    {
        // Markers without a slide report SlideIndex -1; returns null when no slide marker matches.
        return this.List.Cast<Marker>().FirstOrDefault(marker => marker.MarkerType == AudioMarkerType.SlideMarker && marker.SlideIndex == aslide.Index);
    }

    protected override void OnClearComplete()
    {
        base.OnClearComplete();

        if (this.hasDefaultMarkers)
        {
            this.AddDefaultMarkers();
        }
    }

    private void AddDefaultMarkers()
    {
        this.playHead = new Marker(0, AudioMarkerType.Playhead);
        this.selectionStartMarker = new Marker(0, AudioMarkerType.StartSelection);
        this.selectionEndMarker = new Marker(0, AudioMarkerType.EndSelection);

        this.Add(this.playHead);
        this.Add(this.selectionStartMarker);
        this.Add(this.selectionEndMarker);
    }

    private void DoSelectionChange()
    {
        this.OnSelectionChange?.Invoke();
    }
}
