/*
 * Turns a color scheme into CSS custom properties. Transform puts the plain colors of every group
 * into one variable rule for the scheme's selector. It then adds values made by dedicated steps:
 * the first and last timer gradient stops, one or two focus colors, panel borders with a fallback
 * fill, and a menu shadow gradient. The plain pass skips the pairs in DedicatedColors, so only
 * those steps can write them. TransformSlideButtonColors builds a separate rule for each matching
 * button group, and all of its variables use the slide-btn prefix.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Zaldaren.Bridgewater.Common.Drawing;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    public sealed class CssVariableTransformer : ColorSchemeCssTransformer
    {
        private const string AccessibilityFocusSingleVariableName = "--cs-accessibility-focus-single";
        private const string AccessibilityFocusPrimaryVariableName = "--cs-accessibility-focus-primary";
        private const string AccessibilityFocusSecondaryVariableName = "--cs-accessibility-focus-secondary";
        private const string SettingsPanelBorderVariableName = "--cs-settings-panel-border";
        private const string MessageWindowBorderVariableName = "--cs-message-window-border";
        private const string MenuRightShadowVariableName = "--cs-menu-right-shadow";
        /// <summary>
        /// Fallback fill for a settings or window group that lacks its border color, so a present
        /// group still gets a border variable.
        /// </summary>
        private const string DefaultPanelBorderColor = "0x505050";
        private const string AccessibilityGroupName = "accessibility";
        private const string MenuGroupName = "menu";
        private const string SettingsGroupName = "settings";
        private const string TimerGroupName = "timer";
        /// <summary>
        /// Pairs of group name and color name that the plain pass in AddColorVariables skips. They
        /// are matched against the real group name, not the variable prefix. Timer colors become
        /// first and last stop pairs, and the focus colors may merge into one variable. Not every
        /// entry has a dedicated writer: settings_border_color is written as the panel border
        /// instead.
        /// </summary>
        private static readonly HashSet<(string ColorGroupName, string ColorName)> DedicatedColors = new HashSet<(string ColorGroupName, string ColorName)>
        {
            ("accessibility", "focus_rect"),
            ("accessibility", "focus_rect_secondary"),
            ("menu", "right_shadow"),
            ("settings", "settings_border_color"),
            ("timer", "duration"),
            ("timer", "elapsed")
        };

        public override IEnumerable<CssColorSchemeRule> Transform(ICssColorScheme colorScheme)
        {
            // Every variable the steps below add goes into this single rule, so they all share the
            // scheme's selector.
            var variableRule = new CssVariableRule(BuildSelectorString(colorScheme.Name));

            // The plain pass runs first and the dedicated steps add to the same rule afterwards;
            // the skip list keeps them from writing the same color twice.
            AddColorVariables(variableRule, colorScheme);
            AddTimerVariables(variableRule, colorScheme);
            AddAccessibilityVariables(variableRule, colorScheme);
            AddPanelVariables(variableRule, colorScheme);
            AddMenuShadowVariable(variableRule, colorScheme);

            return new[] { variableRule };
        }

        /// <summary>
        /// Each suffix gives at most one rule, in the order btn0, buttonOK, btn1; a suffix with no
        /// matching group adds nothing.
        /// </summary>
        internal IEnumerable<CssColorSchemeRule> TransformSlideButtonColors(ICssColorScheme colorScheme)
        {
            var variableRules = new List<CssColorSchemeRule>();
            variableRules.AddRange(BuildSlideButtonVariableRules(colorScheme, "btn0"));
            variableRules.AddRange(BuildSlideButtonVariableRules(colorScheme, "buttonOK"));
            variableRules.AddRange(BuildSlideButtonVariableRules(colorScheme, "btn1"));
            return variableRules;
        }

        private IEnumerable<CssColorSchemeRule> BuildSlideButtonVariableRules(ICssColorScheme colorScheme, string colorGroupNameSuffix)
        {
            // SingleOrDefault throws if two groups end with the same suffix. It matches by suffix,
            // so a group named "abc_btn0" is found for "btn0".
            var colorGroup = colorScheme.ColorGroups.SingleOrDefault(group => group.Name.EndsWith(colorGroupNameSuffix, System.StringComparison.Ordinal));
            if (colorGroup is null)
            {
                return System.Array.Empty<CssColorSchemeRule>();
            }

            // The selector includes the group name, so the same variable names can hold different
            // values for each button group.
            var variableRule = new CssVariableRule(BuildSelectorString(colorScheme.Name, colorGroup.Name));
            AddColorVariables(variableRule, colorGroup, "slide-btn");
            // A group whose colors all get skipped or translate to no stops yields no rule at all,
            // rather than an empty one.
            return variableRule.Declarations.Any() ? new[] { variableRule } : System.Array.Empty<CssColorSchemeRule>();
        }

        private void AddColorVariables(CssVariableRule variableRule, ICssColorScheme colorScheme)
        {
            foreach (var colorGroup in colorScheme.ColorGroups)
            {
                // The "editor" group is written under the "slide-btn" prefix, so its variables
                // share names with the button rules; e.g. an editor color "face" becomes
                // "--cs-slide-btn-face".
                AddColorVariables(variableRule, colorGroup, colorGroup.Name == "editor" ? "slide-btn" : colorGroup.Name);
            }
        }

        private void AddColorVariables(CssVariableRule variableRule, ICssColorGroup colorGroup, string variableGroupName)
        {
            // A missing group or a null color list writes nothing; this overload is also reached
            // from the slide button path, where the group has already been checked for null.
            if (colorGroup?.Colors is null)
            {
                return;
            }

            foreach (var color in colorGroup.Colors)
            {
                // The skip check uses colorGroup.Name even when variableGroupName differs, so skip
                // rules follow the scheme's real group names.
                if (color?.Fill is null || DedicatedColors.Contains((colorGroup.Name, color.Name)))
                {
                    continue;
                }

                // Colors that translate to no stops are skipped, so they never produce a variable
                // with an empty value.
                var translatedColor = CssColorTranslator.TranslateColorWithRoundedAlpha(color.Fill);
                if (!translatedColor.ColorStops.Any())
                {
                    continue;
                }

                var variableName = CreateColorVariableName(variableGroupName, color.Name);
                variableRule.AddVariable(variableName, FormatHexColorWithAlpha(translatedColor));
            }
        }

        private void AddTimerVariables(CssVariableRule variableRule, ICssColorScheme colorScheme)
        {
            var timerColorGroup = colorScheme.ColorGroups.SingleOrDefault(group => group.Name == TimerGroupName);
            if (timerColorGroup is null)
            {
                return;
            }

            AddColorStopVariables(variableRule, timerColorGroup, "duration");
            AddColorStopVariables(variableRule, timerColorGroup, "elapsed");
        }

        /// <summary>
        /// Each variable gets a bare hex color from FormatHexColor; the plain pass uses
        /// FormatHexColorWithAlpha instead.
        /// </summary>
        private void AddColorStopVariables(CssVariableRule variableRule, ICssColorGroup colorGroup, string colorName)
        {
            // SingleOrDefault throws if the group holds two colors with the same name.
            var color = colorGroup.Colors.SingleOrDefault(entry => entry.Name == colorName);
            if (color?.Fill is null)
            {
                return;
            }

            var translatedColor = CssColorTranslator.TranslateColorWithRoundedAlpha(color.Fill);
            if (!translatedColor.ColorStops.Any())
            {
                return;
            }

            var variableName = CreateColorVariableName(colorGroup.Name, colorName);

            // Only the first and last stops of the gradient are kept, e.g.
            // "--cs-timer-duration-first" and "--cs-timer-duration-last"; a fill that translates
            // to no stops writes no variable.
            variableRule
                .AddVariable(variableName + "-first", FormatHexColor(translatedColor.ColorStops.First().Color))
                .AddVariable(variableName + "-last", FormatHexColor(translatedColor.ColorStops.Last().Color));
        }

        private void AddAccessibilityVariables(CssVariableRule variableRule, ICssColorScheme colorScheme)
        {
            var accessibilityGroup = colorScheme.ColorGroups.SingleOrDefault(group => group.Name == AccessibilityGroupName);
            if (accessibilityGroup is null)
            {
                return;
            }

            // Both focus colors must be present with fills. If either is missing, no focus
            // variable is written, and the skip list keeps the plain pass from writing them
            // either.
            var focusRect = accessibilityGroup.Colors.SingleOrDefault(color => color.Name == "focus_rect");
            var focusRectSecondary = accessibilityGroup.Colors.SingleOrDefault(color => color.Name == "focus_rect_secondary");
            if (focusRect?.Fill is null || focusRectSecondary?.Fill is null)
            {
                return;
            }

            var translatedPrimaryColor = CssColorTranslator.TranslateColorWithRoundedAlpha(focusRect.Fill);
            // Fills are compared by their ToString text. If they match, one "single" variable
            // replaces the primary and secondary pair, so the secondary color is not translated at
            // all.
            if (focusRect.Fill.ToString() == focusRectSecondary.Fill.ToString())
            {
                variableRule.AddVariable(AccessibilityFocusSingleVariableName, FormatHexColorWithAlpha(translatedPrimaryColor));
                return;
            }

            var translatedSecondaryColor = CssColorTranslator.TranslateColorWithRoundedAlpha(focusRectSecondary.Fill);

            variableRule
                .AddVariable(AccessibilityFocusPrimaryVariableName, FormatHexColorWithAlpha(translatedPrimaryColor))
                .AddVariable(AccessibilityFocusSecondaryVariableName, FormatHexColorWithAlpha(translatedSecondaryColor));
        }

        private void AddPanelVariables(CssVariableRule variableRule, ICssColorScheme colorScheme)
        {
            var settingsGroup = colorScheme.ColorGroups.SingleOrDefault(group => group.Name == SettingsGroupName);
            // Each of the two border variables depends only on its own group existing. A group
            // that exists but lacks the named color falls back to DefaultPanelBorderColor.
            if (settingsGroup is not null)
            {
                var settingsBorderColor = settingsGroup.Colors.SingleOrDefault(color => color.Name == "settings_border_color")?.Fill
                    ?? new bwFill(DefaultPanelBorderColor, 100, 90, eFillType.linear);
                var translatedSettingsBorderColor = CssColorTranslator.TranslateColorWithRoundedAlpha(settingsBorderColor);
                variableRule.AddVariable(SettingsPanelBorderVariableName, FormatHexColorWithAlpha(translatedSettingsBorderColor));
            }

            // "separator" is not in DedicatedColors, so a window group that has it also gets a
            // plain "--cs-window-separator" variable from the plain pass.
            var windowGroup = colorScheme.ColorGroups.SingleOrDefault(group => group.Name == "window");
            if (windowGroup is not null)
            {
                var windowSeparatorColor = windowGroup.Colors.SingleOrDefault(color => color.Name == "separator")?.Fill
                    ?? new bwFill(DefaultPanelBorderColor, 100, 90, eFillType.linear);
                var translatedWindowSeparatorColor = CssColorTranslator.TranslateColorWithRoundedAlpha(windowSeparatorColor);
                variableRule.AddVariable(MessageWindowBorderVariableName, FormatHexColorWithAlpha(translatedWindowSeparatorColor));
            }
        }

        private void AddMenuShadowVariable(CssVariableRule variableRule, ICssColorScheme colorScheme)
        {
            var menuGroup = colorScheme.ColorGroups.SingleOrDefault(group => group.Name == MenuGroupName);
            // A missing menu group or color writes no shadow variable; there is no fallback here,
            // unlike the panel borders.
            var rightShadowColor = menuGroup?.Colors.SingleOrDefault(color => color.Name == "right_shadow");
            if (rightShadowColor?.Fill is null)
            {
                return;
            }

            var translatedShadowColor = CssColorTranslator.TranslateColorWithRoundedAlpha(rightShadowColor.Fill);
            if (!translatedShadowColor.ColorStops.Any())
            {
                return;
            }

            // A null rotation or stop percentage is written as 0. Invariant culture keeps decimals
            // as "12.5" rather than "12,5".
            var gradientRotation = translatedShadowColor.Rotation.GetValueOrDefault().ToString(CultureInfo.InvariantCulture);
            var gradientColorStops = string.Join(", ", translatedShadowColor.ColorStops.Select(colorStop => FormatHexColor(colorStop.Color) + " " + colorStop.Percentage.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) + "%"));

            // With rotation 90 and two stops at 0 and 100 percent, the value is
            // "linear-gradient(90deg, A 0%, B 100%)", where A and B are the FormatHexColor
            // results.
            variableRule.AddVariable(MenuRightShadowVariableName, "linear-gradient(" + gradientRotation + "deg, " + gradientColorStops + ")");
        }

        private static string CreateColorVariableName(string colorGroupName, string colorName)
        {
            // For example, ("timer", "duration") gives "--cs-timer-duration".
            return "--cs-" + NormalizeVariableSegment(colorGroupName) + "-" + NormalizeVariableSegment(colorName);
        }

        /// <summary>
        /// Lowercases letters and digits, which may include non-ASCII ones. Each run of any other
        /// characters becomes one '-', and a leading or trailing dash is trimmed: "Settings__Border
        /// Color" becomes "settings-border-color" and "_x_" becomes "x".
        /// </summary>
        private static string NormalizeVariableSegment(string value)
        {
            var builder = new StringBuilder(value.Length);
            var previousCharacterWasSeparator = false;

            foreach (var character in value)
            {
                if (char.IsLetterOrDigit(character))
                {
                    builder.Append(char.ToLowerInvariant(character));
                    previousCharacterWasSeparator = false;
                    continue;
                }

                // A second separator in a row is dropped, so a run of several symbols still gives
                // a single dash.
                if (previousCharacterWasSeparator)
                {
                    continue;
                }

                builder.Append('-');
                previousCharacterWasSeparator = true;
            }

            return builder.ToString().Trim('-');
        }
    }
}
