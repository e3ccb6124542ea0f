using System.Drawing;
using System.Linq;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Drawing;
using Zaldaren.Windows.Forms.Metro;

namespace Zaldaren.Design;

/// <summary>
/// Derives backdrop colors from the same color scheme definitions as the publish output.
/// </summary>
public sealed class PlayerBackgroundColorService : IPlayerBackgroundColorService
{
    /// <summary>
    /// Stays null when no provider or player data is given, so NotesPanelColor falls back to the
    /// theme window color.
    /// </summary>
    private readonly Color? notesPanelColor;

    /// <summary>
    /// Initializes a new instance of the <see cref="PlayerBackgroundColorService"/> class.
    /// </summary>
    /// <param name="playerDataProvider">Provider from which the active player data is retrieved.</param>
    public PlayerBackgroundColorService(IPlayerDataProvider playerDataProvider)
    {
        // With a null provider SlideBackgroundColors falls back to the theme color, like every
        // other fallback path.
        SlideBackgroundColors = GetSlideBackgroundColors(playerDataProvider?.PlayerData);
        if (playerDataProvider != null)
        {
            notesPanelColor = GetNotesPanelColor(playerDataProvider.PlayerData);
        }
    }

    /// <summary>
    /// Gets the background color of the Zaldaren studio screen panels and editing backdrops.
    /// </summary>
    public Color NotesPanelColor => notesPanelColor ?? DefaultBackgroundColor;

    /// <inheritdoc/>
    public (Color fillColor, Color borderColor) SlideBackgroundColors { get; }

    private static readonly Color DefaultBackgroundColor = MetroTheme.ColorTable.WindowColor;

    /// <summary>
    /// Gets the notes panel color defined by the project's publish theme (<c>menu.bg</c>).
    /// </summary>
    private static Color? GetNotesPanelColor(IPlayerData playerData)
    {
        if (playerData == null)
        {
            return null;
        }

        var colorSchemeGroup = playerData.ColorScheme.FindColorSchemeGroup("menu");

        var bgColor = colorSchemeGroup?.Colors?.FirstOrDefault(color => color.Name == "bg");

        // Only the first fill color is used; a "bg" entry with no fill colors counts as undefined
        // and yields null.
        return bgColor is { Fill.Colors.Count: > 0 } ? bgColor.Fill.Colors[0].GetColorFromRGBString() : null;
    }

    /// <summary>
    /// Reads the slide backdrop colors (<c>base.bg</c>) defined in the color scheme of <paramref name="playerData"/>.
    /// </summary>
    private static (Color Primary, Color Secondary) GetSlideBackgroundColors(IPlayerData playerData)
    {
        // playerData is null-checked here, but ColorScheme itself is not; a player data object
        // without a color scheme throws.
        var backgroundColor = playerData?.ColorScheme.FindColorSchemeGroup("base")?.Colors?.FirstOrDefault(color => color.Name == "bg");

        // A second fill color turns the backdrop into a gradient; Color.Empty as Secondary means a
        // solid fill.
        return backgroundColor is { Fill.Colors.Count: > 0 }
            ? (backgroundColor.Fill.Colors[0].GetColorFromRGBString(), backgroundColor.Fill.Colors.Count > 1 ? backgroundColor.Fill.Colors[1].GetColorFromRGBString() : Color.Empty)
            : (DefaultBackgroundColor, Color.Empty);
    }
}
