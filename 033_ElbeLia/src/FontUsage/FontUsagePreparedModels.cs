/*
 * Read-only data that holds a prepared load: a summary string plus one entry per font group. Each
 * entry carries the group, whether its font is missing, the theme fonts used to draw its sample
 * (these may be null) and whether it mixes families. All values are set only in the constructors.
 */
#nullable enable

using Zaldaren.Drawing.Theme;
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsagePreparedFontGroup
    {
        public FontUsagePreparedFontGroup(
            FontUsageFontGroup fontGroup,
            bool isMissing,
            IThemeFonts? sampleThemeFonts,
            bool hasMixedFamilies)
        {
            FontGroup = fontGroup;
            IsMissing = isMissing;
            SampleThemeFonts = sampleThemeFonts;
            HasMixedFamilies = hasMixedFamilies;
        }

        public FontUsageFontGroup FontGroup { get; }

        public bool IsMissing { get; }

        public IThemeFonts? SampleThemeFonts { get; }

        public bool HasMixedFamilies { get; }
    }

    internal sealed class FontUsagePreparedLoad
    {
        public FontUsagePreparedLoad(
            string summary,
            IReadOnlyList<FontUsagePreparedFontGroup> fontGroups)
        {
            Summary = summary;
            FontGroups = fontGroups;
        }

        public string Summary { get; }

        public IReadOnlyList<FontUsagePreparedFontGroup> FontGroups { get; }
    }
}
