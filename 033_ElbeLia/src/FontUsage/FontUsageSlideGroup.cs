/*
 * Immutable pairing of a slide name with its font usages; the given list reference is stored and
 * exposed read-only.
 */
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageSlideGroup
    {
        public FontUsageSlideGroup(string slideName, IReadOnlyList<FontUsage> usages)
        {
            SlideName = slideName;
            Usages = usages;
        }

        public string SlideName { get; }
        public IReadOnlyList<FontUsage> Usages { get; }
    }
}
