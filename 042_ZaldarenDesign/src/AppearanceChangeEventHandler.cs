namespace Zaldaren.Design;

/// <summary>
/// Appearance change event handler.
/// </summary>
public delegate void AppearanceChangeEventHandler(object sender, AppearanceChangeEventArgs e);

/// <summary>
/// These name the kinds of default appearance that can be applied.
/// </summary>
public enum AppearanceDefault
{
        Fill,
        Line,
        Effect,
        Font,
        BackgroundStyle
}
