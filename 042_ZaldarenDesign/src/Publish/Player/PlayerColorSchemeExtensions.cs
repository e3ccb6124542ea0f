/*
 * Looks up color groups and colors in a player color scheme by exact name, and answers questions
 * about that scheme: whether a unified scheme is light, whether its slide background is dark, and
 * whether its accent and focus colors equal the unified builder's defaults. Each concrete-type
 * lookup casts to the interface, reuses the interface lookup, and casts the result back. Most
 * finders walk from the scheme to a named group, then a color, its fill and the first fill stop,
 * returning null at the first missing level.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Zaldaren.Player;

namespace Zaldaren.Design.Publish.Player;

internal static class PlayerColorSchemeExtensions
{
    /// <summary>
    /// Checks if the player is using the light version of a unified scheme.
    /// </summary>
    internal static bool IsLightScheme(this PlayerColorScheme colorScheme)
    {
        // Only unified schemes can be identified by the base slide background color.
        if (colorScheme.Theme != "unified")
        {
            return false;
        }

        // Group lookup is ordinal and case-sensitive, so a group named "Base" is not found and the
        // scheme is reported as not light.
        PlayerColorSchemeGroup? group = colorScheme.FindGroup("base");

        // If base not specified, we can't identify the theme...
        if (group == null)
        {
            return false;
        }

        // The default light base slide background color.
        Color lightBaseBackground = UnifiedColorSchemeBuilder.DefaultLightColors.Background;

        // Check if the base group includes the light slide background color.
        return group.Colors
            .Where(c => c.Name == "slide_bg")
            .SelectMany(c => c.Fill.Colors)
            .OfType<IPlayerColor>()
            .Any(s => lightBaseBackground == s.RGB);
    }

    /// <summary>
    /// Reads the first fill stop of "slide_bg" in the "base" group and passes its RGB to
    /// IsDarkBasedOnContrastRatio, so in a two-stop gradient only the first color counts. No level
    /// is null-checked here, so the scheme must already hold the base group, the slide_bg color and
    /// at least one stop.
    /// </summary>
    internal static bool IsBackgroundColorDark(this IPlayerColorScheme colorScheme)
    {
        IPlayerColorSchemeGroup group = colorScheme.FindGroup("base");
        IPlayerColorSchemeColor color = group.FindColor("slide_bg");
        IPlayerColor rgb = color.Fill.Colors[0];
        return rgb.RGB.IsDarkBasedOnContrastRatio();
    }

    internal static PlayerColorSchemeGroup? FindGroup(this PlayerColorScheme colorScheme, string name)
    {
        // The interface overload does the search; `as` gives null both when nothing matches and
        // when the match is another IPlayerColorSchemeGroup implementation.
        return ((IPlayerColorScheme)colorScheme).FindGroup(name) as PlayerColorSchemeGroup;
    }

    /// <summary>
    /// Returns the first group whose Name matches ordinally, so with duplicate names the earlier
    /// group wins. A null group list gives null rather than an exception.
    /// </summary>
    internal static IPlayerColorSchemeGroup? FindGroup(this IPlayerColorScheme colorScheme, string name)
    {
        IList<IPlayerColorSchemeGroup>? groups = colorScheme.ColorGroups;
        if (groups is null)
        {
            return null;
        }

        return groups.FirstOrDefault(g => string.Equals(g.Name, name, StringComparison.Ordinal));
    }

    internal static PlayerColorSchemeColor? FindColor(this PlayerColorSchemeGroup group, string name)
    {
        return ((IPlayerColorSchemeGroup)group).FindColor(name) as PlayerColorSchemeColor;
    }

    /// <summary>
    /// Uses the same rules for colors inside a group: ordinal match, first match wins, and a null
    /// list gives null.
    /// </summary>
    internal static IPlayerColorSchemeColor? FindColor(this IPlayerColorSchemeGroup group, string name)
    {
        IList<IPlayerColorSchemeColor>? colors = group.Colors;
        if (colors is null)
        {
            return null;
        }

        return colors.FirstOrDefault(c => string.Equals(c.Name, name, StringComparison.Ordinal));
    }

    /// <summary>
    /// Picks the expected default by lightness: a light unified scheme is compared with the default
    /// light accent, and every other scheme, including non-unified ones, with the default dark
    /// accent. If any level on the path to the "brandhighlight" stop is missing, fillStop is null,
    /// the lifted comparison with a Color is false, and the method returns false.
    /// </summary>
    internal static bool IsDefaultAccent(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeColorFillStop? fillStop = colorScheme.FindAccentSchemeColorFillStop();
        if (colorScheme.IsLightScheme())
        {
            if (fillStop?.GetColorFromRGBString() == UnifiedColorSchemeBuilder.DefaultLightColors.Accent)
            {
                return true;
            }
        }
        else
        {
            if (fillStop?.GetColorFromRGBString() == UnifiedColorSchemeBuilder.DefaultDarkColors.Accent)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Compares the first stop of "focus_rect" in the "accessibility" group with the dark default
    /// focus color, whatever the scheme's lightness; a missing stop gives false.
    /// </summary>
    internal static bool IsDefaultFocusColor(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeColorFillStop? fillStop = colorScheme.FindAccessibilityFocusSchemeColorFillStop();
        if (fillStop?.GetColorFromRGBString() == UnifiedColorSchemeBuilder.DefaultDarkColors.AccessibilityFocus)
        {
            return true;
        }
        return false;
    }

    internal static PlayerColorSchemeColor? FindAccentSchemeColor(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeGroup? group = colorScheme.FindGroup("base");
        if (group is null)
        {
            return null;
        }
        return group.FindColor("brandhighlight");
    }

    /// <summary>
    /// A gradient accent is represented by its first stop only; an empty stop list also yields null
    /// through FirstOrDefault.
    /// </summary>
    internal static PlayerColorSchemeColorFillStop? FindAccentSchemeColorFillStop(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeColor? color = colorScheme.FindAccentSchemeColor();
        if (color is null)
        {
            return null;
        }

        PlayerColorSchemeColorFill? fill = color.Fill;
        if (fill is null)
        {
            return null;
        }

        List<PlayerColorSchemeColorFillStop>? colors = fill.Colors;
        if (colors is null)
        {
            return null;
        }

        return colors.FirstOrDefault();
    }

    internal static PlayerColorSchemeColor? FindAccessibilityFocusSchemeColor(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeGroup? group = colorScheme.FindGroup("accessibility");
        if (group is null)
        {
            return null;
        }
        return group.FindColor("focus_rect");
    }

    internal static PlayerColorSchemeColorFillStop? FindAccessibilityFocusSchemeColorFillStop(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeColor? color = colorScheme.FindAccessibilityFocusSchemeColor();
        if (color is null)
        {
            return null;
        }

        PlayerColorSchemeColorFill? fill = color.Fill;
        if (fill is null)
        {
            return null;
        }

        List<PlayerColorSchemeColorFillStop>? colors = fill.Colors;
        if (colors is null)
        {
            return null;
        }

        return colors.FirstOrDefault();
    }

    /// <summary>
    /// Walks "base", then "slide_bg", then its fill and stops, and returns null at whichever level
    /// is missing.
    /// </summary>
    internal static PlayerColorSchemeColorFillStop? FindBackgroundSchemeColorFillStop(this PlayerColorScheme colorScheme)
    {
        PlayerColorSchemeGroup? group = colorScheme.FindGroup("base");
        if (group is null)
        {
            return null;
        }

        PlayerColorSchemeColor? color = group.FindColor("slide_bg");
        if (color is null)
        {
            return null;
        }

        PlayerColorSchemeColorFill? fill = color.Fill;
        if (fill is null)
        {
            return null;
        }

        List<PlayerColorSchemeColorFillStop>? colors = fill.Colors;
        if (colors is null)
        {
            return null;
        }

        return colors.FirstOrDefault();
    }
}
