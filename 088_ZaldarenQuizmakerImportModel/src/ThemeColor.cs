/*
 * Holds a theme color reference together with its resolved value. The constructor reads the
 * reference's type, alpha and base color, collects any tint, shade, graduation or saturation
 * modifiers, and asks the source to convert itself using the owning slide's theme colors and color
 * scheme.
 */
using System;
using System.Collections;
using System.Drawing;

namespace Zaldaren.QuizmakerImport.Model;

/// <summary>
/// ThemeColor
/// </summary>
[Serializable()]
public sealed class ThemeColor : ImportBase
{
    public ThemeColor(object themeColor, object slide)
    {
        ThemeColorType = GetProperty<int>(themeColor, "ThemeColorType");

        // Get the actual values instead
        var elements = GetField<IEnumerable>(themeColor, "elements");
        if (elements is not null)
        {
            foreach (var element in elements)
            {
                // Modifiers are recognized by the ending of each element's runtime type name,
                // compared ordinally. An element matches at most one branch, and unmatched types
                // are ignored. A modifier that is absent stays 0, and if two elements share a
                // kind, the later one wins.
                var type = element.GetType().ToString();
                if (type.EndsWith("Graduation", StringComparison.Ordinal))
                {
                    Graduation = GetProperty<int>(element, "Value");
                }
                else if (type.EndsWith("Shade", StringComparison.Ordinal))
                {
                    Shade = GetProperty<int>(element, "Value");
                }
                else if (type.EndsWith("Tint", StringComparison.Ordinal))
                {
                    Tint = GetProperty<int>(element, "Value");
                }
                else if (type.EndsWith("SaturationModulation", StringComparison.Ordinal))
                {
                    SaturationModulation = GetProperty<int>(element, "Value");
                }
            }
        }

        A = GetProperty<int>(themeColor, "A");
        Color = GetProperty<Color>(themeColor, "Color");
        var themeColors = GetPrivateProperty<object>(slide, "ThemeColors");
        var colorScheme = GetPrivateProperty<object>(slide, "ColorScheme");

        // The result depends on the slide passed in, so identical references on differently themed
        // slides can resolve to different colors.
        ColorValue = InvokeMethod<Color>(themeColor, "ToColor", [themeColors, colorScheme]);

        IsEmpty = GetProperty<bool>(themeColor, "IsEmpty");
    }

    public int A { get; private set; }
    public Color Color { get; private set; }
    public Color ColorValue { get; private set; }
    public int Graduation { get; private set; }
    public int Shade { get; private set; }
    public int ThemeColorType { get; private set; }
    public int Tint { get; private set; }
    public int SaturationModulation { get; private set; }
    public bool IsEmpty { get; private set; }

    /// <summary>
    /// Only ColorValue is compared. Type, alpha and modifiers are ignored, and Color.Equals also
    /// compares how the color was created, not just its ARGB value.
    /// </summary>
    internal bool Matches(ThemeColor themeColor2) => ColorValue.Equals(themeColor2.ColorValue) ? true : false;

}
