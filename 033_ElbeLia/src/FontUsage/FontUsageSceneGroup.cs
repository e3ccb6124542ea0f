/*
 * Immutable pairing of a scene name with its slide groups; the given list reference is stored as
 * is and exposed read-only.
 */
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageSceneGroup
    {
        public FontUsageSceneGroup(string sceneName, IReadOnlyList<FontUsageSlideGroup> slideGroups)
        {
            SceneName = sceneName;
            SlideGroups = slideGroups;
        }

        public string SceneName { get; }
        public IReadOnlyList<FontUsageSlideGroup> SlideGroups { get; }
    }
}
