using System.Collections.Generic;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    /// <summary>
    /// Colour scheme rules for the "unified" player when CSS colour variables are off. That player
    /// styles its own controls; from the scheme it takes the page background and the focus outline.
    /// </summary>
    public sealed class ModernColorSchemeCssTransformer : ColorSchemeCssTransformer
    {
        public override IEnumerable<CssColorSchemeRule> Transform(ICssColorScheme colorScheme)
        {
            var rules = new List<CssColorSchemeRule>();

            var htmlGroup = colorScheme.ColorGroups.SingleOrDefault(g => g.Name == "HTML");
            if (htmlGroup != null)
            {
                rules.Add(BuildColorRule(htmlGroup, BuildSelectorString(htmlGroup.Name),
                    new DeclarationInfo("htmlpage_bg_color", "background", FormatColor)));
            }

            var accessibilityGroup = colorScheme.ColorGroups.SingleOrDefault(g => g.Name == "accessibility");
            if (accessibilityGroup != null)
            {
                rules.Add(BuildColorRule(accessibilityGroup, "body.show-focus .tab-focus-box",
                    new DeclarationInfo("focus_rect", "border-color", FormatBorderColor)));
            }

            return rules;
        }
    }
}
