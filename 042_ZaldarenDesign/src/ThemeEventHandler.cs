/*
 * Handler signature for theme events: sender and ThemeEventArgs.
 */
namespace Zaldaren.Design;
public delegate void ThemeEventHandler(object sender, ThemeEventArgs e);
