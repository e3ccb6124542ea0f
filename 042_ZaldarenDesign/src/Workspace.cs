/*
 * Exposes the designer's user preferences as static properties, each reading and writing one named
 * value. Most getters take the value from a typed options snapshot (WorkspaceSettings,
 * AuthoringSettings or AiSettings) resolved from the Autofac container. When that snapshot or its
 * value is null, they fall back to a legacy key in EnvironmentSettings with a built-in default.
 * Most setters go through SetPersistedSetting, which hands a record-copy update and a legacy-write
 * callback to ISettingsPersistence, or runs only the legacy write when no persistence service is
 * registered. A few members use only the legacy store, custom colors live in their own file, and
 * ResetDontShowAgainPrompts turns the confirmation and prompt flags back on.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;
using Zaldaren;
using Zaldaren.Configuration;
using Zaldaren.Design.Animations;
using Zaldaren.Design.UI;
using Zaldaren.Design.UserSettings;
using Zaldaren.Drawing;
using Zaldaren.Runtime.InteropServices;
using Zaldaren.UserSettings;
using Zaldaren.Resources;
using Zaldaren.Windows.Forms;
using Microsoft.Extensions.Options;
using Autofac;

using Zaldaren.Windows.Forms.Configuration;

using Newtonsoft.Json;

namespace Zaldaren.Design
{
    public static class Workspace
    {
        /// <summary>
        /// Fallback for DefaultTemplateName when neither the authoring snapshot nor the legacy
        /// store holds a name.
        /// </summary>
        public const string DefaultInstalledTemplateName = "Velocity";

        public static readonly Guid QuizmakerPlayerGuid = new Guid("BF8686BB-D54E-4F16-A44A-EF0E77242095");

        /// <summary>
        /// Each monitor is resolved once, on the first read of its settings property, and Lazy
        /// caches the result. If the container is null or lacks the registration at that moment,
        /// the null is kept, and that settings group stays on the legacy store for the rest of the
        /// process.
        /// </summary>
        private static readonly Lazy<IOptionsMonitor<WorkspaceSettings>?> WorkspaceSettingsLazy =
            new(GetOptionsMonitor<WorkspaceSettings>);

        /// <summary>
        /// Resolved and cached the same way as WorkspaceSettingsLazy; a null here sends every
        /// AuthoringSettings-backed getter to its legacy key.
        /// </summary>
        private static readonly Lazy<IOptionsMonitor<AuthoringSettings>?> AuthoringSettingsLazy =
            new(GetOptionsMonitor<AuthoringSettings>);

        /// <summary>
        /// Resolved and cached the same way as WorkspaceSettingsLazy; a null here sends every
        /// AiSettings-backed getter to its legacy key.
        /// </summary>
        private static readonly Lazy<IOptionsMonitor<AiSettings>?> AiSettingsLazy =
            new(GetOptionsMonitor<AiSettings>);

        /// <summary>
        /// Reads CurrentValue on every access, so the next property read sees a reloaded options
        /// value. It is null when the monitor could not be resolved, which makes the ?? in each
        /// getter fall through to GetSetting.
        /// </summary>
        private static WorkspaceSettings? WorkspaceSettings => WorkspaceSettingsLazy.Value?.CurrentValue;
        private static AuthoringSettings? AuthoringSettings => AuthoringSettingsLazy.Value?.CurrentValue;
        private static AiSettings? AiSettings => AiSettingsLazy.Value?.CurrentValue;

        /// <summary>
        /// Unlike the options monitors, this is resolved again each time a setter runs, so a
        /// persistence service registered after startup is used by later writes.
        /// </summary>
        private static ISettingsPersistence? SettingsPersistence =>
            ContainerFactoryBase.Container?.ResolveOptional<ISettingsPersistence>();

        /// <summary>
        /// Legacy key for ErrorListState; most other properties spell their keys inline in both
        /// accessors.
        /// </summary>
        private const string ErrorListStateSetting = "errorListStateWithActions";

        /// <summary>
        /// Both environment objects are fetched from Zaldaren.Windows.Forms.Instances on every
        /// access rather than held by this class.
        /// </summary>
        private static IEnvironmentSettings EnvironmentSettings => Zaldaren.Windows.Forms.Instances.EnvironmentSettings;

        private static IFileEnvironmentSettings FileEnvironmentSettings => Zaldaren.Windows.Forms.Instances.FileEnvironmentSettings;

        // The video editor's (044) names for the environment's temporary folder, window state and title.
        public static string TempDirectory => FileEnvironmentSettings.TempDirectory;

        /// <summary>
        /// Delegates to the file environment, which chooses the folder and name; ext is passed
        /// through unchanged.
        /// </summary>
        public static string GetTempFileName(string ext) => FileEnvironmentSettings.GetTempFileName(ext);

        /// <summary>
        /// Per-user roaming application data folder from Environment, separate from the
        /// channel-versioned folder used for custom colors.
        /// </summary>
        public static string ApplicationData => Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

        public static string ApplicationFullName => EnvironmentSettings.ApplicationTitle;

        public static FormWindowState DefaultWindowState => EnvironmentSettings.DefaultWindowState;

        /// <summary>
        /// Bounds are looked up by the form's runtime type, so two instances of the same form class
        /// get the same stored rectangle.
        /// </summary>
        public static Rectangle GetFormBounds(Form form) => EnvironmentSettings.GetFormBounds(form.GetType());

        /// <summary>
        /// Pattern shared by most properties below: the getter prefers the snapshot value and uses
        /// the legacy key only when the snapshot or its value is null. The ! only silences the
        /// nullable warning; the fallback passed in is string.Empty.
        /// </summary>
        public static string ErrorListState
        {
            get => WorkspaceSettings?.ErrorListStateWithActions ?? GetSetting<string>(ErrorListStateSetting, string.Empty)!;
            // The setter supplies two routes: a with-expression that copies the current
            // WorkspaceSettings record with one property changed, and a callback that writes the
            // legacy key. SetPersistedSetting picks which one runs.
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ErrorListStateWithActions = value },
                () => SetSetting(ErrorListStateSetting, value));
        }

        /// <summary>
        /// The legacy key is the same literal in both accessors; if one copy is changed, reads and
        /// writes go to different keys.
        /// </summary>
        public static string AccessibilityIssueListViewState
        {
            get => WorkspaceSettings?.AccessibilityIssueListViewState ?? GetSetting<string>("accessibilityIssueListViewState", string.Empty)!;
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { AccessibilityIssueListViewState = value },
                () => SetSetting("accessibilityIssueListViewState", value));
        }

        /// <summary>
        /// Falls back to Webdings when neither store has a font name.
        /// </summary>
        public static string SymbolFontName
        {
            get => WorkspaceSettings?.SymbolFontName ?? GetSetting<string>("symbolfontname", "Webdings")!;
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { SymbolFontName = value },
                () => SetSetting("symbolfontname", value));
        }

        /// <summary>
        /// Falls back to a space character when no symbol is stored.
        /// </summary>
        public static char Symbol
        {
            get => WorkspaceSettings?.Symbol ?? GetSetting<char>("symbol", ' ');
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { Symbol = value },
                () => SetSetting("symbol", value));
        }

        /// <summary>
        /// Falls back to SymbolEncoding.Unicode when neither store has a value.
        /// </summary>
        public static SymbolEncoding SymbolEncoding
        {
            get => WorkspaceSettings?.SymbolEncoding ?? GetSetting<SymbolEncoding>("symbolencoding", SymbolEncoding.Unicode);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { SymbolEncoding = value },
                () => SetSetting("symbolencoding", value));
        }

        /// <summary>
        /// Falls back to UnicodeSubset.Symbol when neither store has a value.
        /// </summary>
        public static UnicodeSubset SymbolSubset
        {
            get => WorkspaceSettings?.SymbolSubset ?? GetSetting<UnicodeSubset>("symbolsubset", UnicodeSubset.Symbol);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { SymbolSubset = value },
                () => SetSetting("symbolsubset", value));
        }

        /// <summary>
        /// The fallback GUID is parsed from the literal on every read that reaches the legacy
        /// store.
        /// </summary>
        public static Guid DefaultThemeGuid
        {
            get => AuthoringSettings?.DefaultThemeGuid ?? GetSetting<Guid>("defaultthemeguid", Guid.Parse("{66f4d25e-9437-4af0-93cb-8b939f3b5e87}"));
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { DefaultThemeGuid = value },
                () => SetSetting("defaultthemeguid", value));
        }

        /// <summary>
        /// Width and height are resolved separately. Each takes the authoring value if present,
        /// then its own legacy key, then the matching part of
        /// ProjectProvider.DefaultHighDefinitionProjectSize, so a stored width can pair with a
        /// default height.
        /// </summary>
        public static Size DefaultProjectSize
        {
            get => new Size(
                AuthoringSettings?.DefaultProjectWidth ?? GetSetting<int>("defaultprojwidth", ProjectProvider.DefaultHighDefinitionProjectSize.Width),
                AuthoringSettings?.DefaultProjectHeight ?? GetSetting<int>("defaultprojheight", ProjectProvider.DefaultHighDefinitionProjectSize.Height));
            // The update sets both record fields in one copy, while the legacy path writes width
            // and then height as two separate keys.
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { DefaultProjectWidth = value.Width, DefaultProjectHeight = value.Height },
                () =>
                {
                    SetSetting("defaultprojwidth", value.Width);
                    SetSetting("defaultprojheight", value.Height);
                });
        }

        /// <summary>
        /// The Confirm* flags below all default to true, so each confirmation shows until the user
        /// turns it off; ResetDontShowAgainPrompts sets each back to true.
        /// </summary>
        public static bool ConfirmSlideLayerDelete
        {
            get => WorkspaceSettings?.ConfirmSlideLayerDelete ?? GetSetting("confirmslidelayerdelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmSlideLayerDelete = value },
                () => SetSetting("confirmslidelayerdelete", value));
        }

        public static bool ConfirmSlideDelete
        {
            get => WorkspaceSettings?.ConfirmSlideDelete ?? GetSetting("confirmslidedelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmSlideDelete = value },
                () => SetSetting("confirmslidedelete", value));
        }

        public static bool ConfirmShapeStateDelete
        {
            get => WorkspaceSettings?.ConfirmShapeStateDelete ?? GetSetting("confirmshapestatedelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmShapeStateDelete = value },
                () => SetSetting("confirmshapestatedelete", value));
        }

        public static bool ConfirmShapeStateDeleteOnShapeMerge
        {
            get => WorkspaceSettings?.ConfirmShapeStateDeleteOnShapeMerge ?? GetSetting("confirmshapestatedeleteonmerge", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmShapeStateDeleteOnShapeMerge = value },
                () => SetSetting("confirmshapestatedeleteonmerge", value));
        }

        public static bool ConfirmVariableDelete
        {
            get => WorkspaceSettings?.ConfirmVariableDelete ?? GetSetting("confirmvariabledelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmVariableDelete = value },
                () => SetSetting("confirmvariabledelete", value));
        }

        public static bool ConfirmTriggerDelete
        {
            get => WorkspaceSettings?.ConfirmTriggerDelete ?? GetSetting("confirmtriggerdelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmTriggerDelete = value },
                () => SetSetting("confirmtriggerdelete", value));
        }

        public static bool ConfirmAudioDelete
        {
            get => WorkspaceSettings?.ConfirmAudioDelete ?? GetSetting("confirmaudiodelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmAudioDelete = value },
                () => SetSetting("confirmaudiodelete", value));
        }

        /// <summary>
        /// Mixed-case key, used with exactly this spelling in both accessors.
        /// </summary>
        public static bool ConfirmClosedCaptionsTranslationExport
        {
            get => WorkspaceSettings?.ConfirmClosedCaptionsTranslationExport ?? GetSetting("ConfirmClosedCaptionsTranslationExport", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmClosedCaptionsTranslationExport = value },
                () => SetSetting("ConfirmClosedCaptionsTranslationExport", value));
        }

        public static bool ConfirmAoEol
        {
            get => WorkspaceSettings?.ConfirmAoEol ?? GetSetting("ConfirmAoEol", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmAoEol = value },
                () => SetSetting("ConfirmAoEol", value));
        }

        /// <summary>
        /// Whether the notice about converting WebM video is shown again (the user's "don't show
        /// again" clears it).
        /// </summary>
        public static bool ShowWebmVideoConversionNotice
        {
            // Reads and writes only the legacy store and is not routed through
            // SetPersistedSetting.
            get => GetSetting("showwebmvideoconversionnotice", true);
            set => SetSetting("showwebmvideoconversionnotice", value);
        }

        /// <summary>
        /// Grid and guide flags belong to AuthoringSettings. They default to off, except
        /// ShowSmartGuides and SnapObjectsToObjects, which default to on.
        /// </summary>
        public static bool ShowGrid
        {
            get => AuthoringSettings?.ShowGrid ?? GetSetting("showgrid", false);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { ShowGrid = value },
                () => SetSetting("showgrid", value));
        }

        public static bool ShowGuides
        {
            get => AuthoringSettings?.ShowGuides ?? GetSetting("showguides", false);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { ShowGuides = value },
                () => SetSetting("showguides", value));
        }

        public static bool ShowSmartGuides
        {
            get => AuthoringSettings?.ShowSmartGuides ?? GetSetting("showsmartguides", true);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { ShowSmartGuides = value },
                () => SetSetting("showsmartguides", value));
        }

        public static bool LockGuides
        {
            get => AuthoringSettings?.LockGuides ?? GetSetting("lockguides", false);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { LockGuides = value },
                () => SetSetting("lockguides", value));
        }

        public static bool SnapObjectsToGrid
        {
            get => AuthoringSettings?.SnapObjectsToGrid ?? GetSetting("snapobjectstogrid", false);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { SnapObjectsToGrid = value },
                () => SetSetting("snapobjectstogrid", value));
        }

        public static bool SnapObjectsToObjects
        {
            get => AuthoringSettings?.SnapObjectsToObjects ?? GetSetting("snapobjectstoobjects", true);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { SnapObjectsToObjects = value },
                () => SetSetting("snapobjectstoobjects", value));
        }

        /// <summary>
        /// Fallback spacing is 8. The value is stored as given with no range check here, so zero or
        /// negative values pass through.
        /// </summary>
        public static int GridSpacing
        {
            get => AuthoringSettings?.GridSpacing ?? GetSetting("gridspacing", 8);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { GridSpacing = value },
                () => SetSetting("gridspacing", value));
        }

        public static bool ShowNotes
        {
            get => AuthoringSettings?.ShowNotes ?? GetSetting("shownotes", true);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { ShowNotes = value },
                () => SetSetting("shownotes", value));
        }

        /// <summary>
        /// AppOptions, AudioSettings and PublishSettings are stored and returned as opaque strings
        /// with an empty-string fallback; this class does not parse them.
        /// </summary>
        public static string AppOptions
        {
            get => WorkspaceSettings?.AppOptions ?? GetSetting("appoptions", string.Empty)!;
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { AppOptions = value },
                () => SetSetting("appoptions", value));
        }

        public static string AudioSettings
        {
            get => WorkspaceSettings?.AudioSettings ?? GetSetting("audiosettings", string.Empty)!;
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { AudioSettings = value },
                () => SetSetting("audiosettings", value));
        }

        public static string PublishSettings
        {
            get => WorkspaceSettings?.PublishSettings ?? GetSetting("publishsettings", string.Empty)!;
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { PublishSettings = value },
                () => SetSetting("publishsettings", value));
        }

        public static bool PromptUnpublishableContent
        {
            get => WorkspaceSettings?.PromptUnpublishableContent ?? GetSetting("PromptUnpublishableContent", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { PromptUnpublishableContent = value },
                () => SetSetting("PromptUnpublishableContent", value));
        }

        /// <summary>
        /// Stored as a percentage with fallback 100F, whereas the panel sizes below are stored as
        /// ratios.
        /// </summary>
        public static float ZoomPercent
        {
            get => WorkspaceSettings?.ZoomPercent ?? GetSetting("Default.ZoomPercent", 100F);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ZoomPercent = value },
                () => SetSetting("Default.ZoomPercent", value));
        }

        /// <summary>
        /// Panel sizes are ratios, with fallbacks 0.1F for the left panels and 0.2F for the bottom
        /// ones; nothing here clamps them.
        /// </summary>
        public static float LeftSidePanelWidthRatio
        {
            get => WorkspaceSettings?.LeftSidePanelWidthRatio ?? GetSetting<float>("Default.LeftSidePanelWidthRatio", 0.1F);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { LeftSidePanelWidthRatio = value },
                () => SetSetting("Default.LeftSidePanelWidthRatio", value));
        }

        public static float ThreeSixtyDegreeMediaEditorLeftSidePanelWidthRatio
        {
            get => WorkspaceSettings?.ThreeSixtyDegreeMediaEditorLeftSidePanelWidthRatio ?? GetSetting<float>("Default.ThreeSixtyDegreeMediaEditor.LeftSidePanelWidthRatio", 0.1F);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ThreeSixtyDegreeMediaEditorLeftSidePanelWidthRatio = value },
                () => SetSetting("Default.ThreeSixtyDegreeMediaEditor.LeftSidePanelWidthRatio", value));
        }

        public static float BottomSidePanelHeightRatio
        {
            get => WorkspaceSettings?.BottomSidePanelHeightRatio ?? GetSetting<float>("Default.BottomSidePanelHeightRatio", 0.2F);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { BottomSidePanelHeightRatio = value },
                () => SetSetting("Default.BottomSidePanelHeightRatio", value));
        }

        /// <summary>
        /// The right panel width is an absolute int kept only in the legacy store, once per UI
        /// culture. For example, with CurrentUiCulture en-US the key is
        /// Default.RightSidePanelWidth.en-US.
        /// </summary>
        public static void SetRightSidePanelWidth(int value)
        {
            SetSetting(GetLocallyTaggedPropertyName("Default.RightSidePanelWidth"), value);
        }

        /// <summary>
        /// The caller supplies the fallback, which is returned when nothing is stored under the
        /// current culture's key.
        /// </summary>
        public static int GetRightSidePanelWidth(int defaultWidth)
        {
            return GetSetting<int>(GetLocallyTaggedPropertyName("Default.RightSidePanelWidth"), defaultWidth);
        }

        public static float BottomClosablePinnablePanelHeightRatio
        {
            get => WorkspaceSettings?.BottomClosablePinnablePanelHeightRatio ?? GetSetting<float>("Default.BottomClosablePinnablePanelHeightRatio", 0.2F);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { BottomClosablePinnablePanelHeightRatio = value },
                () => SetSetting("Default.BottomClosablePinnablePanelHeightRatio", value));
        }

        /// <summary>
        /// Pinned falls back to false, while BottomClosablePinnablePanelCollapsed below falls back
        /// to true.
        /// </summary>
        public static bool BottomClosablePinnablePanelPinned
        {
            get => WorkspaceSettings?.BottomClosablePinnablePanelPinned ?? GetSetting<bool>("Default.BottomClosablePinnablePanelPinned", false);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { BottomClosablePinnablePanelPinned = value },
                () => SetSetting("Default.BottomClosablePinnablePanelPinned", value));
        }

        public static bool BottomClosablePinnablePanelCollapsed
        {
            get => WorkspaceSettings?.BottomClosablePinnablePanelCollapsed ?? GetSetting<bool>("Default.BottomClosablePinnablePanelCollapsed", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { BottomClosablePinnablePanelCollapsed = value },
                () => SetSetting("Default.BottomClosablePinnablePanelCollapsed", value));
        }

        /// <summary>
        /// The legacy key is Default.StageImageSize, not the property name.
        /// </summary>
        public static ImageSize ImageSize
        {
            get => WorkspaceSettings?.ImageSize ?? GetSetting<ImageSize>("Default.StageImageSize", default(ImageSize));
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ImageSize = value },
                () => SetSetting("Default.StageImageSize", value));
        }

        /// <summary>
        /// The fallback player GUID is a fixed literal, constructed on every read that reaches the
        /// legacy store.
        /// </summary>
        public static Guid DefaultPlayerGuid
        {
            get => WorkspaceSettings?.DefaultPlayerGuid
                   ?? GetSetting("Default.DefaultPlayerGuid", new Guid("31EE92C5-E2DB-4F28-9F3B-CC6D39CA8867"));
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { DefaultPlayerGuid = value },
                () => SetSetting("Default.DefaultPlayerGuid", value));
        }

        /// <summary>
        /// Cache for CurrentUiCulture, null until the first read.
        /// </summary>
        private static CultureInfo? currentUiCulture;

        public static CultureInfo CurrentUiCulture
        {
            // Read once from the configuration's CultureSetting and then kept. A later change to
            // that setting is seen neither here nor in the culture-tagged keys built from it.
            // Concurrent first reads may each assign it from the same source.
            get => currentUiCulture ?? (currentUiCulture = Zaldaren.Configuration.Instances.CultureSetting.Culture);
        }

        public static ZaldarenCultureCode ZaldarenCulture
        {
            // Maps the culture's name, for example en-US, to the enum through
            // ZaldarenCultureCodeInfo.CodeToEnum.
            get => ZaldarenCultureCodeInfo.CodeToEnum(CurrentUiCulture.ToString());
        }

        /// <summary>
        /// An empty string marks the cache as not loaded, so an empty file leaves it empty and is
        /// read again on the next get.
        /// </summary>
        private static string customColors = string.Empty;

        /// <summary>
        /// The custom colors, cached and stored in customcolors.xml.
        /// </summary>
        public static string CustomColors
        {
            get
            {
                // A non-empty cached value is returned without touching the file.
                if (!string.IsNullOrEmpty(customColors))
                    return customColors;
                // The file sits in the channel-versioned product data folder, not in the legacy
                // settings store.
                var colorsFilePath = Path.Combine(FileEnvironmentSettings.ChannelVersionedProductApplicationData, "customcolors.xml");
                // A missing file returns the still-empty cache and does not create the file.
                if (!File.Exists(colorsFilePath))
                    return customColors;
                // Read errors are not caught, so an exception while opening or reading the file
                // reaches the caller.
                using (var sr = new StreamReader(colorsFilePath))
                {
                    customColors = sr.ReadToEnd();
                    return customColors;
                }
            }
            set
            {
                // The comparison ignores case. A value that differs from the cache only in letter
                // case, for example FF00AA against ff00aa, is neither cached nor written.
                if (string.Compare(customColors, value, StringComparison.OrdinalIgnoreCase) == 0)
                    return;
                // The cache is updated before the write. If the write fails, this process still
                // holds the new text while the file keeps the old one.
                customColors = value;
                var colorsFilePath = Path.Combine(FileEnvironmentSettings.ChannelVersionedProductApplicationData, "customcolors.xml");
                // Only IOException is caught and dropped; other exceptions, such as
                // UnauthorizedAccessException, propagate out of the setter.
                try
                {
                    // The false argument overwrites the file rather than appending to it.
                    using (var sw = new StreamWriter(colorsFilePath, false))
                    {
                        sw.Write(customColors);
                    }
                }
                catch (IOException)
                {
                }
            }
        }

        /// <summary>
        /// Legacy key for ResourcesFolderLocation, shared by both accessors.
        /// </summary>
        private const string ResourcesFolderLocationKeyName = "resourceFolderLocation";

        public static string ResourcesFolderLocation
        {
            // Falls back to the user's Documents folder, computed on each read that reaches the
            // legacy store.
            get => WorkspaceSettings?.ResourcesFolderLocation
                   ?? GetSetting(ResourcesFolderLocationKeyName, Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments))!;
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ResourcesFolderLocation = value },
                () => SetSetting(ResourcesFolderLocationKeyName, value));
        }

        /// <summary>
        /// Plain static slot with no default value; it stays null until a caller assigns an
        /// upgrader.
        /// </summary>
        public static ILegacyAnimationUpgrader? LegacyAnimationUpgrader { get; set; }

        public static string ThemeSaveFilter
        {
            get
            {
                // The resource format string receives the legacy theme extension as {0} and the
                // current extension as {1}, formatted with the invariant culture. Both extensions
                // are taken from ThemesProvider.Current on each read.
                return string.Format(CultureInfo.InvariantCulture, StockResources.GetString("ThemeSaveFilter"),
                    ThemesProvider.Current.ThemeLegacyExtension,
                    ThemesProvider.Current.ThemeExtension);
            }
        }

        public static string ThemeOpenFilter
        {
            get
            {
                // Same placeholder order as ThemeSaveFilter, using the ThemeOpenFilter resource.
                return string.Format(CultureInfo.InvariantCulture, StockResources.GetString("ThemeOpenFilter"),
                    ThemesProvider.Current.ThemeLegacyExtension,
                    ThemesProvider.Current.ThemeExtension);
            }
        }

        /// <summary>
        /// Also defaults to true and is among the flags ResetDontShowAgainPrompts restores.
        /// </summary>
        public static bool ConfirmRecordingDelete
        {
            get => WorkspaceSettings?.ConfirmRecordingDelete ?? GetSetting("confirmrecordingdelete", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { ConfirmRecordingDelete = value },
                () => SetSetting("confirmrecordingdelete", value));
        }

        /// <summary>
        /// Tab names fall back to Basic Layouts and Graded. The stored string is returned as is,
        /// with no check that such a tab exists.
        /// </summary>
        public static string InsertSlideDefaultTab
        {
            get => AuthoringSettings?.InsertSlideDefaultTab ?? GetSetting("InsertSlideDefaultTab", "Basic Layouts")!;
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { InsertSlideDefaultTab = value },
                () => SetSetting("InsertSlideDefaultTab", value));
        }

        public static string InsertSlideQuizzingDefaultTab
        {
            get => AuthoringSettings?.InsertSlideQuizzingDefaultTab ?? GetSetting("InsertSlideQuizzingDefaultTab", "Graded")!;
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { InsertSlideQuizzingDefaultTab = value },
                () => SetSetting("InsertSlideQuizzingDefaultTab", value));
        }

        /// <summary>
        /// Both indexes fall back to 0 and are not range-checked here.
        /// </summary>
        public static int DefaultNewGradedIndex
        {
            get => AuthoringSettings?.DefaultNewGradedIndex ?? GetSetting("DefaultNewGradedIndex", 0);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { DefaultNewGradedIndex = value },
                () => SetSetting("DefaultNewGradedIndex", value));
        }

        public static int DefaultNewFreeformIndex
        {
            get => AuthoringSettings?.DefaultNewFreeformIndex ?? GetSetting("DefaultNewFreeformIndex", 0);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { DefaultNewFreeformIndex = value },
                () => SetSetting("DefaultNewFreeformIndex", value));
        }

        public static string DefaultTemplateName
        {
            // Falls back to DefaultInstalledTemplateName when neither store has a name.
            get => AuthoringSettings?.DefaultTemplateName ?? GetSetting("defaultTemplateName", DefaultInstalledTemplateName)!;
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { DefaultTemplateName = value },
                () => SetSetting("defaultTemplateName", value));
        }

        /// <summary>
        /// Stored as plain ints with fallback 0; this class gives the numbers no meaning of its
        /// own.
        /// </summary>
        public static int ScreenRecordingInsertMode
        {
            get => AuthoringSettings?.ScreenRecordingInsertMode ?? GetSetting("ScreenRecordingInsertMode", 0);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { ScreenRecordingInsertMode = value },
                () => SetSetting("ScreenRecordingInsertMode", value));
        }

        public static int ScreenRecordingSelectedStepByStepMode
        {
            get => AuthoringSettings?.ScreenRecordingSelectedStepByStepMode ?? GetSetting("ScreenRecordingSelectedStepByStepMode", 0);
            set => SetPersistedSetting<AuthoringSettings>(
                settings => settings with { ScreenRecordingSelectedStepByStepMode = value },
                () => SetSetting("ScreenRecordingSelectedStepByStepMode", value));
        }

        public static bool ShowAiAltTextUploadImageInBulkOnLaunchPrompt
        {
            // The AI flags live in AiSettings and route their writes through SetPersistedSetting
            // like the workspace flags.
            get => AiSettings?.ShowAiAltTextUploadImageInBulkOnLaunchPrompt ?? GetSetting("showaialttextuploadimageinbulkonlaunchprompt", true);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { ShowAiAltTextUploadImageInBulkOnLaunchPrompt = value },
                () => SetSetting("showaialttextuploadimageinbulkonlaunchprompt", value));
        }

        /// <summary>
        /// Whether the AI 3D generation asks before uploading the user's pictures (the user's
        /// "don't ask again" clears it).
        /// </summary>
        public static bool ShowAiImageTo3DUploadImagePrompt
        {
            // Legacy store only, like ShowWebmVideoConversionNotice.
            get => GetSetting("showaiimageto3duploadimageprompt", true);
            set => SetSetting("showaiimageto3duploadimageprompt", value);
        }

        public static bool KickoffBulkAiAltTextFlowOnLaunch
        {
            get => AiSettings?.KickoffBulkAiAltTextFlowOnLaunch ?? GetSetting("kickoffbulkaialttextflowonlaunch", true);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { KickoffBulkAiAltTextFlowOnLaunch = value },
                () => SetSetting("kickoffbulkaialttextflowonlaunch", value));
        }

        public static bool OpenAccessibilityCheckerFloated
        {
            get => WorkspaceSettings?.OpenAccessibilityCheckerFloated ?? GetSetting("openaccessibilitycheckerfloated", true);
            set => SetPersistedSetting<WorkspaceSettings>(
                settings => settings with { OpenAccessibilityCheckerFloated = value },
                () => SetSetting("openaccessibilitycheckerfloated", value));
        }

        public static bool IsAiChatExperimentalFeaturesEnabled
        {
            // Falls back to false, as does GenerateAiCaptionsOnProjectOpen; the other AI flags
            // here fall back to true.
            get => AiSettings?.IsAiChatExperimentalFeaturesEnabled ?? GetSetting("IsAiChatExperimentalFeaturesEnabled", false);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { IsAiChatExperimentalFeaturesEnabled = value },
                () => SetSetting("IsAiChatExperimentalFeaturesEnabled", value));
        }

        public static bool GenerateAiCaptionsOnImport
        {
            get => AiSettings?.GenerateAiCaptionsOnImport ?? GetSetting("GenerateAiCaptionsOnImport", true);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { GenerateAiCaptionsOnImport = value },
                () => SetSetting("GenerateAiCaptionsOnImport", value));
        }

        public static bool GenerateAiCaptionsOnProjectOpen
        {
            get => AiSettings?.GenerateAiCaptionsOnProjectOpen ?? GetSetting("GenerateAiCaptionsOnProjectOpen", false);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { GenerateAiCaptionsOnProjectOpen = value },
                () => SetSetting("GenerateAiCaptionsOnProjectOpen", value));
        }

        public static bool GenerateAiAltTextWhenMissing
        {
            get => AiSettings?.GenerateAiAltTextWhenMissing ?? GetSetting("GenerateAiAltTextWhenMissing", true);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { GenerateAiAltTextWhenMissing = value },
                () => SetSetting("GenerateAiAltTextWhenMissing", value));
        }

        public static bool ShowAiAutoGenSettingsDialog
        {
            get => AiSettings?.ShowAiAutoGenSettingsDialog ?? GetSetting("ShowAiAutoGenSettingsDialog", true);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { ShowAiAutoGenSettingsDialog = value },
                () => SetSetting("ShowAiAutoGenSettingsDialog", value));
        }

        public static bool ShowNewAiAutoGenSettingsDialog
        {
            get => AiSettings?.ShowNewAiAutoGenSettingsDialog ?? GetSetting("ShowNewAiAutoGenSettingsDialog", true);
            set => SetPersistedSetting<AiSettings>(
                settings => settings with { ShowNewAiAutoGenSettingsDialog = value },
                () => SetSetting("ShowNewAiAutoGenSettingsDialog", value));
        }

        public static string GetLocallyTaggedPropertyName(string propertyName)
        {
            // Joins the name and the culture's name with a dot, for example
            // Default.RightSidePanelWidth and en-US give Default.RightSidePanelWidth.en-US.
            return string.Format("{0}.{1}", propertyName, CurrentUiCulture);
        }

        public static void SetSetting(string name, object value)
        {
            // Legacy write path used by every legacyWrite callback. The value is passed as object,
            // so bools, ints, floats, Guids and enums arrive boxed.
            EnvironmentSettings.SetSetting(name, value);
        }

        public static T GetSetting<T>(string name, T defaultValue)
        {
            // Legacy read path; passes the name and fallback straight to EnvironmentSettings.
            return EnvironmentSettings.GetSetting(name, defaultValue);
        }

        public static bool CanSaveToFile(string? fileName)
        {
            // Only null and empty names return false. Whitespace-only names return true, and the
            // method checks neither the path nor whether the file exists.
            return !String.IsNullOrEmpty(fileName);
        }

        public static void ResetDontShowAgainPrompts()
        {
            // The environment's own prompts are reset first. Each flag below is then set through
            // its own setter, so it reaches the options persistence or the legacy store exactly as
            // a user change would.
            EnvironmentSettings.ResetDontShowAgainPrompts();

            ConfirmSlideDelete = true;
            ConfirmVariableDelete = true;
            ConfirmTriggerDelete = true;
            ConfirmSlideLayerDelete = true;
            ConfirmShapeStateDelete = true;
            ConfirmShapeStateDeleteOnShapeMerge = true;
            ConfirmAudioDelete = true;
            ConfirmClosedCaptionsTranslationExport = true;
            ConfirmAoEol = true;
            ConfirmRecordingDelete = true;
            ShowAiAltTextUploadImageInBulkOnLaunchPrompt = true;
            // This flag uses only the legacy store, so its reset writes the legacy key directly.
            ShowAiImageTo3DUploadImagePrompt = true;
            KickoffBulkAiAltTextFlowOnLaunch = true;
            ShowAiAutoGenSettingsDialog = true;
            ShowNewAiAutoGenSettingsDialog = true;
        }

        private static IOptionsMonitor<TSettings>? GetOptionsMonitor<TSettings>() where TSettings : class
        {
            // Autofac's ResolveOptional returns null rather than throwing when the type is not
            // registered, and a null container also yields null.
            return ContainerFactoryBase.Container?.ResolveOptional<IOptionsMonitor<TSettings>>();
        }

        private static void SetPersistedSetting<TSettings>(Func<TSettings, TSettings> update, Action legacyWrite)
            where TSettings : class, new()
        {
            // Read into a local so the null check and the save use the same instance.
            var persistence = SettingsPersistence;
            if (persistence is null)
            {
                // With no persistence service, only the legacy key is written and the options
                // snapshot is left unchanged.
                legacyWrite();
                return;
            }

            // The service receives both the record update and the legacy callback and decides
            // inside TrySaveImmediate how they are used; any result it returns is not inspected
            // here.
            persistence.TrySaveImmediate(update, legacyWrite);
        }
    }
}
