/*
 * Handler signature for theme font events; IThemes.ThemeFontsChanged uses it.
 */
namespace Zaldaren.Design;
public delegate void ThemeFontsEventHandler(object sender, ThemeFontsEventArgs e);
