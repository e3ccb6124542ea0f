/*
 * Handler signature for theme colors events; IThemes.ThemeColorsChanged uses it.
 */
namespace Zaldaren.Design;

public delegate void ThemeColorsEventHandler(object sender, ThemeColorsEventArgs e);
