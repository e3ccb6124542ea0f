/*
 * Getters that return a user color for a theme kind and write the chosen value back to that theme.
 * When the stored color has no fill colors, the ifNecessaryResetWith argument replaces it, so a
 * call is not read-only. A call without that argument sets an empty color to null. Background
 * exists only for the custom theme. Any theme kind outside Dark, Light and Custom throws
 * ArgumentOutOfRangeException.
 */
using System;

namespace Zaldaren.Design.Publish.Player
{
    internal static class PlayerCustomColorsExtensions
    {
        /// <summary>
        /// For example, if Dark.Accent has a fill with no colors and X is passed, Dark.Accent
        /// becomes X and X is returned. A later call with no argument returns X if X has colors.
        /// </summary>
        public static PlayerColorSchemeColor GetUserAccentColor(this PlayerCustomColors playerDataCustomColors, PlayerThemeKind themeKind, PlayerColorSchemeColor ifNecessaryResetWith = null)
        {
            switch (themeKind)
            {
                case PlayerThemeKind.Dark:
                    return playerDataCustomColors.Dark.Accent = Either(playerDataCustomColors.Dark.Accent, ifNecessaryResetWith);
                case PlayerThemeKind.Light:
                    return playerDataCustomColors.Light.Accent = Either(playerDataCustomColors.Light.Accent, ifNecessaryResetWith);
                case PlayerThemeKind.Custom:
                    return playerDataCustomColors.Custom.Accent = Either(playerDataCustomColors.Custom.Accent, ifNecessaryResetWith);
                default:
                    throw new ArgumentOutOfRangeException(nameof(themeKind), themeKind, null);
            }
        }
        /// <summary>
        /// Follows the same rule as GetUserAccentColor, for the primary focus color.
        /// </summary>
        public static PlayerColorSchemeColor GetUserAccessibilityFocusColor(this PlayerCustomColors playerDataCustomColors, PlayerThemeKind themeKind, PlayerColorSchemeColor ifNecessaryResetWith = null)
        {
            switch (themeKind)
            {
                case PlayerThemeKind.Dark:
                    return playerDataCustomColors.Dark.AccessibilityFocus = Either(playerDataCustomColors.Dark.AccessibilityFocus, ifNecessaryResetWith);
                case PlayerThemeKind.Light:
                    return playerDataCustomColors.Light.AccessibilityFocus = Either(playerDataCustomColors.Light.AccessibilityFocus, ifNecessaryResetWith);
                case PlayerThemeKind.Custom:
                    return playerDataCustomColors.Custom.AccessibilityFocus = Either(playerDataCustomColors.Custom.AccessibilityFocus, ifNecessaryResetWith);
                default:
                    throw new ArgumentOutOfRangeException(nameof(themeKind), themeKind, null);
            }
        }

        /// <summary>
        /// Follows the same rule, for the secondary focus color.
        /// </summary>
        public static PlayerColorSchemeColor GetUserSecondaryAccessibilityFocusColor(this PlayerCustomColors playerDataCustomColors, PlayerThemeKind themeKind, PlayerColorSchemeColor ifNecessaryResetWith = null)
        {
            switch (themeKind)
            {
                case PlayerThemeKind.Dark:
                    return playerDataCustomColors.Dark.AccessibilityFocusSecondary = Either(playerDataCustomColors.Dark.AccessibilityFocusSecondary, ifNecessaryResetWith);
                case PlayerThemeKind.Light:
                    return playerDataCustomColors.Light.AccessibilityFocusSecondary = Either(playerDataCustomColors.Light.AccessibilityFocusSecondary, ifNecessaryResetWith);
                case PlayerThemeKind.Custom:
                    return playerDataCustomColors.Custom.AccessibilityFocusSecondary = Either(playerDataCustomColors.Custom.AccessibilityFocusSecondary, ifNecessaryResetWith);
                default:
                    throw new ArgumentOutOfRangeException(nameof(themeKind), themeKind, null);
            }
        }

        /// <summary>
        /// Dark and Light return null, ignore the fallback and change nothing; only Custom reads
        /// and may overwrite Background.
        /// </summary>
        public static PlayerColorSchemeColor GetUserBackgroundColor(this PlayerCustomColors playerDataCustomColors, PlayerThemeKind themeKind, PlayerColorSchemeColor ifNecessaryResetWith = null)
        {
            switch (themeKind)
            {
                case PlayerThemeKind.Dark:
                    return null;
                case PlayerThemeKind.Light:
                    return null;
                case PlayerThemeKind.Custom:
                    return playerDataCustomColors.Custom.Background = Either(playerDataCustomColors.Custom.Background, ifNecessaryResetWith);
                default:
                    throw new ArgumentOutOfRangeException(nameof(themeKind), themeKind, null);
            }
        }

        /// <summary>
        /// Follows the same rule as GetUserAccentColor, for the page background of each theme.
        /// </summary>
        public static PlayerColorSchemeColor GetUserPageBackgroundColor(this PlayerCustomColors playerDataCustomColors, PlayerThemeKind themeKind, PlayerColorSchemeColor ifNecessaryResetWith = null)
        {
            switch (themeKind)
            {
                case PlayerThemeKind.Dark:
                    return playerDataCustomColors.Dark.PageBackground = Either(playerDataCustomColors.Dark.PageBackground, ifNecessaryResetWith);
                case PlayerThemeKind.Light:
                    return playerDataCustomColors.Light.PageBackground = Either(playerDataCustomColors.Light.PageBackground, ifNecessaryResetWith);
                case PlayerThemeKind.Custom:
                    return playerDataCustomColors.Custom.PageBackground = Either(playerDataCustomColors.Custom.PageBackground, ifNecessaryResetWith);
                default:
                    throw new ArgumentOutOfRangeException(nameof(themeKind), themeKind, null);
            }
        }

        /// <summary>
        /// Keeps first only when it is non-null, has a non-null Fill and that Fill has colors.
        /// Otherwise it returns second, even when second is null or also empty. A null first stops
        /// at the null-conditional, so Fill is never dereferenced on null.
        /// </summary>
        private static PlayerColorSchemeColor Either(PlayerColorSchemeColor first, PlayerColorSchemeColor second)
        {
            if (first?.Fill == null || !first.Fill.HasColors())
            {
                return second;
            }
            return first;
        }
    }
}
