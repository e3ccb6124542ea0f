/*
 * Records where keyboard focus should go after a font-usage action. The target is either the
 * replace-all control for one font, built by ReplaceAll, or a single usage row, built by ForUsage
 * from a FontUsage. MatchesItem finds that row again by comparing the captured values with an item
 * view model. The match is by value, not by object identity.
 */
using Zaldaren.Design;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageFocusTarget
    {
        public FontUsageFocusKind Kind { get; init; }

        public string FontName { get; init; }

        public string SceneName { get; init; }

        public string SlideName { get; init; }

        public string DisplayName { get; init; }

        public string Source { get; init; }

        public string LayerName { get; init; }

        /// <summary>
        /// Only Kind and FontName are set; the other fields stay null.
        /// </summary>
        public static FontUsageFocusTarget ReplaceAll(string fontName) => new FontUsageFocusTarget
        {
            Kind = FontUsageFocusKind.ReplaceAll,
            FontName = fontName
        };

        public static FontUsageFocusTarget ForUsage(FontUsage usage)
        {
            // Falls back to the source when the object has no name. This is the same rule
            // FontUsageItemViewModel.DisplayName uses, and MatchesItem compares against that
            // property.
            var displayName = string.IsNullOrEmpty(usage.ObjectName)
                ? usage.Source
                : usage.ObjectName;

            return new FontUsageFocusTarget
            {
                Kind = FontUsageFocusKind.ReplaceItem,
                FontName = usage.FontName,
                SceneName = usage.SceneName,
                SlideName = usage.SlideName,
                DisplayName = displayName,
                Source = usage.Source,
                LayerName = usage.LayerName
            };
        }

        public bool MatchesItem(FontUsageItemViewModel item)
        {
            if (item is null)
            {
                return false;
            }

            // Each field has its own rule. Font names ignore case ordinally, Source must match
            // exactly, and the other names ignore case using the current culture. A null field
            // matches only a null item value.
            return string.Equals(FontName, item.Usage.FontName, System.StringComparison.OrdinalIgnoreCase)
                && string.Equals(SceneName, item.Usage.SceneName, System.StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(SlideName, item.Usage.SlideName, System.StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(DisplayName, item.DisplayName, System.StringComparison.CurrentCultureIgnoreCase)
                && string.Equals(Source, item.Usage.Source, System.StringComparison.Ordinal)
                && string.Equals(LayerName, item.LayerName, System.StringComparison.CurrentCultureIgnoreCase);
        }
    }
}
