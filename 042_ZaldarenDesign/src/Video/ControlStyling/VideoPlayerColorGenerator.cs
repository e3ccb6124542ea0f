/*
 * Produces the colors for the unified video player's controls, either as Color values or as HTML
 * strings. Each public method first asks the injected theme picker for a theme. The private
 * GetPlayerControlColors then returns null for non-"unified" players or unmatched themes, and
 * otherwise picks the light or dark base table; Custom chooses by whether the scheme's background
 * is dark. It then overlays the accent color from the scheme's brand highlight. The HTML variants
 * convert that result with ConvertToHtmlColors and pass a null through unchanged. The base tables
 * are static immutable dictionaries, so each overlay makes a new dictionary and shared state is
 * never altered.
 */
using System.Linq;
using System.Collections.Immutable;
using System.Collections.ObjectModel;
using Zaldaren.Design.Publish.Player;
using Zaldaren.Design.Shapes.Controls;
using Zaldaren.Drawing;
using Zaldaren.Player;
using System.Collections.Generic;
using System.Drawing;

namespace Zaldaren.Design.Video.ControlStyling;

internal sealed class VideoPlayerColorGenerator : IVideoPlayerColorGenerator
{
    /// <summary>
    /// Neither base table defines this key, so the accent is added to every returned set rather
    /// than replacing a default.
    /// </summary>
    private const string AccentColorKey = "accentColor";
    private readonly IVideoPlayerThemePicker themePicker;

    /// <summary>
    /// Initializes a new instance of the <see cref="VideoPlayerColorGenerator"/> class.
    /// </summary>
    /// <param name="themePicker">The theme picker.</param>
    public VideoPlayerColorGenerator(IVideoPlayerThemePicker themePicker) => this.themePicker = themePicker;

    /// <inheritdoc />
    public IReadOnlyDictionary<string, string>? GetPlayerControlHtmlColors(Video.Publish.VideoPublishArgs e)
    {
        PlayerThemeKind? theme = themePicker.GetPlayerTheme(e);
        // The same PlayerFrameData from the publish args feeds both the theme lookup and the color
        // lookup.
        return ConvertToHtmlColors(GetPlayerControlColors(e.Service.PlayerFrameData, theme));
    }

    /// <inheritdoc />
    public IReadOnlyDictionary<string, string>? GetPlayerControlHtmlColors(IVideoShape video, IPlayerFrameData playerFrameData)
    {
        PlayerThemeKind? theme = themePicker.GetPlayerTheme(video, playerFrameData);
        return ConvertToHtmlColors(GetPlayerControlColors(playerFrameData, theme));
    }

    /// <inheritdoc />
    public IReadOnlyDictionary<string, Color>? GetPlayerControlColors(IVideoShape video, IPlayerFrameData playerFrameData)
    {
        PlayerThemeKind? theme = themePicker.GetPlayerTheme(video, playerFrameData);
        return GetPlayerControlColors(playerFrameData, theme);
    }

    private static IReadOnlyDictionary<string, Color>? GetPlayerControlColors(IPlayerFrameData playerFrameData, PlayerThemeKind? theme)
    {
        // This is an exact, case-sensitive string comparison; any other player type gets null,
        // whatever the theme.
        if (playerFrameData.PlayerType != "unified")
        {
            return null;
        }

        // A null theme, or any value other than Light, Dark or Custom, falls through to the
        // discard and returns null.
        return theme switch
        {
            PlayerThemeKind.Light => GetLightPlayerColors(playerFrameData),
            PlayerThemeKind.Dark => GetDarkPlayerColors(playerFrameData),
            PlayerThemeKind.Custom => playerFrameData.ColorScheme.IsBackgroundColorDark()
                ? GetDarkPlayerColors(playerFrameData)
                : GetLightPlayerColors(playerFrameData),
            _ => null
        };
    }

    private static IReadOnlyDictionary<string, Color> GetDarkPlayerColors(IPlayerFrameData playerFrameData)
    {
        Color accentColor = GetAccentColor(playerFrameData);
        // SetItem returns a new immutable dictionary, so the shared static table is left unchanged
        // for later calls.
        return DarkPlayerControlColors
            .SetItem(AccentColorKey, accentColor);
    }

    private static IReadOnlyDictionary<string, Color> GetLightPlayerColors(IPlayerFrameData playerFrameData)
    {
        Color accentColor = GetAccentColor(playerFrameData);
        // Light also sets volumeThumb to the accent, since its table has no volumeThumb entry; the
        // Dark table fixes that key at white instead.
        return LightPlayerControlColors
            .SetItem(AccentColorKey, accentColor)
            .SetItem("volumeThumb", accentColor);
    }

    /// <summary>
    /// Takes the first fill color of "brandhighlight" in the "base" group, with no checks, so the
    /// scheme must contain that group, that color and at least one fill color.
    /// </summary>
    private static Color GetAccentColor(IPlayerFrameData playerFrameData) => playerFrameData.ColorScheme.FindGroup("base").FindColor("brandhighlight").Fill.Colors[0].RGB;

    /// <summary>
    /// Converts each Color with ToHtml into a new read-only dictionary; keys cannot collide because
    /// the source is already keyed uniquely.
    /// </summary>
    private static IReadOnlyDictionary<string, string>? ConvertToHtmlColors(IEnumerable<KeyValuePair<string, Color>>? colorSet)
    {
        if (colorSet == null)
        {
            return null;
        }

        // The player data model only stores colors as HTML strings, not System.Drawing.Color
        return new ReadOnlyDictionary<string, string>(colorSet
            .Select(kvp => new { Key = kvp.Key, Color = kvp.Value.ToHtml() })
            .ToDictionary(item => item.Key, item => item.Color));
    }
    
    /// <summary>
    /// Light base palette, with accentColor and volumeThumb filled in from the scheme accent on
    /// each call; static initializers run before any method uses the class, so placing this after
    /// the methods is fine.
    /// </summary>
    private static readonly ImmutableDictionary<string, Color> LightPlayerControlColors =
        new ReadOnlyDictionary<string, Color>(new Dictionary<string, Color>
        {
            // set theme colors same as player theme contrast on whites
            { "iconColor", UnifiedColorSchemeBuilder.DefaultLightColors.InactiveElement },
            { "iconHoverColor", UnifiedColorSchemeBuilder.DefaultLightColors.Element },
            { "backgroundColor", "0xFFFFFF".ToColor() },
            { "seekBgColor", "0x5E5E5E".ToColor() },
            { "seekLoadedColor", "0x5E5E5E".ToColor() },
            { "panelBg", "0xFAFAFA".ToColor() },
            { "panelBorder", "0xFAFAFA".ToColor() },
            { "panelText", "0x464646".ToColor() },
            { "hoverBorderColor", "0x464646".ToColor() },
            { "selectBg", "0xFFFFFF".ToColor() },
            { "selectBorder", "0x6C6C6C".ToColor() },
        }).ToImmutableDictionary();

    /// <summary>
    /// Dark base palette; volumeThumb is fixed here, and only accentColor is added per call from
    /// the scheme.
    /// </summary>
    private static readonly ImmutableDictionary<string, Color> DarkPlayerControlColors =
        new ReadOnlyDictionary<string, Color>(new Dictionary<string, Color>
        {
            // set theme colors same as player theme contrast on dark grays
            { "iconColor", UnifiedColorSchemeBuilder.DefaultDarkColors.InactiveElement },
            { "iconHoverColor", UnifiedColorSchemeBuilder.DefaultDarkColors.Element },
            { "backgroundColor", "0x282828".ToColor() },
            { "seekBgColor", "0x5E5E5E".ToColor() },
            { "seekLoadedColor", "0xC4C4C4".ToColor() },
            { "panelBg", "0x222222".ToColor() },
            { "panelBorder", "0x666666".ToColor() },
            { "panelText", "0xE8E8E8".ToColor() },
            { "hoverBorderColor", "0x666666".ToColor() },
            { "volumeThumb", "0xFFFFFF".ToColor() },
            { "selectBg", "0x353535".ToColor() },
            { "selectBorder", "0x6C6C6C".ToColor() },
        }).ToImmutableDictionary();
}
