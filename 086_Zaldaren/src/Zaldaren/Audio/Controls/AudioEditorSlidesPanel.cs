using System.Windows.Forms;
using Zaldaren.Audio.Design;
using Zaldaren.Audio.Dialogs;

namespace Zaldaren.Audio.Controls;

/// <summary>
/// The audio editor's column of slide tiles (one <see cref="AudioSlidePanel"/> a slide), shown
/// when the editor holds a presentation's slides; selecting or playing a tile is passed on.
/// </summary>
public class AudioEditorSlidesPanel : Panel
{
    private AudioSlidesCollection slides;

    public event SlideSelectedEventHandler OnSlideSelected;
    public event SlideSelectedEventHandler OnPlaySlide;

    public AudioEditorSlidesPanel()
    {
        AutoScroll = true;
    }

    public AudioSlidesCollection Slides
    {
        get => slides;
        set => UpdateSlides(value);
    }

    /// <summary>Rebuilds the tiles from the slides, in their order.</summary>
    public void UpdateSlides(AudioSlidesCollection value)
    {
        slides = value;
        SuspendLayout();
        foreach (Control control in Controls)
        {
            control.Dispose();
        }
        Controls.Clear();
        if (slides != null)
        {
            int top = 0;
            foreach (AudioSlide slide in slides)
            {
                var tile = new AudioSlidePanel(slide) { Left = 0, Top = top };
                tile.Width = ClientSize.Width > 0 ? ClientSize.Width : tile.Width;
                tile.OnSlideSelected += Tile_OnSlideSelected;
                tile.OnPlaySlide += e => OnPlaySlide?.Invoke(e);
                Controls.Add(tile);
                top += tile.Height;
            }
        }
        ResumeLayout();
    }

    public void SelectSlide(AudioSlide slide)
    {
        foreach (Control control in Controls)
        {
            if (control is AudioSlidePanel tile)
            {
                tile.Selected = tile.Slide == slide;
                if (tile.Selected)
                {
                    ScrollControlIntoView(tile);
                }
            }
        }
    }

    private void Tile_OnSlideSelected(AudioSlideSelectedEventArgs e)
    {
        SelectSlide(e.Slide);
        OnSlideSelected?.Invoke(e);
    }
}
