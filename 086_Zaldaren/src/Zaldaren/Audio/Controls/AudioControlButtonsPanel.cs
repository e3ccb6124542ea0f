using System.Drawing;
using System.Windows.Forms;

namespace Zaldaren.Audio.Controls;

/// <summary>
/// The strip under the audio editor's wave view: holds the play, pause, stop and record buttons
/// and shows the position, the selection, the total duration and (with slides) the current
/// slide's duration as text.
/// </summary>
public class AudioControlButtonsPanel : Panel
{
    private const int ButtonsWidth = 4 * 48;
    private int updating;
    private string currentposition = string.Empty;
    private string selectionstart = string.Empty;
    private string selectionend = string.Empty;
    private string selectionlength = string.Empty;
    private string totalduration = string.Empty;
    private string slideduration = string.Empty;
    private bool hasaudioslides;

    public AudioControlButtonsPanel()
    {
        SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        Height = 52;
    }

    public string CurrentPosition { get => currentposition; set => Set(ref currentposition, value); }

    public string SelectionStart { get => selectionstart; set => Set(ref selectionstart, value); }

    public string SelectionEnd { get => selectionend; set => Set(ref selectionend, value); }

    public string SelectionLength { get => selectionlength; set => Set(ref selectionlength, value); }

    public string Totalduration { get => totalduration; set => Set(ref totalduration, value); }

    public string SlideDuration { get => slideduration; set => Set(ref slideduration, value); }

    /// <summary>Whether the slide duration is shown (the editor holds a presentation's slides).</summary>
    public bool HasAudioSlides
    {
        get => hasaudioslides;
        set
        {
            hasaudioslides = value;
            Invalidate();
        }
    }

    /// <summary>Holds repainting until the matching <see cref="EndUpdate"/>, while several values change.</summary>
    public void BeginUpdate() => updating++;

    public void EndUpdate()
    {
        if (updating > 0 && --updating == 0)
        {
            Invalidate();
        }
    }

    private void Set(ref string field, string value)
    {
        field = value ?? string.Empty;
        if (updating == 0)
        {
            Invalidate();
        }
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);
        int x = ButtonsWidth + 8;
        int y = 4;
        Color color = ForeColor == BackColor ? Color.Black : ForeColor;
        using var brush = new SolidBrush(color);
        void Item(string label, string value)
        {
            e.Graphics.DrawString(label, Font, brush, x, y);
            e.Graphics.DrawString(value, Font, brush, x, y + Font.Height + 2);
            x += 96;
        }
        Item(Properties.Resources.Position, currentposition);
        Item(Properties.Resources.SelectBegin, selectionstart);
        Item(Properties.Resources.SelectEnd, selectionend);
        Item(Properties.Resources.SelectDuration, selectionlength);
        Item(Properties.Resources.Audio, totalduration);
        if (hasaudioslides)
        {
            Item(Properties.Resources.SlideDuration, slideduration);
        }
    }
}
