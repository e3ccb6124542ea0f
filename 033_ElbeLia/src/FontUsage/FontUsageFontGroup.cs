/*
 * Holds one font's usages for display: the font name, the total usage count, and the usages split
 * into scene groups as built by FontUsageGrouper.
 */
using Zaldaren;
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageFontGroup
    {
        public FontUsageFontGroup(string fontName, int instanceCount, IReadOnlyList<FontUsageSceneGroup> sceneGroups)
        {
            FontName = fontName;
            InstanceCount = instanceCount;
            SceneGroups = sceneGroups;
        }

        public string FontName { get; }
        public int InstanceCount { get; }
        public IReadOnlyList<FontUsageSceneGroup> SceneGroups { get; }
    }
}
