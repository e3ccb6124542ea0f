/*
 * Handler signature for theme font events carrying ThemeFontEventArgs.
 */
namespace Zaldaren.Design.UI;

public delegate void ThemeFontEventHandler(object sender, ThemeFontEventArgs e);
