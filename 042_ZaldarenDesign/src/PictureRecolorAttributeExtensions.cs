/*
 * Converts a picture recolor attribute into a theme color. A zero color gives an empty color. Any
 * other value gives a theme color, which the Light or Dark type adjusts with a tint or shade plus
 * a saturation modifier.
 */
using System.Drawing;
using Zaldaren.Enums;

namespace Zaldaren.Design;
public static class PictureRecolorAttributeExtensions
{
    public static ThemeColor GetColor(this PictureRecolorAttribute attribute)
    {
        if (attribute.Color == 0)
            return ThemeColor.FromColor(Color.Empty, 100000);
        ThemeColor themeColor = ThemeColor.FromTheme(attribute.Color, 100000);
        // Any other type returns the plain theme color with no added elements.
        switch (attribute.Type)
        {
            case PictureRecolorType.Light:
                themeColor.AddElementWithValue("tint", 45000);
                themeColor.AddElementWithValue("satMod", 400000);
                break;
            case PictureRecolorType.Dark:
                themeColor.AddElementWithValue("shade", 45000);
                themeColor.AddElementWithValue("satMod", 135000);
                break;
        }
        return themeColor;
    }
}
