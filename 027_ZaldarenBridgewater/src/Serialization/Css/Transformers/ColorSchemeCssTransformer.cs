using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace Zaldaren.Bridgewater.Serialization.Css.Transformers
{
    /// <summary>
    /// Base of the transformers that turn a skin colour scheme into CSS rules: builds the selectors
    /// and the declarations, and formats translated colours as CSS values.
    /// </summary>
    public abstract class ColorSchemeCssTransformer
    {
        private const string ClassPrefix = ".cs-";

        /// <summary>
        /// Turns the colour scheme into its CSS rules.
        /// </summary>
        public abstract IEnumerable<CssColorSchemeRule> Transform(ICssColorScheme colorScheme);

        /// <summary>
        /// One rule for the selector with a declaration per entry: a fixed value is written as
        /// given, a scheme colour through its formatter ("undefined" when the group lacks it).
        /// </summary>
        protected static CssColorSchemeRule BuildColorRule(ICssColorGroup colorGroup, string selector, params DeclarationInfo[] declarations)
        {
            var rule = new CssColorSchemeRule(selector);
            foreach (var declaration in declarations)
            {
                var value = declaration.DefaultColorValue != null
                    ? declaration.DefaultColorValue + (declaration.Important ? " !important" : string.Empty)
                    : colorGroup.ToColorValueString(declaration.ColorName, declaration.ColorFormatter, declaration.Important);
                rule.AddDeclaration(declaration.DeclarationName, value);
            }
            return rule;
        }

        /// <summary>
        /// A descendant selector of the given class names: each name becomes ".cs-name" unless it
        /// already starts with a dot, e.g. ("scheme", "button", "icon") gives ".cs-scheme .cs-button .cs-icon".
        /// </summary>
        protected static string BuildSelectorString(params string[] classNames)
        {
            return string.Join(" ", classNames.Select(name => name.StartsWith(".", StringComparison.Ordinal) ? name : ClassPrefix + name));
        }

        /// <summary>
        /// The scheme's class joined to another selector on the same element, e.g. ".cs-scheme.cs-base".
        /// </summary>
        protected static string CombineSchemeNameAndSelector(ICssColorScheme colorScheme, string selector)
        {
            return ClassPrefix + colorScheme.Name + selector;
        }

        /// <summary>
        /// Whether the named group of the scheme holds a colour of that name.
        /// </summary>
        protected static bool ColorDefined(ICssColorScheme colorScheme, string colorGroupName, string colorName)
        {
            var colorGroup = colorScheme.ColorGroups.SingleOrDefault(g => g.Name == colorGroupName);
            return colorGroup?.Colors?.Any(c => c.Name == colorName) == true;
        }

        /// <summary>
        /// A solid colour as hex (rgba when translucent), a gradient as a linear-gradient; no stops
        /// give "transparent".
        /// </summary>
        protected static string FormatColor(TranslatedColor color)
        {
            if (color.ColorStops.Count == 0)
            {
                return "transparent";
            }
            if (color.ColorStops.Count == 1)
            {
                return FormatStopColor(color.ColorStops[0]);
            }

            var stops = color.ColorStops.Select(stop => FormatStopColor(stop) + " " + stop.Percentage.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) + "%");
            return "linear-gradient(" + color.Rotation.GetValueOrDefault().ToString(CultureInfo.InvariantCulture) + "deg, " + string.Join(", ", stops) + ")";
        }

        /// <summary>
        /// A border takes no gradient: the first stop's colour.
        /// </summary>
        protected static string FormatBorderColor(TranslatedColor color)
        {
            return color.ColorStops.Count == 0 ? "transparent" : FormatStopColor(color.ColorStops[0]);
        }

        protected static string FormatBoxShadowColor(TranslatedColor color)
        {
            return FormatBoxShadowColor(color, 0, 0, 5);
        }

        /// <summary>
        /// A shadow "x y blur colour" in pixels, in the first stop's colour.
        /// </summary>
        protected static string FormatBoxShadowColor(TranslatedColor color, int offsetX, int offsetY, int blur)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}px {1}px {2}px {3}", offsetX, offsetY, blur, FormatBorderColor(color));
        }

        protected static string FormatInnerBoxShadow(TranslatedColor color)
        {
            return "inset " + FormatBoxShadowColor(color);
        }

        protected static string FormatRgbaColor(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "rgba({0},{1},{2},{3})", color.R, color.G, color.B, Math.Round(color.A / 255.0, 2));
        }

        protected static string FormatHexColor(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "#{0:x2}{1:x2}{2:x2}", color.R, color.G, color.B);
        }

        /// <summary>
        /// The first stop as "#rrggbbaa"; no stops give "transparent".
        /// </summary>
        protected static string FormatHexColorWithAlpha(TranslatedColor color)
        {
            if (color.ColorStops.Count == 0)
            {
                return "transparent";
            }
            var first = color.ColorStops[0].Color;
            return FormatHexColor(first) + first.A.ToString("x2", CultureInfo.InvariantCulture);
        }

        private static string FormatStopColor(TranslatedColorStop stop)
        {
            return stop.Color.A == 255 ? FormatHexColor(stop.Color) : FormatRgbaColor(stop.Color);
        }
    }
}
