/*
 * Derives player UI colours from a theme's Control1, Custom2 and Accent1 colours. Most derived
 * colours convert the base to HSL, shift hue and saturation by a fraction of their own value over
 * 240, and replace lightness with a fixed level. The result is then converted back to RGB. The
 * trailing comments give each lightness on a 0–240 scale. Every value is recomputed on each read.
 */
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Theme;
using static Zaldaren.Drawing.ColorConverter;

namespace Zaldaren.Design.Publish.Player;

public sealed class PlayerColors
{
    private readonly IThemeColors themecolors;

    public PlayerColors(IThemeColors themeColors)
    {
        themecolors = themeColors;
    }

    public Color ControlHover
    {
        get
        {
            RGB2HSL(new ColorRGB(themecolors.Control1), out double h, out double s, out double l);
            // Hue drops by 2/240 of itself, so 120 becomes 119. Saturation rises by 25/240 of
            // itself, so 0.48 becomes 0.53.
            h += h * -2 / 240d;
            s += s * 25 / 240d;
            l = 0.7083333134651184;//170/240
            return HSL2RGB(h, s, l);
        }
    }

    public Color ControlStroke
    {
        get
        {
            RGB2HSL(new ColorRGB(themecolors.Control1), out double h, out double s, out double l);
            // The hue step is zero, so hue is unchanged and only saturation and lightness move.
            h += h * 0 / 240d;
            s += s * -6 / 240d;
            l = 0.42500001192092896;//102/240
            return HSL2RGB(h, s, l);
        }
    }

    /// <summary>
    /// Passes the theme's Control1 colour through unchanged.
    /// </summary>
    public Color ControlBackground => themecolors.Control1;

    /// <summary>
    /// Accent1 with alpha 64 of 255, about 25% opacity.
    /// </summary>
    public Color ControlHighlight => Color.FromArgb(64, themecolors.Accent1);

    public Color ListItemHover
    {
        get
        {
            RGB2HSL(new ColorRGB(themecolors.Custom2), out double h, out double s, out double l);
            // Custom2 is the base here and in the other list and drag colours below.
            h += h * -3 / 240d;
            s += s * 19 / 240d;
            l = 0.8458333611488342; //203/240
            return HSL2RGB(h, s, l);
        }
    }

    public Color ListButtonHover
    {
        get
        {
            RGB2HSL(new ColorRGB(themecolors.Custom2), out double h, out double s, out double l);
            h += h * -2 / 240d;
            s += s * 25 / 240d;
            l = 0.9208333492279053; //221/240
            return HSL2RGB(h, s, l);
        }
    }

    public Color DragItemHover1
    {
        get
        {
            RGB2HSL(new ColorRGB(themecolors.Custom2), out double h, out double s, out double l);
            h += h * -4 / 240d;
            s += s * -1 / 240d;
            l = 0.8583333492279053; //206/240
            return HSL2RGB(h, s, l);
        }
    }

    public Color DragItemHover2
    {
        get
        {
            RGB2HSL(new ColorRGB(themecolors.Custom2), out double h, out double s, out double l);
            h += h * -4 / 240d;
            // Saturation falls by 70/240 of itself, about 29%, so 0.6 becomes roughly 0.425.
            s += s * -70 / 240d;
            l = 0.7833333611488342; //188/240
            return HSL2RGB(h, s, l);
        }
    }
}
