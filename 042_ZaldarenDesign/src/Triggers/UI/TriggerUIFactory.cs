namespace Zaldaren.Design.Triggers.UI;

/// <summary>
/// Provide a theme dependant colorset.
/// </summary>
public delegate void ThemeColorsEventHandler(object sender, ThemeColorsEventArgs e);
