/*
 * Holds the event-name strings for player-property analytics, plus a helper that records preview
 * generations through the shared analytics instance.
 */
using System;
using System.Collections.Generic;

namespace Zaldaren.Analytics
{
    public static class PlayerPropertyAnalytics
    {
        /// <summary>
        /// Each constant is the literal event name that gets recorded, so changing a value changes
        /// the name under which the event arrives.
        /// </summary>
        public const string ColorsAndEffectsUpdateFont = "colors-and-effects:update-font";
        public const string FeaturesSidebarCollapsedCheckChanged = "features:sidebar-collapsed-check-changed";
        public const string FeaturesTitleCheckChanged = "features:title-check-changed";
        public const string FeaturesUpdateBottomBarStatus = "features:update-bottom-bar-status";
        public const string FeaturesUpdateSidebarStatus = "features:update-sidebar-status";
        public const string FeaturesUpdateTitle = "features:update-title";
        public const string OtherLtrChanged = "other:ltr-changed";
        public const string PlayerPropertiesMenusAndControlsChanged = "player-properties:menus-and-controls-changed";
        public const string PlayerPropertiesMenuSceneMoveCount = "player-properties:menu-scene-move-count";
        public const string PlayerPropertiesOnActivated = "player-properties:on-activated";
        public const string PlayerPropertiesPlayerTypeChanged = "player-properties:player-type-changed";
        public const string PlayerPropertiesResetCurrentPlayer = "player-properties:reset-current-player";
        public const string PlayerTemplatePreviewPlayerDataChanged = "player-template-preview:player-data-changed";
        /// <summary>
        /// Unlike the other constants, this value has no area prefix or colon, so it does not
        /// follow the "area:action" shape.
        /// </summary>
        public const string PlayerTypeChangedByUser = "player-type";
        public const string TextLabelsChangeLanguage = "text-labels:change-language";
        public const string TextLabelsUpdateTextChanges = "text-labels:update-text-changes";

        /// <summary>
        /// Tracks player preview generations together with the source that triggered them.
        /// Note that this is "fire and forget" and will not await the tracking to complete.
        /// </summary>
        public static void TrackPreviewGeneration(string source)
        {
            var analytics = Instances.Analytics;
            // The single property records which caller triggered the preview, and source is passed
            // exactly as given, without validation.
            analytics.Track("player-properties-preview-generation", new Dictionary<string, object>
            {
                {
                    "player-properties-preview-generation-source", source
                }
            });
        }
    }
}
