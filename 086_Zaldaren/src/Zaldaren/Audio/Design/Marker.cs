/*
 * Holds one position marker for the audio view: a sample position, a pixel position and last
 * position, a display color and name, a type, and an optional slide. The type and slide decide
 * which name is shown. The setters for type, name, color and sample call MarkerChange after
 * updating their field.
 */
using System.Drawing;
using Zaldaren.Audio.Properties;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Audio.Design;

using Resources = Zaldaren.Audio.Properties.Resources;

public sealed class Marker
{
    private AudioSlide slide;
    private AudioMarkerType markertype = AudioMarkerType.SlideMarker;
    private string name = string.Empty;

    private Color color = Color.FromArgb(102, 102, 102);
    /// <summary>
    /// A value of -1 marks the sample, pixel and last positions as not yet set.
    /// </summary>
    private long sample = -1;
    private long pixelpos = -1;
    private long lastpos = -1;

    public Marker(AudioSlide slide)
    {
        this.slide = slide;
        sample = slide.StartSample;
    }

    public Marker(long sample)
    {
        slide = null;
        this.sample = sample;
    }

    /// <summary>
    /// Assigning through MarkerType means that a SlideMarker argument, which equals the default
    /// type, skips the color and name reset.
    /// </summary>
    public Marker(long sample, AudioMarkerType markertype)
    {
        slide = null;
        this.sample = sample;
        MarkerType = markertype;
    }

    public Marker(long sample, AudioMarkerType markertype, AudioSlide slide)
    {
        this.slide = slide;
        this.sample = sample;
        MarkerType = markertype;
    }

    public int SlideIndex => slide == null ? -1 : slide.Index;

    public AudioSlide AudioSlide
    {
        get => slide;
        set => slide = value;
    }

    public AudioMarkerType MarkerType
    {
        get => markertype;
        set
        {
            if (markertype != value)
            {
                markertype = value;
                // Switching to SlideMarker resets the color to the theme's progress-bar shadow
                // color and drops any custom name, because the name getter shows the slide title
                // when a slide is attached.
                if (markertype == AudioMarkerType.SlideMarker)
                {
                    color = MetroTheme.ColorTable.ProgressBarForegroundShadowColor;
                    name = string.Empty;
                }
                MarkerChange();
            }
        }
    }

    public string Name
    {
        get
        {
            // A slide marker with a slide shows the slide's title, selection markers show fixed
            // resource strings, and all others show the stored name.
            if (slide != null && markertype == AudioMarkerType.SlideMarker)
            {
                return slide.Title;
            }

            return MarkerType switch
            {
                AudioMarkerType.StartSelection => Resources.MarkerSelectionStart,
                AudioMarkerType.EndSelection => Resources.MarkerSelectionEnd,
                var _ => name,
            };
        }
        set
        {
            if (name != value)
            {
                name = value;
                MarkerChange();
            }
        }
    }

    public Color Color
    {
        get => color;
        set
        {
            if (color != value)
            {
                color = value;
                MarkerChange();
            }
        }
    }

    public long Sample
    {
        get => sample;
        set
        {
            sample = value;
            MarkerChange();
        }
    }

    public long PixelPos
    {
        get => pixelpos;

        set => pixelpos = value;
    }

    public long LastPos
    {
        get => lastpos;
        set => lastpos = value;
    }

    public void MarkerChange()
    {
    }
}
