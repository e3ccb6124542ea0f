/*
 * Turns a color scheme into slide-level CSS rules for three button color groups, chosen by name
 * suffix in a fixed order. For each suffix, BuildSlideRules finds the single matching group and
 * asks the base class's BuildColorRule for five rules. Each rule pairs a selector from
 * BuildSelectorString with declarations that map a group key to a CSS property and a formatter. An
 * absent group adds nothing, so a scheme lacking all three yields an empty list.
 */
using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    /// <summary>
    ///     Transforms a color scheme's button color groups into slide specific rules that will be applied to slides.
    /// </summary>
    /// <remarks>
    ///     Anything that has slide specific functionality, such as theming a specific slide's buttons, needs to be
    ///     applied to slides; the CSS needs to be translated and for that we use this class
    /// </remarks>
    internal sealed class SlideColorSchemeCssTransformer : ColorSchemeCssTransformer
    {
        public override IEnumerable<CssColorSchemeRule> Transform(ICssColorScheme colorScheme)
        {
            var rules = new List<CssColorSchemeRule>();
            // Rules are appended in suffix order, so the btn0 rules come before buttonOK, and btn1
            // comes last.
            rules.AddRange(BuildSlideRules(colorScheme, "btn0"));
            rules.AddRange(BuildSlideRules(colorScheme, "buttonOK"));
            rules.AddRange(BuildSlideRules(colorScheme, "btn1"));
            return rules;
        }

        private IEnumerable<CssColorSchemeRule> BuildSlideRules(ICssColorScheme colorScheme, string colorGroupNameSuffix)
        {
            // The match is ordinal and case-sensitive, and SingleOrDefault throws
            // InvalidOperationException if two groups end with the same suffix.
            var colorGroup = colorScheme.ColorGroups.SingleOrDefault(g =>
                g.Name.EndsWith(colorGroupNameSuffix, System.StringComparison.Ordinal));
            if (colorGroup == null)
            {
                return Enumerable.Empty<CssColorSchemeRule>();
            }

            var slideRule = BuildColorRule(colorGroup,
                BuildSelectorString(colorScheme.Name, colorGroup.Name),
                new DeclarationInfo("btn_text", "color", FormatColor, false),
                new DeclarationInfo("btn_border", "border-color", FormatBorderColor, false),
                new DeclarationInfo("btn_bg", "background", FormatColor, false),
                new DeclarationInfo("btn_text_shadow", "text-shadow", FormatBoxShadowColor, false));

            var htmlRule = BuildColorRule(colorGroup,
                BuildSelectorString(colorScheme.Name, colorGroup.Name, ".cs-html"),
                new DeclarationInfo("html_text", "color", FormatColor, false));

            var slideTextRule = BuildColorRule(colorGroup,
                BuildSelectorString(colorScheme.Name, colorGroup.Name, "slide"),
                new DeclarationInfo("slide_text", "color", FormatColor, false));

            // Appending ":hover" here, and ":active" below, to the group name targets the pointer
            // states; each of those rules sets only background.
            var hoverRule = BuildColorRule(colorGroup,
                BuildSelectorString(colorScheme.Name, colorGroup.Name + ":hover"),
                new DeclarationInfo("btn_hover", "background", FormatColor, false));

            var downRule = BuildColorRule(colorGroup,
                BuildSelectorString(colorScheme.Name, colorGroup.Name + ":active"),
                new DeclarationInfo("btn_down", "background", FormatColor, false));

            // A found group always yields these five rules in this order.
            return new[]
            {
                slideRule,
                htmlRule,
                slideTextRule,
                hoverRule,
                downRule
            };
        }
    }
}
