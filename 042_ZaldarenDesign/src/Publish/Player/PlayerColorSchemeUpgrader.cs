/*
 * Brings an older player color scheme up to the current set of color groups, adding only what is
 * missing. Upgrade first gives the "base" group a "slide_bg" color, then adds an "accessibility"
 * group. For unified schemes it also adds a "settings" group whose palette depends on whether the
 * scheme looks light. Each step checks for an existing entry first, so a second Upgrade on the
 * same scheme adds nothing.
 */
using System.Linq;
namespace Zaldaren.Design.Publish.Player;

public static class PlayerColorSchemeUpgrader
{
    /// <summary>
    /// These are the rotation and alpha written into every fill this class builds, unless a caller
    /// passes another alpha.
    /// </summary>
    private const int DefaultRotation = 90;
    private const int DefaultAlpha = 100;

    public static void Upgrade(PlayerColorScheme scheme)
    {
        AddSlideBackground(scheme);
        AddAccessibilityColorGroup(scheme);

        // The settings group is only specified in the Zaldaren 360 player.
        if (scheme.Theme == "unified")
        {
            AddSettingsColorGroup(scheme);
        }
    }

    /// <summary>
    /// Judges lightness from the first stop of the "bg" color, not "slide_bg", in the "base" group.
    /// Lowercasing the RGB string lets "0xFBFBFB" and "0xfbfbfb" both match. Any missing level, or
    /// a theme other than "unified", gives false.
    /// </summary>
    public static bool GuessIsUnifiedLight(PlayerColorScheme scheme)
    {
        PlayerColorSchemeGroup group = scheme.FindGroup("base");

        if (group is not null && scheme.Theme == "unified")
        {
            PlayerColorSchemeColorFillStop? fill = group.FindColor("bg")?.Fill?.Colors?.FirstOrDefault();
            return fill?.RGB?.ToLowerInvariant() == "0xfbfbfb";
        }
        return false;
    }

    /// <summary>
    /// Builds a color with a single linear fill stop at position 0. Alpha defaults to 100 and is
    /// lowered only for the panel shadows.
    /// </summary>
    private static PlayerColorSchemeColor BuildSimpleColor(string name, string color, int alpha = DefaultAlpha)
    {
        return new PlayerColorSchemeColor
        {
            Name = name,
            Fill = new PlayerColorSchemeColorFill
            {
                Rotation = DefaultRotation,
                Type = "linear",
                Colors =
                [
                    new()
                    {
                        Alpha = alpha,
                        Stop = 0,
                        RGB = color
                    }
                ]
            }
        };
    }

    /// <summary>
    /// An existing "settings" group is left unchanged. Otherwise one of two fixed six-color
    /// palettes is chosen and the new group is appended to scheme.Groups.
    /// </summary>
    private static void AddSettingsColorGroup(PlayerColorScheme scheme)
    {
        PlayerColorSchemeGroup? settingsGroup = scheme.FindGroup("settings");
        if (settingsGroup != null)
        {
            return;
        }

        settingsGroup = new PlayerColorSchemeGroup
        {
            Name = "settings",
            Colors = []
        };

        // The light palette is chosen only when GuessIsUnifiedLight matches the light "bg" value.
        // Any other scheme, including one with no "bg" color, gets the dark palette.
        if (GuessIsUnifiedLight(scheme))
        {
            settingsGroup.Colors.Add(BuildSimpleColor("panel_bg", "0xFFFFFF"));
            // Both palettes use black for the panel shadow and differ only in alpha: 20 here
            // against 40 in the dark palette.
            settingsGroup.Colors.Add(BuildSimpleColor("panel_shadow", "0x000000", 20));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_border", "0x919191"));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_thumb_off", "0x585858"));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_track_on", "0xFFFFFF"));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_track_off", "0xE8E8E8"));
        }
        else
        {
            settingsGroup.Colors.Add(BuildSimpleColor("panel_bg", "0x303030"));
            settingsGroup.Colors.Add(BuildSimpleColor("panel_shadow", "0x000000", 40));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_border", "0x575757"));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_thumb_off", "0xA2A2A2"));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_track_on", "0x4E4E4E"));
            settingsGroup.Colors.Add(BuildSimpleColor("toggle_track_off", "0x303030"));
        }

        scheme.Groups.Add(settingsGroup);
    }

    /// <summary>
    /// An existing "accessibility" group is kept as is. Otherwise a new group holding one
    /// single-stop "focus_rect" color is appended.
    /// </summary>
    private static void AddAccessibilityColorGroup(PlayerColorScheme scheme)
    {
        PlayerColorSchemeGroup? accessibility = scheme.FindGroup("accessibility");
        if (accessibility != null)
        {
            return;
        }

        accessibility = new PlayerColorSchemeGroup
        {
            Name = "accessibility",
            Colors = []
        };

        accessibility.Colors.Add(new()
        {
            Name = "focus_rect",
            Fill = new()
            {
                Rotation = DefaultRotation,
                Type = "linear",
                Colors =
                [
                    new()
                    {
                        Alpha = DefaultAlpha,
                        Stop = 0,
                        RGB = "0xFFFF00"
                    }
                ]
            }
        });

        scheme.Groups.Add(accessibility);
    }

    /// <summary>
    /// Does nothing when the scheme has no "base" group or already has "slide_bg"; otherwise the
    /// new color is appended to "base" through AddColor.
    /// </summary>
    private static void AddSlideBackground(PlayerColorScheme scheme)
    {
        PlayerColorSchemeGroup? baseGroup = scheme.FindGroup("base");

        if (baseGroup != null && PlayerColorScheme.FindColorSchemeColor(baseGroup, "slide_bg") == null)
        {
            var slideBgColor = new PlayerColorSchemeColor
            {
                Name = "slide_bg",
                Fill = new()
                {
                    Type = "linear",
                    Rotation = DefaultRotation
                }
            };

            // When "bg" exists, its fill type, rotation and stops are copied into new stop
            // objects, so later edits to slide_bg stops leave bg untouched. Without "bg", a fixed
            // two-stop gradient from position 0 to 255 is used.
            PlayerColorSchemeColor? bgColor = PlayerColorScheme.FindColorSchemeColor(baseGroup, "bg");
            if (bgColor != null)
            {
                slideBgColor.Fill.Type = bgColor.Fill.Type;
                slideBgColor.Fill.Rotation = bgColor.Fill.Rotation;
                slideBgColor.Fill.Colors = [];
                foreach (PlayerColorSchemeColorFillStop fillStop in bgColor.Fill.Colors)
                {
                    slideBgColor.Fill.Colors.Add(new()
                    {
                        Alpha = fillStop.Alpha,
                        RGB = fillStop.RGB,
                        Stop = fillStop.Stop
                    });
                }
            }
            else
            {
                slideBgColor.Fill.Colors.Add(new() { Alpha = 100, RGB = "0xE9E9E9", Stop = 0 });
                slideBgColor.Fill.Colors.Add(new() { Alpha = 100, RGB = "0xCFCFCF", Stop = 255 });
            }

            baseGroup.AddColor(slideBgColor);
        }
    }
}
