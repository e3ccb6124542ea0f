/*
 * Keeps a named theme's fifteen colors: dark and light pairs, six accents, hyperlink and
 * followed-hyperlink colors, a control color and two custom colors. It forms a fixed snapshot of
 * the source theme, so the copy does not follow later changes to that source.
 */
using System;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// A list of theme colors used in a slide.
/// </summary>
[Serializable()]
public sealed class ThemeColors : ImportBase
{
    public Color Accent1 { get; private set; }
    public Color Accent2 { get; private set; }
    public Color Accent3 { get; private set; }
    public Color Accent4 { get; private set; }
    public Color Accent5 { get; private set; }
    public Color Accent6 { get; private set; }
    public Color Control1 { get; private set; }
    public Color Dark1 { get; private set; }
    public Color Custom1 { get; private set; }
    public Color Custom2 { get; private set; }
    public Color Dark2 { get; private set; }
    public Color FollowedHyperlink { get; private set; }
    public Color Hyperlink { get; private set; }
    public Color Light1 { get; private set; }
    public Color Light2 { get; private set; }
    public string Name { get; private set; }

    /// <summary>
    /// Each value is read from the source property of the same name, in no required order. The
    /// setters are private and Color is a struct, so the copied values cannot change after
    /// construction. ThemeColor resolves its ColorValue from the slide's own private ThemeColors
    /// member, not from this copy.
    /// </summary>
    public ThemeColors(object themeColors)
    {
        Name = GetProperty<string>(themeColors, "Name");
        Dark1 = GetProperty<Color>(themeColors, "Dark1");
        Light1 = GetProperty<Color>(themeColors, "Light1");
        Dark2 = GetProperty<Color>(themeColors, "Dark2");
        Light2 = GetProperty<Color>(themeColors, "Light2");
        Accent1 = GetProperty<Color>(themeColors, "Accent1");
        Accent2 = GetProperty<Color>(themeColors, "Accent2");
        Accent3 = GetProperty<Color>(themeColors, "Accent3");
        Accent4 = GetProperty<Color>(themeColors, "Accent4");
        Accent5 = GetProperty<Color>(themeColors, "Accent5");
        Accent6 = GetProperty<Color>(themeColors, "Accent6");
        Hyperlink = GetProperty<Color>(themeColors, "Hyperlink");
        FollowedHyperlink = GetProperty<Color>(themeColors, "FollowedHyperlink");
        Control1 = GetProperty<Color>(themeColors, "Control1");
        Custom1 = GetProperty<Color>(themeColors, "Custom1");
        Custom2 = GetProperty<Color>(themeColors, "Custom2");
    }
}
