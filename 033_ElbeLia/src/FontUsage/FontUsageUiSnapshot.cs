/*
 * Records which font, scene and slide rows are expanded in a tree of view models, so the state can
 * be reapplied to a rebuilt tree. Capture keys scene rows by font and scene name, and slide rows
 * by font, scene and slide name. Rows are therefore matched by their path of names rather than by
 * object identity. Restore only ever sets IsExpanded to true, so rows missing from the snapshot
 * keep whatever state the rebuilt tree gave them. A null snapshot leaves the tree untouched.
 */
using System;
using System.Collections.Generic;

namespace ElbeLia.FontUsage
{
    internal sealed class FontUsageUiSnapshot
    {
        private readonly HashSet<string> expandedFontNames;
        private readonly HashSet<(string FontName, string SceneName)> expandedSceneKeys;
        private readonly HashSet<(string FontName, string SceneName, string SlideName)> expandedSlideKeys;

        /// <summary>
        /// Private, so the only way to build a snapshot is Capture, and the sets it builds are
        /// never exposed.
        /// </summary>
        private FontUsageUiSnapshot(
            HashSet<string> expandedFontNames,
            HashSet<(string FontName, string SceneName)> expandedSceneKeys,
            HashSet<(string FontName, string SceneName, string SlideName)> expandedSlideKeys)
        {
            this.expandedFontNames = expandedFontNames;
            this.expandedSceneKeys = expandedSceneKeys;
            this.expandedSlideKeys = expandedSlideKeys;
        }

        public static FontUsageUiSnapshot Capture(IReadOnlyCollection<FontGroupViewModel> fontGroups)
        {
            // Font names match here without regard to case. The tuple keys below use default
            // string equality, which is case-sensitive, so a font whose name changes only in case
            // restores its own row but not its scenes or slides.
            var expandedFontNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var expandedSceneKeys = new HashSet<(string FontName, string SceneName)>();
            var expandedSlideKeys = new HashSet<(string FontName, string SceneName, string SlideName)>();

            foreach (var fontGroup in fontGroups)
            {
                if (fontGroup.IsExpanded)
                {
                    expandedFontNames.Add(fontGroup.FontName);
                }

                // Scene and slide rows are recorded even under a collapsed font row, so nested
                // state survives while the parent is closed.
                foreach (var sceneGroup in fontGroup.SceneGroups)
                {
                    if (sceneGroup.IsExpanded)
                    {
                        expandedSceneKeys.Add((fontGroup.FontName, sceneGroup.SceneName));
                    }

                    foreach (var slideGroup in sceneGroup.SlideGroups)
                    {
                        if (slideGroup.IsExpanded)
                        {
                            expandedSlideKeys.Add((fontGroup.FontName, sceneGroup.SceneName, slideGroup.SlideName));
                        }
                    }
                }
            }

            return new FontUsageUiSnapshot(expandedFontNames, expandedSceneKeys, expandedSlideKeys);
        }

        public static void Restore(IReadOnlyCollection<FontGroupViewModel> fontGroups, FontUsageUiSnapshot? snapshot)
        {
            if (snapshot == null) return;

            foreach (var fontGroup in fontGroups)
            {
                if (snapshot.expandedFontNames.Contains(fontGroup.FontName))
                {
                    fontGroup.IsExpanded = true;
                }

                foreach (var sceneGroup in fontGroup.SceneGroups)
                {
                    // Because keys include the font name, a snapshot holding ("X", "Intro")
                    // reopens the Intro scene under font X only, not an Intro scene under font Y.
                    if (snapshot.expandedSceneKeys.Contains((fontGroup.FontName, sceneGroup.SceneName)))
                    {
                        sceneGroup.IsExpanded = true;
                    }

                    foreach (var slideGroup in sceneGroup.SlideGroups)
                    {
                        if (snapshot.expandedSlideKeys.Contains(
                            (fontGroup.FontName, sceneGroup.SceneName, slideGroup.SlideName)))
                        {
                            slideGroup.IsExpanded = true;
                        }
                    }
                }
            }
        }
    }
}
