using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Zaldaren.Drawing.Theme;
using Zaldaren.Enums;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design.Controls;

/// <summary>
/// A Metro button that shows a colour under its image and lets the user pick another: a click
/// opens the colour dialog, and the chosen colour is raised through <see cref="ThemeColorSelected"/>.
/// Theme colours are shown resolved against <see cref="ThemeColors"/> and <see cref="ColorScheme"/>
/// when they are given.
/// </summary>
[ToolboxItem(false)]
public class MetroColorPickerButton : MetroButton
{
    private const int SwatchHeight = 4;

    /// <summary>The custom colours of the colour dialog, kept for the session.</summary>
    private static string customColors;

    private ThemeColor color = ThemeColor.Empty;
    private bool indeterminate;
    private bool showColorWhenDisabled;

    public MetroColorPickerButton()
    {
        ShowDropArrow = true;
    }

    /// <summary>Raised when the user picks a colour.</summary>
    public event ThemeColorEventHandler ThemeColorSelected;

    /// <summary>The colour shown; setting it raises no event.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeColor Color
    {
        get => color;
        set
        {
            color = value;
            Invalidate();
        }
    }

    /// <summary>True while the selection holds different colours: no colour is shown.</summary>
    [DefaultValue(false)]
    public bool Indeterminate
    {
        get => indeterminate;
        set
        {
            indeterminate = value;
            Invalidate();
        }
    }

    /// <summary>Whether the colour stays visible while the button is disabled.</summary>
    [DefaultValue(false)]
    public bool ShowColorWhenDisabled
    {
        get => showColorWhenDisabled;
        set
        {
            showColorWhenDisabled = value;
            Invalidate();
        }
    }

    /// <summary>Whether a picked colour keeps the transparency of the current one.</summary>
    [DefaultValue(false)]
    public bool SupportOpacity { get; set; }

    /// <summary>Whether theme colours are resolved against <see cref="ThemeColors"/>.</summary>
    [DefaultValue(true)]
    public bool SupportThemes { get; set; } = true;

    /// <summary>The theme colours the shown colour is resolved against, when it is a theme colour.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IThemeColors ThemeColors { get; set; }

    /// <summary>The colour scheme (light or dark) of <see cref="ThemeColors"/>.</summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ThemeColorScheme ColorScheme { get; set; }

    /// <summary>The shown colour as a plain colour.</summary>
    [Browsable(false)]
    public Color DisplayColor =>
        color.IsEmpty ? System.Drawing.Color.Empty
        : SupportThemes && ThemeColors != null ? color.ToColor(ThemeColors, ColorScheme)
        : color.Color;

    /// <summary>
    /// Opens the colour dialog on the shown colour; the picked colour becomes <see cref="Color"/>
    /// and is raised through <see cref="ThemeColorSelected"/>.
    /// </summary>
    public void ShowPopup()
    {
        Color picked = DisplayColor.IsEmpty ? System.Drawing.Color.White : DisplayColor;
        int alpha = picked.A;
        if (!ColorPickerDialog.Show(ref picked, ref customColors))
        {
            return;
        }

        if (SupportOpacity && alpha < 255)
        {
            picked = System.Drawing.Color.FromArgb(alpha, picked);
        }

        Color = ThemeColor.FromColor(picked);
        Indeterminate = false;
        OnThemeColorSelected(new ThemeColorEventArgs(Color));
    }

    protected virtual void OnThemeColorSelected(ThemeColorEventArgs e)
    {
        ThemeColorSelected?.Invoke(this, e);
    }

    protected override void OnClick(EventArgs e)
    {
        base.OnClick(e);
        ShowPopup();
    }

    protected override void OnPaint(PaintEventArgs e)
    {
        base.OnPaint(e);

        if (indeterminate || (!Enabled && !showColorWhenDisabled))
        {
            return;
        }

        Color shown = DisplayColor;
        if (shown.IsEmpty)
        {
            return;
        }

        // The swatch runs under the image, in the button's left part beside the drop arrow.
        int width = Image != null ? Image.Width : Math.Max(0, Width - 24);
        int left = Image != null ? (Width - (ShowDropArrow ? 12 : 0) - width) / 2 : 4;
        var swatch = new Rectangle(left, Height - SwatchHeight - 4, width, SwatchHeight);
        using (var brush = new SolidBrush(shown))
        {
            e.Graphics.FillRectangle(brush, swatch);
        }
    }
}
