/*
 * Produces a finished player color scheme by filling a ColorSchemeBuilder, constructed from the
 * original scheme, with a light or dark template of named colors. Build settles the theme kind
 * first: an explicit kind wins, and otherwise the original scheme's lightness decides. It then
 * gathers up to five optional colors, taken either from the user's custom colors or straight from
 * the original scheme's fill stops, and passes them to the template for that kind. Any option left
 * null falls back to that template's default color. A custom theme fills in its own background
 * defaults and then reuses the dark or light template, depending on its background.
 */
using System;
using System.Drawing;
using Zaldaren.Drawing;
using Zaldaren.Design.Drawing;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// Holds the inputs from construction and keeps no other state, so each Build call creates
    /// fresh options and a fresh ColorSchemeBuilder.
    /// </summary>
    internal sealed class UnifiedColorSchemeBuilder
    {
        /// <summary>
        /// Used twice: it supplies colors or legacy hints for the options, and it is the scheme
        /// every ColorSchemeBuilder in BuildLight and BuildDark is constructed from.
        /// </summary>
        private readonly PlayerColorScheme originalColorScheme;

        /// <summary>
        /// Both playerCustomColors and themeKind may be null, and each null changes the path Build
        /// takes: no custom colors means the options come from the original scheme, and no kind
        /// means the kind is guessed from it.
        /// </summary>
        public UnifiedColorSchemeBuilder(
            PlayerColorScheme originalColorScheme,
            PlayerCustomColors playerCustomColors,
            PlayerThemeKind? themeKind)
        {
            this.originalColorScheme = originalColorScheme;
            this.playerCustomColors = playerCustomColors;
            this.themeKind = themeKind;
        }

        /// <summary>
        /// Options are built for the resolved kind, not for the kind passed in, so a guessed Light
        /// or Dark also steers which per-theme user colors are read.
        /// </summary>
        public PlayerColorScheme Build()
        {
            // The local shadows the field. For example, a null field with a light original scheme
            // gives Light, and BuildLight then runs.
            var themeKind = this.themeKind ?? GuessThemeKind(originalColorScheme);
            // When playerCustomColors is null the theme kind plays no part in the options, because
            // the scheme-only overload reads just the accent and focus fill stops.
            var options = playerCustomColors is null
                ? BuildOptions(originalColorScheme)
                : BuildOptions(playerCustomColors, originalColorScheme, themeKind);

            // The parentheses make .Build() apply to whichever template builder the switch
            // returns. Any enum value outside the three handled kinds throws
            // ArgumentOutOfRangeException before any color is written.
            var playerColorScheme = (themeKind switch
            {
                PlayerThemeKind.Light => BuildLight(options),
                PlayerThemeKind.Dark => BuildDark(options),
                PlayerThemeKind.Custom => BuildCustom(options),
                _ => throw new ArgumentOutOfRangeException(),
            }).Build();
            return playerColorScheme;
        }

        /// <summary>
        /// Returns only Light or Dark, never Custom, so BuildCustom is reached only when Custom was
        /// passed in explicitly.
        /// </summary>
        private static PlayerThemeKind GuessThemeKind(PlayerColorScheme colorScheme)
        {
            return colorScheme.IsLightScheme() ? PlayerThemeKind.Light : PlayerThemeKind.Dark;
        }

        /// <summary>
        /// Reads each of the five options from the user's custom colors for the given theme kind,
        /// and converts each result that is present into a Color.
        /// </summary>
        private static SchemeOptions BuildOptions(PlayerCustomColors customColors, PlayerColorScheme originalColorScheme, PlayerThemeKind themeKind)
        {
            // When the original scheme still uses the default accent, null is passed as the legacy
            // value. Otherwise the accent scheme color found in the original scheme goes to
            // GetUserAccentColor alongside the theme kind.
            var legacyAccentColor = originalColorScheme.IsDefaultAccent() ? null : originalColorScheme.FindAccentSchemeColor();
            // This follows the same rule as the accent. A default focus color in the original
            // scheme yields a null legacy value for GetUserAccessibilityFocusColor.
            var legacyFocusColor = originalColorScheme.IsDefaultFocusColor() ? null : originalColorScheme.FindAccessibilityFocusSchemeColor();

            // Each getter that returns null leaves its option null through ?.ToColor(), and the
            // template later substitutes its default. The secondary focus, background and page
            // background are read without any legacy value from the original scheme.
            return new SchemeOptions
            {
                accent = customColors.GetUserAccentColor(themeKind, legacyAccentColor)?.ToColor(),
                accessibilityFocus = customColors.GetUserAccessibilityFocusColor(themeKind, legacyFocusColor)?.ToColor(),
                accessibilityFocusSecondary = customColors.GetUserSecondaryAccessibilityFocusColor(themeKind)?.ToColor(),
                background = customColors.GetUserBackgroundColor(themeKind)?.ToColor(),
                pageBackground = customColors.GetUserPageBackgroundColor(themeKind)?.ToColor(),
            };
        }

        /// <summary>
        /// Sets only the accent and the primary focus, each from the RGB of the matching fill stop
        /// when one is found. The secondary focus, background and page background stay null, so
        /// with no user colors they always take the template defaults. For example, a scheme
        /// without an accent fill stop yields a light accent of 0x4893b8.
        /// </summary>
        private static SchemeOptions BuildOptions(PlayerColorScheme scheme)
        {
            return new SchemeOptions
            {
                accent = scheme.FindAccentSchemeColorFillStop()?.RGB.ToColor(),
                accessibilityFocus = scheme.FindAccessibilityFocusSchemeColorFillStop()?.RGB.ToColor(),
            };
        }

        /// <summary>
        /// Resolves the input colors against the light defaults, derives the shaded colors from the
        /// background, and records one value for each named color into a builder. It returns the
        /// builder unbuilt; Build calls Build() on it.
        /// </summary>
        private IColorSchemeBuilder BuildLight(SchemeOptions options)
        {
            var background = options.background ?? DefaultLightColors.Background;
            var accent = options.accent ?? DefaultLightColors.Accent;
            var accessibilityFocus = options.accessibilityFocus ?? DefaultLightColors.AccessibilityFocus;
            var accessibilityFocusSecondary = options.accessibilityFocusSecondary ?? DefaultLightColors.AccessibilityFocusSecondary;
            // The element and inactive element colors never come from options. Users can change
            // the background, accent and focus colors, but not the text and icon shades.
            var elementColor = DefaultLightColors.Element;
            var inactiveElementColor = DefaultLightColors.InactiveElement;

            // The panel shade comes from the background through a luminance offset of -2000. A
            // user background therefore carries through to every panel, menu and tab background
            // set from backgroundLight below.
            var backgroundLight = background.ApplyLuminanceOffset(new LuminanceOffset {Value = -2000});
            // In the light template the divider color is the panel shade itself. BuildDark instead
            // offsets it again, so the divider rule differs between the two templates.
            var divaColor = backgroundLight;
            // The offsets chain: the toggle track's off color is offset by -6500 from
            // backgroundLight, which was already offset from the background. A change to the
            // background or to the first offset therefore moves this color as well.
            var toggleTrackOffColor = backgroundLight.ApplyLuminanceOffset(new LuminanceOffset {Value = -6500});
            var pageBackground = options.pageBackground ?? DefaultLightColors.PageBackground;

            // A new builder is created on each call, so nothing recorded here carries over into a
            // later Build or into BuildDark.
            var builder = new ColorSchemeBuilder(originalColorScheme);
            // Colors are recorded under the group most recently opened in the chain. Values come
            // from the derived or resolved locals via Value, or from fixed hex strings or byte
            // components via Rgb. The light and dark templates name the same groups and keys in
            // the same order, so a key added to one template is missing from the other until it is
            // added there too.
            builder
                .Group("accessibility")
                    .Color("focus_rect").Value(accessibilityFocus)
                    .Color("focus_rect_secondary").Value(accessibilityFocusSecondary)
                .Group("HTML")
                    .Color("htmlpage_bg_color").Value(pageBackground)
                    .Color("preloader").Rgb("0x8c8c8c")
                .LegacyGroup("infopanel")
                    .Color("link_text").Value(inactiveElementColor)
                    .Color("link_hover").Rgb("0xffffff")
                    .Color("shadow").Rgb("0x000000", 0)
                    .Color("bg").Rgb("0xffffff")
                    .Color("name_text").Rgb("0x444444")
                    .Color("title_text").Rgb("0x999999")
                    .LegacyGroup("infopanelpopup")
                        .Color("link_text").Rgb("0xff0000")
                        .Color("link_hover").Rgb("0xffffff")
                        .Color("bg").Rgb("0x000000", 0)
                        .Color("shadow").Rgb("0x000000", 0)
                        .Color("name_text").Rgb("0xffffff")
                        .Color("bio_text").Value(inactiveElementColor)
                .Group("timer")
                    .Color("duration").Rgb("0xdcdcdc")
                    .Color("elapsed").Rgb("0xfee347")
                    .Color("stroke").Rgb("0xc7c7c7")
                    .Color("inner").Rgb("0xffffff")
                    .Color("text").Value(inactiveElementColor)
                .Group("window")
                    .Color("text").Rgb("0x464646")
                    .Color("btn_text").Rgb("0x464646")
                    .Color("inner").Rgb("0x316300")
                    .Color("bg").Value(backgroundLight)
                    .Color("diva").Rgb("0x000000", 0)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("shadow").Rgb("0x000000", 20)
                    .LegacyColor("border").Value(divaColor)
                    .Color("separator").Rgb("0x464646")
                    .Color("selected_border").Rgb("0x464646")
                .Group("editor") // in-player editor
                    .Color("slide_text").Rgb("0xffffff")
                    .Color("html_text").Rgb("0x464646")
                    .Color("btn_text_shadow").Rgb("0x000000", 0)
                    .Color("btn_text").Rgb("0xffffff")
                    .Color("btn_border").Rgb("0x214400")
                    .Color("btn_hover").Rgb("0x428e00")
                    .Color("btn_down").Rgb("0x2e5d00")
                    .Color("btn_bg").Rgb("0x3c7c00")
                .Group("listitem")
                    .Color("scene_text").Rgb("0x2c2f30")
                    .LegacyColor("selected_text")
                    .LegacyColor("shadow")
                    .LegacyColor("selected")
                    .Color("text").Rgb("0x464646")
                    .Color("viewed").Rgb("0x464646")
                    .Color("hover").Rgb(0x00, 0x00, 0x00, 5)
                    .LegacyColor("lines")
                    .Color("selected_hover_border").Rgb("0x8e8f8e")
                .Group("glossary")
                    .LegacyColor("selected_text").Rgb("0xffffff")
                    .LegacyColor("selected").Rgb("0xffffff")
                    .Color("text").Rgb("0x464646")
                    .LegacyColor("hover").Rgb("0x464646")
                    .Color("heading_text").Rgb("0x2c2f30")
                    .Color("diva").Rgb("0x000000", 0)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("divc").Rgb("0x000000", 0)
                    .Color("bg").Rgb("0x000000", 0)
                .Group("notes")
                    .Color("text").Rgb("0x464646")
                .Group("resource")
                    .Color("separator").Rgb("0x000000", 0)
                    .Color("hover").Rgb(0x00, 0x00, 0x00, 5)
                .Group("outline")
                    .Color("search_hover").Rgb("0x000000", 0)
                    .LegacyColor("search_text").Rgb("0x2d2d2d")
                    .Color("divc").Rgb("0x000000", 0)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("diva").Rgb("0x000000", 0)
                .Group("transcript")
                    .Color("heading_text").Rgb("0xffffff")
                    .Color("div").Rgb("0x000000", 0)
                .Group("tabs")
                    .Color("shadow").Rgb("0x000000", 0)
                    .Color("hover").Value(elementColor)
                    .Color("selected").Value(elementColor)
                    .LegacyColor("text").Value(inactiveElementColor)
                    .Color("bg").Rgb("0x000000", 0)
                    .Color("panel_bg").Value(backgroundLight)
                    .Color("bottom_border").Rgb("0x8e8f8e")
                .Group("seekcontrol")
                    .LegacyColor("btn_icon_color").Rgb("0x8c8c8c")
                    .Color("seek_position").Rgb("0xffffff", 60)
                    .Color("seek_bg").Rgb("0x8e8f8e")
                    .Color("seek_border").Rgb("0x000000", 0)
                    .Color("border").Rgb("0x000000", 0)
                    .Color("bg").Rgb("0x000000", 0)
                    .LegacyColor("btn_icon_hover").Rgb("0xffffff")
                    .LegacyColor("btn_icon_shadow").Rgb("0x000000", 0)
                .Group("searchinput")
                    .Color("text_active").Rgb("0x2c2f30")
                    .Color("bg_active").Rgb("0x292929")
                    .Color("search_text").Rgb("0x464646")
                    .Color("hover_glow").Rgb("0x457e13", 0)
                    .Color("button_hover").Rgb("0x3f8500")
                    .Color("icon").Value(inactiveElementColor)
                    .Color("border").Rgb("0x000000", 0)
                    .Color("outer_border").Rgb("0x8e8f8e")
                    .Color("bg").Rgb(0x00, 0x00, 0x00, 5)
                    .Color("bg_in_tab").Rgb("0xeaeaea")
                .Group("scrollarea")
                    .LegacyColor("detailb").Rgb("0x6aa242")
                    .LegacyColor("detaila").Rgb("0x2a5400")
                    .LegacyColor("shadow").Rgb("0x275000")
                    .LegacyColor("icons").Rgb("0xffffff")
                    .LegacyColor("button_border").Rgb("0x2a5500")
                    .LegacyColor("button_inner").Rgb("0x4b8a16")
                    .Color("button_bg").Value(inactiveElementColor, 80)
                    .Color("button_bg_hover").Value(inactiveElementColor, 80)
                    .LegacyColor("border").Rgb("0x479901")
                    .LegacyColor("bg").Fill(0).Rgb("0x366f00")
                .Group("menu")
                    .Color("shadow").Rgb("0x000000", 0)
                    .Color("bg").Value(backgroundLight)
                    .LegacyColor("generic_shadow").Rgb(0x37, 0x37, 0x37, 0x4d)
                    .Color("right_shadow").Fill(0).Rgb("0x000000", 0).Rgb("0x000000", 1, 0x59).Rgb("0x000000", 6, 0xff)
                    .Color("border").Value(divaColor)
                .Group("logo")
                    .Color("shadow").Rgb("0x254b00")
                    .Color("bg").Rgb("0xffffff", 0)
                .LegacyGroup("checkbox")
                    .Color("hover").Rgb("0xafdd82")
                    .Color("text").Rgb("0xffffff")
                    .Color("check").Rgb("0x2bc400")
                    .Color("bg").Rgb("0xffffff")
                    .Color("border").Rgb("0x2a5300")
                .Group("button")
                    .Color("btn_icon_color").Value(inactiveElementColor)
                    .Color("btn_text_shadow").Rgb("0x000000", 0)
                    .Color("btn_text").Value(inactiveElementColor)
                    .Color("btn_border").Rgb("0x000000", 0)
                    .Color("btn_hover").Value(elementColor)
                    .Color("btn_down").Rgb("0x000000", 0)
                    .Color("btn_bg").Rgb("0x000000", 0)
                    .Color("btn_glow").Rgb("0x000000", 0)
                    .Color("btn_on_dark_background").Rgb("0xbabbba")
                    .Color("btn_on_dark_background_hover").Rgb("0xf8f8f8")
                .Group("base")
                    .Color("brandhighlight").Value(accent)
                    .Color("brandhighlight_secondary").Value(accent)
                    .Color("text").Value(inactiveElementColor)
                    .LegacyColor("text_hover").Value(elementColor)
                    .LegacyColor("text_selected").Value(elementColor)
                    .Color("diva").Value(divaColor)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("menu_shade").Value(backgroundLight)
                    .Color("border").Value(background, 0)
                    .Color("bg").Value(background)
                    .Color("slide_bg").Value(background)
                    .Color("overlay_message").Rgb("0x000000", 85)
                    .Color("selected_bg").Rgb(0x00, 0x00, 0x00, 5)
                    .LegacyColor("selected_border").Rgb("0x8e8f8e")
                    .Color("separator").Rgb("0x8e8f8e")
                    .Color("control_border").Rgb("0x8e8f8e")
                .Group("settings")
                    .Color("panel_bg").Value(backgroundLight)
                    .LegacyColor("panel_shadow").Rgb(0x0, 0x0, 0x0, 0x23)
                    .Color("toggle_border").Rgb("0x919191")
                    .Color("toggle_thumb_off").Value(inactiveElementColor)
                    .Color("toggle_track_on").Value(accent, 30)
                    .Color("toggle_track_off").Value(toggleTrackOffColor)
                    .Color("toggle_label").Rgb("0x464646")
                    .Color("settings_border_color").Value(divaColor)
                .Group("volume")
                    .Color("panel_bg").Value(backgroundLight)
                    .LegacyColor("thumb_border").Rgb("0x2b5500")
                    .LegacyColor("thumb_inner").Rgb("0x2b5500")
                    .LegacyColor("thumb_bg").Rgb("0xffffff")
                    .LegacyColor("slider_border").Rgb("0x428c01")
                    .Color("slider_bg").Fill(0).Rgb("0x8e8f8e")
                    .LegacyColor("slider_shadow").Rgb("0x000000", 20)
                    .Color("volume_border_color").Value(divaColor);
            // The builder goes back as IColorSchemeBuilder, so all three template methods can
            // share one switch in Build.
            return builder;
        }

        /// <summary>
        /// This mirrors BuildLight with the dark defaults and different fixed values. Only the
        /// resolved background, accent and focus colors come from options, and missing ones fall
        /// back to DefaultDarkColors.
        /// </summary>
        private IColorSchemeBuilder BuildDark(SchemeOptions options)
        {
            var background = options.background ?? DefaultDarkColors.Background;
            var accent = options.accent ?? DefaultDarkColors.Accent;
            var accessibilityFocus = options.accessibilityFocus ?? DefaultDarkColors.AccessibilityFocus;
            var accessibilityFocusSecondary = options.accessibilityFocusSecondary ?? DefaultDarkColors.AccessibilityFocusSecondary;
            var elementColor = DefaultDarkColors.Element;
            var inactiveElementColor = DefaultDarkColors.InactiveElement;

            // The dark panel shade takes a luminance offset of -2600 from the background, where
            // the light template uses -2000.
            var backgroundLight = background.ApplyLuminanceOffset(new LuminanceOffset {Value = -2600});
            // Unlike the light template, dividers and borders are offset by +14000 from the panel
            // shade. This keeps them distinct from backgroundLight rather than equal to it.
            var divaColor = backgroundLight.ApplyLuminanceOffset(new LuminanceOffset {Value = 14000});
            // The page background is the only option besides the background, accent and two focus
            // colors that reaches the dark template, and it falls back to 0x282828.
            var pageBackground = options.pageBackground ?? DefaultDarkColors.PageBackground;

            var builder = new ColorSchemeBuilder(originalColorScheme);
            builder
                .Group("accessibility")
                    .Color("focus_rect").Value(accessibilityFocus)
                    .Color("focus_rect_secondary").Value(accessibilityFocusSecondary)
                .Group("HTML")
                    .Color("htmlpage_bg_color").Value(pageBackground)
                    .Color("preloader").Rgb("0xffffff")
                .LegacyGroup("infopanel")
                    .Color("link_text").Value(inactiveElementColor)
                    .Color("link_hover").Rgb("0xffffff")
                    .Color("shadow").Rgb("0x000000", 0)
                    .Color("bg").Rgb("0xffffff")
                    .Color("name_text").Rgb("0x444444")
                    .Color("title_text").Rgb("0x999999")
                    .LegacyGroup("infopanelpopup")
                        .Color("link_text").Rgb("0xff0000")
                        .Color("link_hover").Rgb("0xffffff")
                        .Color("bg").Rgb("0x000000", 0)
                        .Color("shadow").Rgb("0x000000", 0)
                        .Color("name_text").Rgb("0xffffff")
                        .Color("bio_text").Value(inactiveElementColor)
                .Group("timer")
                    .Color("duration").Rgb("0x3c3c3c")
                    .Color("elapsed").Rgb("0xfee347")
                    .Color("stroke").Rgb("0xc7c7c7")
                    .Color("inner").Rgb("0xffffff")
                    .Color("text").Value(inactiveElementColor)
                .Group("window")
                    .Color("text").Rgb("0xf8f8f8")
                    .Color("btn_text").Rgb("0xf8f8f8")
                    .Color("inner").Rgb("0x316300", 0)
                    .Color("bg").Value(backgroundLight)
                    .Color("diva").Rgb("0x4e4e4e")
                    .Color("divb").Rgb("0x4e4e4e", 0)
                    .Color("shadow").Rgb("0x000000", 20)
                    .LegacyColor("border").Value(divaColor)
                    .Color("separator").Rgb("0xffffff")
                    .Color("selected_border").Rgb("0xffffff")
                .Group("editor") // in-player editor
                    .Color("slide_text").Rgb("0xe2e2e2")
                    .Color("html_text").Rgb("0xbabbba")
                    .Color("btn_text_shadow").Rgb("0x000000", 0)
                    .Color("btn_text").Rgb("0xffffff")
                    .Color("btn_border").Rgb("0xd3d3d3")
                    .Color("btn_hover").Rgb("0x444444")
                    .Color("btn_down").Rgb("0x444444")
                    .Color("btn_bg").Rgb("0x222222")
                .Group("listitem")
                    .Color("scene_text").Rgb("0xf8f8f8")
                    .LegacyColor("selected_text")
                    .LegacyColor("shadow")
                    .LegacyColor("selected")
                    .Color("text").Rgb("0xbabbba")
                    .Color("viewed").Rgb("0xbabbba")
                    .Color("hover").Rgb(0xff, 0xff, 0xff, 6)
                    .LegacyColor("lines")
                    .Color("selected_hover_border").Rgb("0x6c6c6c")
                .Group("glossary")
                    .LegacyColor("selected_text").Rgb("0xffffff")
                    .LegacyColor("selected").Rgb("0xffffff")
                    .Color("text").Rgb("0xbabbba")
                    .LegacyColor("hover").Rgb("0xbabbba")
                    .Color("heading_text").Rgb("0xf8f8f8")
                    .Color("diva").Rgb("0x000000", 0)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("divc").Rgb("0x000000", 0)
                    .Color("bg").Rgb("0x000000", 0)
                .Group("notes")
                    .Color("text").Rgb("0xbabbba")
                .Group("resource")
                    .Color("separator").Rgb("0x000000", 0)
                    .Color("hover").Rgb(0xff, 0xff, 0xff, 6)
                .Group("outline")
                    .Color("search_hover").Rgb("0x000000", 0)
                    .LegacyColor("search_text").Rgb("0x2d2d2d")
                    .Color("divc").Rgb("0x000000", 0)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("diva").Rgb("0x000000", 0)
                .Group("transcript")
                    .Color("heading_text").Rgb("0xffffff")
                    .Color("div").Rgb("0x000000", 0)
                .Group("tabs")
                    .Color("shadow").Rgb("0x000000", 0)
                    .Color("hover").Value(elementColor)
                    .Color("selected").Value(elementColor)
                    .LegacyColor("text").Value(inactiveElementColor)
                    .Color("bg").Rgb("0x000000", 0)
                    .Color("panel_bg").Value(backgroundLight)
                    .Color("bottom_border").Rgb("0x6c6c6c")
                .Group("seekcontrol")
                    .LegacyColor("btn_icon_color").Rgb("0xb4b4b4")
                    .Color("seek_position").Rgb("0xffffff", 60)
                    .Color("seek_bg").Rgb("0x6c6c6c")
                    .Color("seek_border").Rgb("0x000000", 0)
                    .Color("border").Rgb("0x000000", 0)
                    .Color("bg").Rgb("0x000000", 0)
                    .LegacyColor("btn_icon_hover").Rgb("0xffffff")
                    .LegacyColor("btn_icon_shadow").Rgb("0x000000", 0)
                .Group("searchinput")
                    .Color("text_active").Rgb("0xf8f8f8")
                    .Color("bg_active").Rgb("0x292929")
                    .Color("search_text").Rgb("0xbabbba")
                    .Color("hover_glow").Rgb("0x457e13", 0)
                    .Color("button_hover").Rgb("0x3f8500")
                    .Color("icon").Value(inactiveElementColor)
                    .Color("border").Rgb("0x000000", 0)
                    .Color("outer_border").Rgb("0x6c6c6c")
                    .Color("bg").Rgb(0xff, 0xff, 0xff, 6)
                    .Color("bg_in_tab").Rgb("0x545454")
                .Group("scrollarea")
                    .LegacyColor("detailb").Rgb("0x6aa242")
                    .LegacyColor("detaila").Rgb("0x2a5400")
                    .LegacyColor("shadow").Rgb("0x275000")
                    .LegacyColor("icons").Rgb("0xffffff")
                    .LegacyColor("button_border").Rgb("0x2a5500")
                    .LegacyColor("button_inner").Rgb("0x4b8a16")
                    .Color("button_bg").Rgb(0xb3, 0xb4, 0xb3, 75)
                    .Color("button_bg_hover").Rgb(0xb3, 0xb4, 0xb3, 75)
                    .LegacyColor("border").Rgb("0x479901")
                    .LegacyColor("bg").Fill(0).Rgb("0x366f00")
                .Group("menu")
                    .Color("shadow").Rgb("0x000000", 0)
                    .Color("bg").Value(backgroundLight)
                    .LegacyColor("generic_shadow").Rgb("0x000000", 94)
                    .Color("right_shadow").Fill(0).Rgb("0x000000", 0).Rgb("0x000000", 30, 0xff)
                    .Color("border").Value(divaColor)
                .Group("logo")
                    .Color("shadow").Rgb("0x254b00")
                    .Color("bg").Rgb("0xffffff", 0)
                .LegacyGroup("checkbox")
                    .Color("hover").Rgb("0xafdd82")
                    .Color("text").Rgb("0xffffff")
                    .Color("check").Rgb("0x2bc400")
                    .Color("bg").Rgb("0xffffff")
                    .Color("border").Rgb("0x2a5300")
                .Group("button")
                    .Color("btn_icon_color").Value(inactiveElementColor)
                    .Color("btn_text_shadow").Rgb("0x000000", 0)
                    .Color("btn_text").Value(inactiveElementColor)
                    .Color("btn_border").Rgb("0x000000", 0)
                    .Color("btn_hover").Value(elementColor)
                    .Color("btn_down").Rgb("0x000000", 0)
                    .Color("btn_bg").Rgb("0x000000", 0)
                    .Color("btn_glow").Rgb("0x000000", 0)
                    .Color("btn_on_dark_background").Rgb("0xbabbba")
                    .Color("btn_on_dark_background_hover").Rgb("0xf8f8f8")
                .Group("base")
                    .Color("brandhighlight").Value(accent)
                    .Color("brandhighlight_secondary").Rgb("0xffffff")
                    .Color("text").Value(inactiveElementColor)
                    .LegacyColor("text_hover").Value(elementColor)
                    .LegacyColor("text_selected").Value(elementColor)
                    .Color("diva").Value(divaColor)
                    .Color("divb").Rgb("0x000000", 0)
                    .Color("menu_shade").Value(backgroundLight)
                    .Color("border").Value(background)
                    .Color("bg").Value(background)
                    .Color("slide_bg").Value(background)
                    .Color("overlay_message").Rgb("0x000000", 85)
                    .Color("selected_bg").Rgb(0xff, 0xff, 0xff, 6)
                    .LegacyColor("selected_border").Rgb("0x6c6c6c")
                    .Color("separator").Rgb("0x454545")
                    .Color("control_border").Rgb("0x6c6c6c")
                .Group("settings")
                    .Color("panel_bg").Value(backgroundLight)
                    .LegacyColor("panel_shadow").Rgb(0x00, 0x00, 0x00, 35)
                    .Color("toggle_border").Rgb("0x7c7c7c")
                    .Color("toggle_thumb_off").Rgb("0xa2a2a2")
                    .Color("toggle_track_on").Value(accent)
                    .Color("toggle_track_off").Rgb("0xffffff", 10)
                    .Color("toggle_label").Rgb("0xbabbba")
                    .Color("settings_border_color").Value(divaColor)
                .Group("volume")
                    .Color("panel_bg").Value(backgroundLight)
                    .LegacyColor("thumb_border").Rgb("0x2b5500")
                    .LegacyColor("thumb_inner").Rgb("0x2b5500")
                    .LegacyColor("thumb_bg").Rgb("0xffffff")
                    .LegacyColor("slider_border").Rgb("0x428c01")
                    .Color("slider_bg").Fill(0).Rgb("0x6c6c6c")
                    .LegacyColor("slider_shadow").Rgb("0x000000", 40)
                    .Color("volume_border_color").Value(divaColor);
            // As in BuildLight, Build calls Build() on the returned builder, not this method.
            return builder;
        }

        /// <summary>
        /// Writes defaults into the options object it was handed, which Build created for this one
        /// call. Only the background and page background get custom defaults; the accent and focus
        /// colors still fall back through whichever template is chosen.
        /// </summary>
        private IColorSchemeBuilder BuildCustom(SchemeOptions options)
        {
            // This has to run before the contrast test below, which reads options.background.Value
            // and would throw on a null background.
            options.background ??= DefaultCustomColors.Background;
            options.pageBackground ??= DefaultCustomColors.PageBackground;
            
            // The background, whether set by the user or defaulted to 0x254061, alone decides the
            // template. A background judged dark by contrast ratio gets every dark-template color
            // and default, and any other background gets the light ones.
            return options.background.Value.IsDarkBasedOnContrastRatio()
                ? BuildDark(options)
                : BuildLight(options);
        }
        
        /// <summary>
        /// A null value selects the options overload that reads only the original scheme. A
        /// non-null value makes the user's per-theme colors the source of all five options.
        /// </summary>
        private readonly PlayerCustomColors playerCustomColors;
        /// <summary>
        /// A null value defers the kind to GetUserThemeKind's light check in Build.
        /// </summary>
        private readonly PlayerThemeKind? themeKind;

        /// <summary>
        /// Each property parses its hex string again on every read and returns a new Color. These
        /// defaults apply only where the matching option is null.
        /// </summary>
        internal static class DefaultDarkColors
        {
            public static Color Background => "0x282828".ToColor();
            public static Color PageBackground => "0x282828".ToColor();
            public static Color Accent => "0x4fbdf4".ToColor();
            /// <summary>
            /// The primary and secondary focus defaults are identical in the dark and light sets,
            /// so the focus colors do not change with the theme unless the user sets them.
            /// </summary>
            public static Color AccessibilityFocus => "0xffff00".ToColor();
            public static Color AccessibilityFocusSecondary => "0x002060".ToColor();
            public static Color InactiveElement => "0xbabbba".ToColor();
            public static Color Element => "0xf8f8f8".ToColor();
        }

        /// <summary>
        /// These are the fallbacks for the light template. BuildCustom also reaches them for any
        /// custom background not judged dark.
        /// </summary>
        internal static class DefaultLightColors
        {
            public static Color Background => "0xffffff".ToColor();
            public static Color PageBackground => "0xffffff".ToColor();
            public static Color Accent => "0x4893b8".ToColor();
            public static Color AccessibilityFocus => "0xffff00".ToColor();
            public static Color AccessibilityFocusSecondary => "0x002060".ToColor();
            /// <summary>
            /// The inactive element and element colors are read directly by BuildLight, never
            /// through options. Changing them here changes text, icon and hover colors in every
            /// light scheme.
            /// </summary>
            public static Color InactiveElement => "0x585858".ToColor();
            public static Color Element => "0x272b2c".ToColor();
        }

        /// <summary>
        /// Only the background colors are defined here, because BuildCustom borrows every other
        /// default from the dark or light set it selects.
        /// </summary>
        internal static class DefaultCustomColors
        {
            public static Color Background => "0x254061".ToColor();
            public static Color PageBackground => "0x254061".ToColor();
        }

        /// <summary>
        /// Each null field means the template's default color applies. The fields are mutable
        /// because BuildCustom fills the background fields in place after the options are built.
        /// </summary>
        private sealed class SchemeOptions
        {
            public Color? accent;
            public Color? accessibilityFocus;
            public Color? accessibilityFocusSecondary;
            public Color? background;
            public Color? pageBackground;
        }
    }
}
