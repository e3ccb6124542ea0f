/*
 * Resolves theme colors from a theme color type or a system color, and gives localized color
 * names.
 */
using System.Drawing;

namespace Zaldaren.Design;

public interface IThemeColorLookup
{
    ThemeColor FromThemeColorType(Zaldaren.Enums.ThemeColorType themeColorType);

    ThemeColor FromSystemColor(Color systemColor);

    string GetLocalizedColorName(Zaldaren.Enums.ThemeColorType themeColorType);
}
