/*
 * Takes a selected set of theme colors together with the target it applies to.
 */
namespace Zaldaren.Design;

public interface IThemeColorsSelector 
{
    void SelectThemeColors(Zaldaren.Drawing.Theme.IThemeColors themeColors, Zaldaren.Design.UI.Ribbon.ThemeApplyTo applyTo);
}
