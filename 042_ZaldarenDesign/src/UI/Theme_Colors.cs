/*
 * Handler signature for theme color events carrying ThemeColorsEventArgs.
 */
namespace Zaldaren.Design.UI;

public delegate void ThemeColorsEventHandler(object sender, ThemeColorsEventArgs e);
