/*
 * Handler signature for single theme color events, taking ThemeColorEventArgs.
 */
namespace Zaldaren.Design;
public delegate void ThemeColorEventHandler(object sender, ThemeColorEventArgs e);
