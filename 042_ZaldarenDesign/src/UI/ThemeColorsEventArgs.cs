using Zaldaren.Drawing.Theme;

namespace Zaldaren.Design.UI;

/// <summary>
/// Represents data for the color change event.
/// </summary>
public sealed class ThemeColorsEventArgs : System.EventArgs
{
    /// <summary>
    /// Gets the colors table.
    /// </summary>
    public IThemeColors Colors { get; }

    /// <summary>
    /// Indicates whether or not the form should close.
    /// </summary>
    public bool Close { get; } = true;

    /// <summary>
    /// Initializes a new instance with the specified theme colors.
    /// </summary>
    public ThemeColorsEventArgs(IThemeColors colors)
    {
        // Close keeps its default of true with this constructor.
        Colors = colors;
    }

    /// <summary>
    /// Initializes a new instance with the specified theme colors.
    /// </summary>
    public ThemeColorsEventArgs(IThemeColors colors, bool close) :
               this(colors)
    {
        // Runs after the chained constructor, so the given flag overrides the default of true.
        Close = close;
    }
}
