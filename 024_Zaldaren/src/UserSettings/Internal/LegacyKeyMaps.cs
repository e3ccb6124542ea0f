/*
 * Holds the tables that translate flat legacy setting names into colon-separated configuration
 * paths: one table for each HKCU registry store, one for HKLM names and one for workspace value
 * names. Every table compares keys with OrdinalIgnoreCase, so "showgrid" and "ShowGrid" are the
 * same entry. The HKLM and workspace tables are built when the class is initialized. The HKCU
 * table is built by CreateHkcuMap on the first read of Hkcu and then shared; with the default Lazy
 * mode, an exception thrown while building it is cached and rethrown on later reads. Some legacy
 * names in different tables map to one path, such as PrivacyOptOut to "Privacy:OptOut" in both the
 * common HKCU store and the HKLM table.
 */
using System;
using System.Collections.Generic;
using Zaldaren.Configuration;

namespace Zaldaren.UserSettings.Internal
{
    /// <summary>
    ///     Maps the legacy, flat (non-namespaced) registry key names to their new configuration key
    ///     paths, grouped per legacy settings store.
    /// </summary>
    /// <remarks>
    ///     Keys are matched case-insensitively.
    /// </remarks>
    internal static class LegacyKeyMaps
    {
        // Resolved when first used rather than at static-initializer time.
        private static readonly Lazy<IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>>> HkcuMap =
            new Lazy<IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>>>(
                () => CreateHkcuMap(RegistryHelper.ProductSettingsRegistryPath));

        /// <summary>The HKCU legacy stores, keyed by registry path.</summary>
        public static IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> Hkcu => HkcuMap.Value;

        /// <summary>Builds the map of HKCU legacy stores for the supplied product settings path.</summary>
        internal static IReadOnlyDictionary<string, IReadOnlyDictionary<string, string>> CreateHkcuMap(string productSettingsRegistryPath)
        {
            // The outer dictionary is keyed by registry path and ignores case, so a path given
            // with different casing finds the same store. Each call builds new dictionaries, so a
            // map returned here is independent of the cached one behind Hkcu. A null product path
            // would make the dictionary indexer below throw ArgumentNullException.
            var map = new Dictionary<string, IReadOnlyDictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

            // The common path is read from RegistryHelper on every call and is not a parameter, so
            // only the product store's path can differ between callers, while the common store is
            // always keyed by the same path.
            string commonSettingsPath = RegistryHelper.CommonSettingsRegistryPath;
#pragma warning disable S1075
            // The common store holds five legacy value names. Each maps to a path whose segments
            // are split by the configuration delimiter ':', so "General:Culture" is key Culture in
            // section General. Indexer assignment rather than Add means a repeated path replaces
            // the earlier store instead of throwing.
            map[commonSettingsPath] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["CurrentUICulture"] = "General:Culture",
                ["PrivacyOptOut"] = "Privacy:OptOut",
                ["IsAutomaticUpdatesEnabled"] = "Updates:AutomaticUpdates",
                ["IsStorylineAutomaticUpdatesEnabled"] = "Updates:StorylineAutomaticUpdates",
                ["IsStorylineAutomaticUpdateOnCloseEnabled"] = "Updates:StorylineAutomaticUpdateOnClose",
            };
#pragma warning restore S1075

#pragma warning disable S1075
            // The product path is used as given and is not normalized, so a trailing separator
            // makes it a different outer key from the same path without one.
            string productSettingsPath = productSettingsRegistryPath;
            // The product store has two mappings. Because the outer comparer ignores case, a
            // product path equal to the common path in any casing replaces the common store here.
            // That path then keeps only these two mappings, and the five above are dropped.
            map[productSettingsPath] = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
            {
                ["DisableGpuAcceleration"] = "Advanced:DisableGpuAcceleration",
                ["EnableCefAccessibility"] = "General:EnableCefAccessibility",
            };
#pragma warning restore S1075

            // Returned as IReadOnlyDictionary views over Dictionary instances, so callers get no
            // mutation methods through the interface. The cached instance behind Hkcu is one
            // object shared by every reader.
            return map;
        }

        /// <summary>Maps a legacy HKLM key name to the matching new configuration key path.</summary>
        public static readonly IReadOnlyDictionary<string, string> Hklm = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
#pragma warning disable S1075
            ["DisableUpdates"] = "Updates:Disabled",
            ["DisableMinimumVersion"] = "Updates:DisableMinimumVersion",
            ["DisableNonAdminInstalls"] = "Updates:DisableNonAdminInstalls",
            ["DisableAutomaticUpdates"] = "Updates:DisableAutomaticUpdates",
            ["PrivacyOptOut"] = "Privacy:OptOut",
#pragma warning restore S1075
        };

        /// <summary>
        ///     Maps a legacy workspace value name to the matching new configuration key path.
        /// </summary>
        public static readonly IReadOnlyDictionary<string, string> Workspace = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            ["GenerateAiCaptionsOnImport"] = "Ai:GenerateAiCaptionsOnImport",
            ["GenerateAiCaptionsOnProjectOpen"] = "Ai:GenerateAiCaptionsOnProjectOpen",
            ["GenerateAiAltTextWhenMissing"] = "Ai:GenerateAiAltTextWhenMissing",
            ["ShowAiAutoGenSettingsDialog"] = "Ai:ShowAiAutoGenSettingsDialog",
            ["ShowNewAiAutoGenSettingsDialog"] = "Ai:ShowNewAiAutoGenSettingsDialog",
            ["showaialttextuploadimageinbulkonlaunchprompt"] = "Ai:ShowAiAltTextUploadImageInBulkOnLaunchPrompt",
            ["kickoffbulkaialttextflowonlaunch"] = "Ai:KickoffBulkAiAltTextFlowOnLaunch",
            ["IsAiChatExperimentalFeaturesEnabled"] = "Ai:IsAiChatExperimentalFeaturesEnabled",
            ["newprojectsuseupgradedtext"] = "Authoring:NewProjectsUseUpgradedText",
            ["showgrid"] = "Authoring:ShowGrid",
            ["showguides"] = "Authoring:ShowGuides",
            ["showsmartguides"] = "Authoring:ShowSmartGuides",
            ["lockguides"] = "Authoring:LockGuides",
            ["snapobjectstogrid"] = "Authoring:SnapObjectsToGrid",
            ["snapobjectstoobjects"] = "Authoring:SnapObjectsToObjects",
            ["gridspacing"] = "Authoring:GridSpacing",
            ["shownotes"] = "Authoring:ShowNotes",
            ["defaultthemeguid"] = "Authoring:DefaultThemeGuid",
            ["defaultprojwidth"] = "Authoring:DefaultProjectWidth",
            ["defaultprojheight"] = "Authoring:DefaultProjectHeight",
            ["defaultTemplateName"] = "Authoring:DefaultTemplateName",
            ["InsertSlideDefaultTab"] = "Authoring:InsertSlideDefaultTab",
            ["InsertSlideQuizzingDefaultTab"] = "Authoring:InsertSlideQuizzingDefaultTab",
            ["DefaultNewGradedIndex"] = "Authoring:DefaultNewGradedIndex",
            ["DefaultNewFreeformIndex"] = "Authoring:DefaultNewFreeformIndex",
            ["ScreenRecordingInsertMode"] = "Authoring:ScreenRecordingInsertMode",
            ["ScreenRecordingSelectedStepByStepMode"] = "Authoring:ScreenRecordingSelectedStepByStepMode",
            ["autorecover"] = "General:AutoRecover",
            ["autorecoverminutes"] = "General:AutoRecoverMinutes",
            ["inappnotificationsenabled"] = "General:InAppNotificationsEnabled",
            ["errorListState"] = "Workspace:ErrorListState",
            ["errorListStateWithActions"] = "Workspace:ErrorListStateWithActions",
            ["accessibilityIssueListViewState"] = "Workspace:AccessibilityIssueListViewState",
            ["symbolfontname"] = "Workspace:SymbolFontName",
            ["symbol"] = "Workspace:Symbol",
            ["symbolencoding"] = "Workspace:SymbolEncoding",
            ["symbolsubset"] = "Workspace:SymbolSubset",
            ["confirmslidelayerdelete"] = "Workspace:ConfirmSlideLayerDelete",
            ["confirmslidedelete"] = "Workspace:ConfirmSlideDelete",
            ["confirmshapestatedelete"] = "Workspace:ConfirmShapeStateDelete",
            ["confirmshapestatedeleteonmerge"] = "Workspace:ConfirmShapeStateDeleteOnShapeMerge",
            ["confirmvariabledelete"] = "Workspace:ConfirmVariableDelete",
            ["confirmtriggerdelete"] = "Workspace:ConfirmTriggerDelete",
            ["confirmaudiodelete"] = "Workspace:ConfirmAudioDelete",
            ["ConfirmClosedCaptionsTranslationExport"] = "Workspace:ConfirmClosedCaptionsTranslationExport",
            ["ConfirmAoEol"] = "Workspace:ConfirmAoEol",
            ["confirmrecordingdelete"] = "Workspace:ConfirmRecordingDelete",
            ["appoptions"] = "Workspace:AppOptions",
            ["audiosettings"] = "Workspace:AudioSettings",
            ["publishsettings"] = "Workspace:PublishSettings",
            ["PromptUnpublishableContent"] = "Workspace:PromptUnpublishableContent",
            ["Default.ZoomPercent"] = "Workspace:ZoomPercent",
            ["Default.LeftSidePanelWidthRatio"] = "Workspace:LeftSidePanelWidthRatio",
            ["Default.ThreeSixtyDegreeMediaEditor.LeftSidePanelWidthRatio"] = "Workspace:ThreeSixtyDegreeMediaEditorLeftSidePanelWidthRatio",
            ["Default.BottomSidePanelHeightRatio"] = "Workspace:BottomSidePanelHeightRatio",
            ["Default.BottomClosablePinnablePanelHeightRatio"] = "Workspace:BottomClosablePinnablePanelHeightRatio",
            ["Default.BottomClosablePinnablePanelPinned"] = "Workspace:BottomClosablePinnablePanelPinned",
            ["Default.BottomClosablePinnablePanelCollapsed"] = "Workspace:BottomClosablePinnablePanelCollapsed",
            ["Default.StageImageSize"] = "Workspace:ImageSize",
            ["Default.DefaultPlayerGuid"] = "Workspace:DefaultPlayerGuid",
            ["resourceFolderLocation"] = "Workspace:ResourcesFolderLocation",
            ["openaccessibilitycheckerfloated"] = "Workspace:OpenAccessibilityCheckerFloated",
        };
    }
}
