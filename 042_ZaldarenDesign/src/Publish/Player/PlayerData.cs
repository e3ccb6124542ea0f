/*
 * Stores the settings of one course player and turns them into published frame objects. Most
 * switches live in a tree of named options under ControlOptions, and the typed properties here
 * read and write entries in that tree by name, usually falling back to a default when an entry is
 * missing. Player data is written out in two ways: as XML through SaveToFile and SaveToStream, and
 * through the ISerializable pair GetObjectData/SetObjectData, which the history save and restore
 * also use. Publishing starts in GetFrameObject, or GetLanguageFrameObject for one extra language,
 * which fill a bwFrame section by section. While doing so they record every string that needs font
 * glyphs, both with the player service and in three per-style StringBuilders. ApplyVersionChanges
 * brings data saved by older player versions up to CurrentPlayerVersion.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using System.Xml;
using System.Xml.Serialization;
using Autofac;
using Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen;
using CharacterRange = Zaldaren.AxInterop.ShockwaveFlashObjects.SwfGen.CharacterRange;
using Zaldaren.Bridgewater;
using Zaldaren.Bridgewater.Common;
using Zaldaren.Bridgewater.Common.Drawing;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Bridgewater.Player.Events;
using Zaldaren.Bridgewater.Player.Events.Object;
using Zaldaren.Bridgewater.Player.Objects;
using Zaldaren.Configuration;
using Zaldaren.Design.Commands;
using Zaldaren.Design.Localization;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.Properties;
using Zaldaren.Design.Publish.Player.StringUpgrader;
using Zaldaren.Design.Publish.Player.Toc.Model;
using Zaldaren.Design.Triggers;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Drawing;
using Zaldaren.Drawing.Text;
using Zaldaren.Globalization;
using Zaldaren.Globalization.HumanTranslationReview;
using Zaldaren.History;
using static Zaldaren.Instances;
using Zaldaren.IO;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Package;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Resources;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Text;
using Zaldaren.Timeline.Model;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms;
using Zaldaren.Windows.Forms.Commands;
using static Zaldaren.Windows.Forms.Instances;
using Zaldaren.Windows.Forms.Publishing;
using Zaldaren.Windows.Forms.Spelling;
using Zaldaren.Xml;
using HtmlAgilityPack;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using Newtonsoft.Json;
using Serilog;
using FontStyle = System.Drawing.FontStyle;
using Html = Zaldaren.Text.Html;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// Abstract base for player data, serialized with the XML root element "player". Subclasses can
    /// override PreparePlayerControlOptions, EnsureConsistency, GetControlState, AddOptionListItem,
    /// GetTranscriptPublisher, AddStringTableBlocksToSpellCheck, OnLoaded and the ISerializable
    /// pair to add their own behaviour.
    /// </summary>
    [Serializable]
    [XmlRoot("player")]
    public abstract class PlayerData : IPlayerData, IPlayerFrameData, INavigationRestrictionRules, ITranslationItemsProvider, IHistoryData, ISerializable, IAssetUser, IAssetConsumer, IDisplayedTranslationNode, ITranslationNode, IProjectNode, IPlayerImage, IDeserializationCallback, ICloneable, IDisposable, ITranslatableStringParent
    {
        /// <summary>
        /// Written as the "restrictbuttons" attribute and starts as true on every new instance.
        /// </summary>
        [XmlAttribute("restrictbuttons")]
        public bool RestrictPlayerButtons { get; set; } = true;

        #region Fields

        /// <summary>
        /// Maps the short keys that the unified player's prompts look up to the ids of the strings
        /// that supply their text in the player string table. GetStringTable reads it only for the
        /// unified player type. Three keys share the same source string for their button text, so
        /// that one string is emitted under three names.
        /// </summary>
        private readonly IReadOnlyDictionary<string, string> promptDictionary = new Dictionary<string, string>()
        {
            { "invalid_prompt_button", "KnownPlayerString.Ok" },
            { "invalid_prompt_message", "KnownPlayerString.InvalidAnswerText" },
            { "invalid_prompt_title", "KnownPlayerString.InvalidAnswer" },
            { "print_prompt_button", "KnownPlayerString.Ok" },
            { "print_prompt_title", "KnownPlayerString.PrintPromptTitle" },
            { "print_prompt_message", "KnownPlayerString.PrintPromptText" },
            { "timer_prompt_button", "KnownPlayerString.Ok" },
            { "timer_prompt_title", "KnownPlayerString.TimeLimitExceeded" },
            { "timer_prompt_message", "KnownPlayerString.TimeLimitText" }
        };

        /// <summary>
        /// Filled lazily by the FrameDefaultData property, so code should read the property and not
        /// this field.
        /// </summary>
        private FrameDefaultData defaultframedata;
        private Bridgewater.Frame.eProductCode productCode = Bridgewater.Frame.eProductCode.Storyline;
        /// <summary>
        /// A null or empty value is reported as "Default Player" by InheritedFrom, but
        /// GetObjectData stores the raw field.
        /// </summary>
        private string inheritedfrom;
        /// <summary>
        /// Created on first read of Outline, then cleared and refilled from the published content
        /// by each AddOutlineData call.
        /// </summary>
        private Zaldaren.Design.UI.PlayerTemplate.TemplatePlayerOutline outline;
        private AltTextOptions logoAltTextOptions;
        /// <summary>
        /// Filled by CreatePlayerStringTable with the built-in value of every string that a custom
        /// table overwrote. ApplyVersionChangePlayerStringUpgrades then passes it to
        /// PlayerStringUpgrader.
        /// </summary>
        private Dictionary<string, string> defaultStringValues = new Dictionary<string, string>();
        /// <summary>
        /// The four font fields hold separate choices for the classic and unified player types.
        /// Their getters swap any font that is not installed for the default of that player type.
        /// </summary>
        private string fontname = ZaldarenFontNames.OpenSans;
        private string closedCaptionsFontName = ZaldarenFontNames.OpenSans;
        private string unifiedFontname = ZaldarenFontNames.Lato;
        private string unifiedClosedCaptionsFontName = ZaldarenFontNames.Lato;
        private int fontScalingPercentage = 100;
        /// <summary>
        /// Caption font scale in percent, published as the "size" option of the ccOptions group in
        /// AddCcOptionsGroup.
        /// </summary>
        [XmlAttribute("captionFontScale")]
        public int CaptionFontScalingPercentage { get; set; } = 100;
        private PlayerSettingsAnalytics settingsAnalytics;
        private string name;
        private string timerformat = string.Empty;
        /// <summary>
        /// Fixed text direction, used whenever languageControlsTextDirection is false or no
        /// language is given to GetRightToLeft.
        /// </summary>
        private bool righttoleft = false;
        /// <summary>
        /// When true, GetRightToLeft takes the direction from the language passed in, and
        /// righttoleft only serves as the fallback for calls without a language.
        /// </summary>
        [XmlElement("languageControlsTextDirection")]
        private bool languageControlsTextDirection = false;
        private PlayerControlOptions controloptions;
        /// <summary>
        /// True once a title has been typed for this player. Without it GetTitle and
        /// GetTitleForLanguage return the project's title instead of the stored one. It is
        /// persisted under the key "titleset".
        /// </summary>
        private bool userDefinedTitle = false;
        private const string ControlOptionEnableKeyboardShortcut = "enableKeyboardShortcuts";
        /// <summary>
        /// Written into playerversion at the end of ApplyVersionChanges. The upgrade steps compare
        /// playerversion with lower values to decide whether they run.
        /// </summary>
        private const int CurrentPlayerVersion = 3;
        /// <summary>
        /// Only returned by Chromeless for the unified player type or while XML is being written.
        /// See that getter.
        /// </summary>
        private bool chromeless = false;
        private PlayerColorScheme colorscheme;
        private PlayerColorScheme unifiedColorScheme;
        private PlayerCustomColors customColors;
        /// <summary>
        /// Null means "not chosen". ThemeKind then tries to guess it from the unified scheme name.
        /// </summary>
        private PlayerThemeKind? themeKind;
        private NavigationSettings navigationsettings;
        private PlayerStringTable stringtable;
        private const string ChineseCultureInfoName = "zh-CN";
        private const string ChineseFontName = "Microsoft YaHei";
        private PlayerStringLocalization localizedTextLabels;
        private LocalizedString localizedTextLabelTables;
        private PlayerAccessibilitySettings accessibilitySettings;
        private PlayerLogo logo;
        private CourseThumbnailImage courseThumbnail;
        private PlayerResources resources;
        private PlayerGlossary glossary;
        private PlayerLinks links;
        private Guid guid = Guid.NewGuid();
        /// <summary>
        /// Backs the explicit IPlayerData.OnPlayerModified event. It is raised by the Modified
        /// setter.
        /// </summary>
        private EventHandler<TypedEventArgs<bool>> onPlayerModified;
        private bool modified = false;
        /// <summary>
        /// Starts at -1 for a newly built instance. SetObjectData uses -2 instead when the key is
        /// absent. The -1 value lets the version-1 upgrade steps skip fresh data.
        /// </summary>
        private int playerversion = -1;
        /// <summary>
        /// Defaults to the classic player type. The PlayerType setter has side effects, but this
        /// field does not.
        /// </summary>
        private string playerType = PlayerClassicHelper.PlayerType;
        // Player/Frame controls
        private const string HasPreviousButton = "p";
        private const string HasNoPreviousButton = "np";
        private const string HasNextButton = "x";
        private const string HasNoNextButton = "nx";
        private const string HasPreviousGesture = "a";
        private const string HasNoPreviousGesture = "na";
        private const string HasNextGesture = "b";
        private const string HasNoNextGesture = "nb";
        private const string HasSubmitButton = "s";
        private const string HasNoSubmitButton = "ns";
        private const string HasFinishButton = "f";
        private const string HasNoFinishButton = "nf";
        private const string HasSubmitAllButton = "s";
        private const string HasNoSubmitAllButton = "ns";

        /// <summary>
        /// The three builders record the text already queued for glyph embedding in regular, bold
        /// and italic style. AllCharsEmbedded tests against them. ClearEmbeddedText replaces them
        /// at the start of each GetFrameObject and in Dispose.
        /// </summary>
        [SerializationTestIgnore]
        private StringBuilder embeddedtext = new StringBuilder();
        [SerializationTestIgnore]
        private StringBuilder embeddedtextBold = new StringBuilder();
        [SerializationTestIgnore]
        private StringBuilder embeddedtextItalic = new StringBuilder();
        /// <summary>
        /// True only while SaveToFile runs. The ShouldSerialize methods read it to leave resources,
        /// glossary and localized labels out of the file, and Chromeless reads it to return the
        /// stored flag.
        /// </summary>
        private bool saving = false;
        /// <summary>
        /// True only inside SaveToStream, around the serializer call, so that Chromeless returns
        /// the stored flag while the XML is written.
        /// </summary>
        private bool serializingXml;
        /// <summary>
        /// Resolved from the Autofac container the first time JoinableTaskFactory is read.
        /// </summary>
        private JoinableTaskFactory joinableTaskFactory;

        #endregion

        #region Constructors

        /// <summary>
        /// Leaves every sub-object null. The lazy property getters and
        /// IDeserializationCallback.OnDeserialization create them when they are needed.
        /// </summary>
        protected PlayerData()
        {
        }

        /// <summary>
        /// Starts a new player for the given project with empty navigation settings, resources,
        /// glossary, logo, links, control options and frame defaults. The remaining sub-objects are
        /// created lazily.
        /// </summary>
        protected PlayerData(IPlayerProject project)
            : this()
        {
            Project = project;
            navigationsettings = new NavigationSettings();
            resources = new PlayerResources();
            glossary = new PlayerGlossary();
            Logo = new PlayerLogo();
            links = new PlayerLinks();
            controloptions = new PlayerControlOptions();
            defaultframedata = new FrameDefaultData();
        }

        /// <summary>
        /// Copy constructor used for cloning. Unlike Clone, it keeps the source guid. Sub-objects
        /// are copied with ObjectCloner.CloneMember under the given options, while strings and
        /// flags are plain assignments. Project, FileName and productCode are not copied here.
        /// </summary>
        protected PlayerData(PlayerData other, CopyOptions copyOptions)
        {
            guid = other.guid;
            inheritedfrom = other.inheritedfrom;
            name = other.name;
            fontname = other.fontname;
            unifiedFontname = other.unifiedFontname;
            closedCaptionsFontName = other.closedCaptionsFontName;
            unifiedClosedCaptionsFontName = other.unifiedClosedCaptionsFontName;
            colorscheme = ObjectCloner.CloneMember(other.colorscheme, copyOptions);
            unifiedColorScheme = ObjectCloner.CloneMember(other.unifiedColorScheme, copyOptions);
            customColors = ObjectCloner.CloneMember(other.customColors, copyOptions);
            themeKind = other.themeKind;
            navigationsettings = ObjectCloner.CloneMember(other.navigationsettings, copyOptions);
            stringtable = ObjectCloner.CloneMember(other.stringtable, copyOptions);
            localizedTextLabels = ObjectCloner.CloneMember(other.localizedTextLabels, copyOptions);
            localizedTextLabelTables = ObjectCloner.CloneMember(other.localizedTextLabelTables, copyOptions);
            accessibilitySettings = ObjectCloner.CloneMember(other.accessibilitySettings, copyOptions);
            logo = ObjectCloner.CloneMember(other.logo, copyOptions);
            courseThumbnail = ObjectCloner.CloneMember(other.courseThumbnail, copyOptions);
            glossary = ObjectCloner.CloneMember(other.glossary, copyOptions);
            resources = ObjectCloner.CloneMember(other.resources, copyOptions);
            links = ObjectCloner.CloneMember(other.links, copyOptions);
            modified = other.modified;
            userDefinedTitle = other.userDefinedTitle;
            // controloptions must be assigned before the two seek bar lines below, because their
            // setters look up the "seekbar" option inside the control options.
            controloptions = ObjectCloner.CloneMember(other.controloptions, copyOptions);
            righttoleft = other.righttoleft;
            SeekBarReadonly = other.SeekBarReadonly;
            SeekBarReadonlyOnce = other.SeekBarReadonlyOnce;
            timerformat = other.timerformat;
            playerversion = other.playerversion;
            playerType = other.playerType;
            fontScalingPercentage = other.fontScalingPercentage;
            // SettingsAnalytics and LogoAltTextOptions are read through their lazy getters, so a
            // null member on the source becomes a new default object in the copy.
            SettingsAnalytics = ObjectCloner.CloneMember(other.SettingsAnalytics, copyOptions);
            LogoAltTextOptions = ObjectCloner.CloneMember(other.LogoAltTextOptions, copyOptions);
            Chromeless = other.Chromeless;
            HasTutor = other.HasTutor;
            InternetConnectivityCheckingMode = other.InternetConnectivityCheckingMode;
            languageControlsTextDirection = other.languageControlsTextDirection;
        }

        #endregion

        #region Methods & Properties

        /// <summary>
        /// Returns defaultValue when the option is missing or its text does not parse as a bool.
        /// bool.TryParse ignores case, so "True" gives true, while "yes" or "" fall back to the
        /// default.
        /// </summary>
        public static bool GetPlayerControlOptionValue(PlayerControlOption option, bool defaultValue)
        {
            return option == null || !bool.TryParse(option.Value, out var result) ? defaultValue : result;
        }

        /// <summary>
        /// Created on first access and kept afterwards. Color schemes, string tables, tab positions
        /// and margins all come from here.
        /// </summary>
        public FrameDefaultData FrameDefaultData => defaultframedata ?? (defaultframedata = new FrameDefaultData());

        /// <summary>
        /// Copied into bwFrame.OutputType by GetFrameObject. Subclasses may override it to publish
        /// a different product code.
        /// </summary>
        public virtual eProductCode OutputType => eProductCode.Storyline;

        [XmlAttribute("product")]
        public eProductCode ProductCode
        {
            get
            {
                return productCode;
            }
            set
            {
                productCode = value;
            }
        }

        /// <summary>
        /// Assigning the current value returns early. Any other value marks ProjectFile.Current
        /// dirty, so a current project file must exist when this is set.
        /// </summary>
        public string TimerFormat
        {
            get => timerformat;
            set
            {
                if (timerformat == value)
                {
                    return;
                }

                timerformat = value;
                ProjectFile.Current.MakeDirty(false);
            }
        }

        /// <summary>
        /// Builds a name-to-description table of the timer formats that the frame defaults offer.
        /// Hashtable.Add throws if two formats share a name.
        /// </summary>
        public Hashtable GetPlayerTimerFormats()
        {
            Hashtable formats = new Hashtable();
            foreach (PlayerControlValueTypeValue format in FrameDefaultData.ControlOptions.GetTimeFormat())
            {
                formats.Add(format.Name, format.Description);
            }
            return formats;
        }

        public PlayerColorScheme ReloadBuiltInColorScheme(string colorSchemeName)
        {
            return FrameDefaultData.ReloadBuiltInColorScheme(colorSchemeName);
        }

        /// <summary>
        /// The title bar counts as occupied when the title is enabled, elapsed and total time is
        /// shown, or the caller reports a player timer. That combined flag is passed on to
        /// FrameDefaultData.Margins together with the other layout flags.
        /// </summary>
        public IMargins Margins(
            bool haveBottomBarButtons,
            bool hasPlayerSidebar,
            bool hasPlayerTitlebarLinks,
            bool hasPlayerTimer)
        {
            var hasTitlebarTimerAndTitle = GetTitleEnabled() || ElapsedAndTotalTime || hasPlayerTimer;
            return FrameDefaultData.Margins(
                hasPlayerSidebar,
                hasPlayerTitlebarLinks,
                hasPlayerTitlebarLinks,
                hasTitlebarTimerAndTitle,
                haveBottomBarButtons);
        }

        /// <summary>
        /// A missing "title_enabled" option means no title. Convert.ToBoolean accepts "true" and
        /// "True" but throws FormatException for any other non-null text.
        /// </summary>
        public bool GetTitleEnabled()
        {
            PlayerControlOption option = ControlOptions.GetOption("title_enabled");
            return option != null && Convert.ToBoolean(option.Value);
        }

        /// <summary>
        /// Case-insensitive check for the "linkleft" and "linkright" tab alignments. align must not
        /// be null, because it is lowercased before comparing.
        /// </summary>
        public bool IsLeftOrRightAligned(string align)
        {
            return string.CompareOrdinal(align.ToLowerInvariant(), "linkleft") == 0 || string.CompareOrdinal(align.ToLowerInvariant(), "linkright") == 0;
        }

        public string GetKnownString(Zaldaren.Enums.KnownPlayerString value)
        {
            return StringTable.GetKnownString(value);
        }

        /// <summary>
        /// A null language reads the display-language table. Otherwise the known string is taken
        /// from that language's table and passed through any customized label for that language. If
        /// the table has no such string, an empty string is returned.
        /// </summary>
        public string GetKnownStringForLanguage(Zaldaren.Translation.ILanguage language, Zaldaren.Enums.KnownPlayerString value)
        {
            if (language == null)
            {
                return GetKnownString(value);
            }

            var playerString = StringTableForLanguage((Project as IProjectBase)?.Languages, language).GetKnownPlayerString(value);
            if (playerString == null)
            {
                return string.Empty;
            }

            return GetLocalizedTextLabel(language, playerString.Id, playerString.Value);
        }

        public string ISO639LanguageCode => StringTable.LanguageCode;

        /// <summary>
        /// Finds the lightbox player window in the frame definition, the one with controls or the
        /// one without, and returns its margins. If the frame or the window is not found, it
        /// returns a 4-pixel margin on every side.
        /// </summary>
        public IMargins GetLightBoxMargins(bool useControls)
        {
            IPlayerFrameDefinition frameDefinition = PlayerFrameFactory.FindFrameByName(FrameName);
            if (frameDefinition != null)
            {
                foreach (PlayerWindowDefinition playerWindow in frameDefinition.PlayerWindows)
                {
                    if (string.CompareOrdinal(playerWindow.Id, useControls ? "StoryPopupControls" : "StoryPopup") == 0)
                    {
                        return new Margins(playerWindow.MarginLeft, playerWindow.MarginRight, playerWindow.MarginTop, playerWindow.MarginBotton);
                    }
                }
            }

            return new Margins(4, 4, 4, 4);
        }

        /// <summary>
        /// Same window lookup as GetLightBoxMargins, but returns the slide scale. 0.85 is the
        /// fallback when no matching window exists.
        /// </summary>
        public float GetLightBoxScale(bool usecontrols)
        {
            IPlayerFrameDefinition frameDefinition = PlayerFrameFactory.FindFrameByName(FrameName);
            if (frameDefinition != null)
            {
                foreach (PlayerWindowDefinition playerWindow in frameDefinition.PlayerWindows)
                {
                    if (string.CompareOrdinal(playerWindow.Id, usecontrols ? "StoryPopupControls" : "StoryPopup") == 0)
                    {
                        return playerWindow.SlideScale;
                    }
                }
            }

            return 0.85f;
        }

        [XmlAttribute("inheritedfrom")]
        public string InheritedFrom {
            get
            {
                return string.IsNullOrEmpty(inheritedfrom) ? "Default Player" : inheritedfrom;
            }
            set
            {
                inheritedfrom = value;
            }
        }

        /// <summary>
        /// All players have a unique guid assigned to them.
        /// </summary>
        [XmlAttribute("guid")]
        public Guid Guid
        {
            get
            {
                return guid;
            }
            set
            {
                guid = value;
            }
        }

        [XmlElement("logoAltTextOptions")]
        public AltTextOptions LogoAltTextOptions
        {
            get => logoAltTextOptions ?? (logoAltTextOptions = new AltTextOptions());
            set => logoAltTextOptions = value;
        }

        [XmlElement("settingsAnalytics")]
        public PlayerSettingsAnalytics SettingsAnalytics
        {
            get => settingsAnalytics ?? (settingsAnalytics = new PlayerSettingsAnalytics());
            set => settingsAnalytics = value;
        }

        [XmlAttribute("name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        [XmlIgnore]
        public string FrameName => PlayerDataConstants.StoryFrame;

        /// <summary>
        /// Only for serialization. Code should read the direction through GetRightToLeft, which
        /// accounts for the by-language mode.
        /// </summary>
        [XmlElement("righttoleft")]
        public bool RightToLeft
        {
            [Obsolete("Exists for serialization only, use GetRightToLeft instead")]
            get
            {
                return righttoleft;
            }
            [Obsolete("Exists for serialization only, use SetTextDirection instead")]
            set
            {
                righttoleft = value;
            }
        }

        /// <summary>
        /// The language decides only in by-language mode and only when a language is passed. For
        /// example, with the mode on, a right-to-left language gives true even if righttoleft is
        /// false. A null language gives the stored flag.
        /// </summary>
        public bool GetRightToLeft(ILanguage language = null)
        {
            if (languageControlsTextDirection && language != null)
            {
                return language.IsRightToLeft;
            }

            return righttoleft;
        }

        /// <summary>
        /// ByLanguage only sets the mode flag and leaves righttoleft unchanged, so the earlier
        /// fixed direction stays as the fallback. The other two values set a fixed direction and
        /// turn the mode off.
        /// </summary>
        public void SetTextDirection(PlayerTextDirection value)
        {
            if (value == PlayerTextDirection.ByLanguage)
            {
                languageControlsTextDirection = true;
            }
            else
            {
                righttoleft = value == PlayerTextDirection.RightToLeft;
                languageControlsTextDirection = false;
            }
        }

        /// <summary>
        /// Read freely, but its setter exists only for serialization. Code should use
        /// SetTextDirection to change the mode.
        /// </summary>
        public bool LanguageControlsTextDirection
        {
            get => languageControlsTextDirection;

            [Obsolete("Exists for serialization only, use SetTextDirection instead")]
            set => languageControlsTextDirection = value;
        }

        /// <summary>
        /// A grouped set of options for player properties.
        ///
        /// Includes info panel, logo panel, sidebar and other administrative
        /// controls.
        /// </summary>
        [XmlElement("control_options")]
        public PlayerControlOptions ControlOptions
        {
            // The setter runs PreparePlayerControlOptions on every new value before storing it,
            // including a value assigned by a deserializer. A null value is not accepted, because
            // preparation dereferences it.
            get => controloptions;
            set
            {
                PreparePlayerControlOptions(value);
                controloptions = value;
            }
        }

        /// <summary>
        /// Normalizes incoming options in this order: the "exit" tab is removed from the tab list,
        /// the "buttonoptions" group is created if absent, and a "settings" control is added if
        /// missing. Subclasses overriding this should call the base version to keep those steps.
        /// </summary>
        protected virtual void PreparePlayerControlOptions(PlayerControlOptions value)
        {
            var exit = value.GetTabPlayerControlListItemByName("exit");
            if (exit != null)
            {
                value.GetOptionListByName("tabs").ListItems.Remove(exit);
            }

            EnsureButtonOptionsGroup(value);

            UpgradeControlOptions(value);
        }

        private string HtmlEncode(string value)
        {
            return Html.HtmlEncode(value);
        }

        /// <summary>
        /// Both link checks ask the current project through ProjectProvider.Current, not this
        /// instance.
        /// </summary>
        public bool HasTopBarLinks()
        {
            return ProjectProvider.Current.HasPlayerTitleLinks();
        }

        public bool HasSideBarLinks()
        {
            return ProjectProvider.Current.HasPlayerSideBarLinks();
        }

        /// <summary>
        /// True when any of the four table-of-contents tabs is enabled and aligned "linkleft" or
        /// "linkright", or when any custom link is checked. For example, an enabled glossary tab
        /// with alignment "LinkRight" is enough.
        /// </summary>
        public bool HasPlayerTitleLinks()
        {
            var playerToc = new[] { "glossary", "outline", "resources", "transcript" };
            if (playerToc.Any(link => GetControlState(link, null, false) && IsLeftOrRightAligned(GetTabAlignment(link))))
            {
                return true;
            }

            return Links.Items.Any(l => l.Checked);
        }

        /// <summary>
        /// Writes the value only when it differs from the stored text, and only then notifies the
        /// project that the title changed. If there is no "title_enabled" option, nothing happens.
        /// </summary>
        public void SetShowTitle(bool value)
        {
            PlayerControlOption item = ControlOptions.GetOption("title_enabled");

            string valueString = BoolToString(value);
            if (item != null && item.Value != valueString)
            {
                item.Value = valueString;
                Project.NotifyTitleChanged();
            }
        }

        /// <summary>
        /// Needs an exact match with lowercase "true". Any other stored text, including a missing
        /// option, reads as false.
        /// </summary>
        public bool GetShowTitle()
        {
            PlayerControlOption item = ControlOptions.GetOption("title_enabled");
            if (item != null)
            {
                return string.CompareOrdinal(item.Value, true.ToString().ToLowerInvariant()) == 0;
            }
            return false;
        }

        public bool IsUserDefinedTitle
        {
            get => userDefinedTitle;
            set => userDefinedTitle = value;
        }

        /// <summary>
        /// Public callers always mark the title as user-defined. The private overload lets
        /// publishing write a title without doing that.
        /// </summary>
        public void SetTitle(string value)
        {
            SetTitle(value, true);
        }

        /// <summary>
        /// The value is stored HTML-encoded, and the comparison with the stored text is made on the
        /// encoded form. The project is notified only when the text actually changes. If the
        /// "title_enabled" option or its "title_text" child is missing, nothing is written.
        /// </summary>
        private void SetTitle(string value, bool updateUserDefinedTitle)
        {
            PlayerControlOption item = ControlOptions.GetOption("title_enabled");
            var encoded = System.Web.HttpUtility.HtmlEncode(value);
            if (item != null)
            {
                PlayerControlOption titleItem = item.GetOption("title_text");
                if (titleItem != null && titleItem.Value != encoded)
                {
                    titleItem.Value = encoded;
                    if (updateUserDefinedTitle)
                    {
                        userDefinedTitle = true;
                    }
                    Project.NotifyTitleChanged();
                }
            }
        }

        /// <summary>
        /// A null language or the primary language writes the main title. Any other language writes
        /// under title_text/languages/&lt;language name&gt;, creating each level on demand. The
        /// user-defined flag is raised whenever updateUserDefinedTitle is true, even if no
        /// "title_enabled" option exists.
        /// </summary>
        public void SetTitleForLanguage(Zaldaren.Translation.ILanguage language, string value, bool updateUserDefinedTitle = true)
        {
            if (language == null || Equals(this.Project.PrimaryLanguage, language))
            {
                SetTitle(value, updateUserDefinedTitle);
            }
            else
            {
                var option = ControlOptions.GetOption("title_enabled");
                if (option != null)
                {
                    var encoded = System.Web.HttpUtility.HtmlEncode(value);
                    option
                        .GetOrAddOption("title_text")
                        .GetOrAddOption("languages")
                        .GetOrAddOption(language.Name)
                        .Value = encoded;
                }
            }

            if (updateUserDefinedTitle)
            {
                userDefinedTitle = true;
            }
        }

        /// <summary>
        /// Stores the HTML-encoded checksum of the source text as a "checksum" property under the
        /// language's title entry. ShouldBeTranslatedForLanguage compares against it. Nothing is
        /// stored for the primary language or a null language.
        /// </summary>
        private void SetTitleCheckSumForLanguage(Zaldaren.Translation.ILanguage language, string sourceCheckSum)
        {
            if(language == null || Equals(this.Project.PrimaryLanguage, language))
                return;
                
            var option = ControlOptions.GetOption("title_enabled");
            if (option == null)
            {
                return;
            }
            
            var encoded = System.Web.HttpUtility.HtmlEncode(sourceCheckSum);
            option
                .GetOrAddOption("title_text")
                .GetOrAddOption("languages")
                .GetOrAddOption(language.Name)
                .GetOrAddProperty("checksum")
                .Value = encoded;
        }

        /// <summary>
        /// Returns the decoded stored title only when the title is user-defined and non-empty. In
        /// every other case, including missing options, it returns the project's title, with or
        /// without the file name as requested.
        /// </summary>
        public string GetTitle(bool includeFilename = true)
        {
            var option = ControlOptions.GetOption("title_enabled");
            if (option != null)
            {
                var titleOption = option.GetOption("title_text");
                if (titleOption != null)
                {
                    if (!IsUserDefinedTitle || string.IsNullOrEmpty(titleOption.Value))
                    {
                        return Project.GetTitle(includeFilename);
                    }
                    
                    return System.Web.HttpUtility.HtmlDecode(titleOption.Value);
                }
            }

            return Project.GetTitle(includeFilename);
        }

        /// <summary>
        /// For a user-defined title, returns the decoded per-language entry when it holds non-blank
        /// text, and otherwise the main title through GetTitle. Without a user-defined title, the
        /// project supplies the title for that language. language.Name is read, so language must
        /// not be null in the user-defined case.
        /// </summary>
        public string GetTitleForLanguage(Zaldaren.Translation.ILanguage language, bool includeFilename = true)
        {
            if (IsUserDefinedTitle)
            {
                var option = ControlOptions.GetOption("title_enabled")?.GetOption("title_text")?.GetOption("languages")
                    ?.GetOption(language.Name);
                if (option != null && !string.IsNullOrWhiteSpace(option.Value))
                {
                    return System.Web.HttpUtility.HtmlDecode(option.Value);
                }
                

                return GetTitle(includeFilename);
            }

            return Project.GetTitleForLanguage(language, includeFilename);
        }
        
        /// <summary>
        /// Returns an empty string when no checksum has been stored for this language, so any
        /// non-empty source checksum then counts as changed.
        /// </summary>
        private string GetTitleCheckSumForLanguage(Zaldaren.Translation.ILanguage language)
        {
            var option = ControlOptions.GetOption("title_enabled")?.GetOption("title_text")?.GetOption("languages")?.GetOption(language.Name)?.GetProperty("checksum");
            if (option == null)
            {
                return string.Empty;
            }

            return System.Web.HttpUtility.HtmlDecode(option.Value);
        }

        protected PlayerControlOptionGroup GetControlsGroup()
        {
            return ControlOptions.GetOptionGroupByName("controls");
        }

        /// <summary>
        /// The getter returns false for a missing option and throws InvalidOperationException when
        /// the stored text is not a bool. The setter adds the option to the "controls" group if it
        /// is missing. Replay, ElapsedAndTotalTime and EnableKeyboardShortcuts below follow the
        /// same pattern with other option names.
        /// </summary>
        [XmlIgnore]
        public bool PlayPause
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetControlsGroup().GetOptionByName("pauseplay");
                if (option != null && !bool.TryParse(option.Value, out retVal))
                {
                    throw new InvalidOperationException($"Could not read value of PlayPause Control from PlayerData {Guid}");
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetControlsGroup().GetOptionByName("pauseplay");
                if (option != null)
                {
                    option.Value = BoolToString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption { Name = "pauseplay", Value = BoolToString(value) };
                    GetControlsGroup().Options.Add(newOption);
                }
            }
        }

        [XmlIgnore]
        public bool Replay
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetControlsGroup().GetOptionByName("replay");
                if (option != null && !bool.TryParse(option.Value, out retVal))
                {
                    throw new InvalidOperationException($"Could not read value of Replay Button Control from PlayerData {Guid}");
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetControlsGroup().GetOptionByName("replay");
                if (option != null)
                {
                    option.Value = BoolToString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption { Name = "replay", Value = BoolToString(value) };
                    GetControlsGroup().Options.Add(newOption);
                }
            }
        }

        [XmlIgnore]
        public bool ElapsedAndTotalTime
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetControlsGroup().GetOptionByName("elapsedandtotaltime");
                if (option != null && !bool.TryParse(option.Value, out retVal))
                {
                    throw new InvalidOperationException($"Could not read value of ElapsedAndTotalTime Control from PlayerData {Guid}");
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetControlsGroup().GetOptionByName("elapsedandtotaltime");
                if (option != null)
                {
                    option.Value = BoolToString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption { Name = "elapsedandtotaltime", Value = BoolToString(value) };
                    GetControlsGroup().Options.Add(newOption);
                }
            }
        }

        /// <summary>
        /// Reads "info_enabled". The setter does nothing when that option is missing, unlike
        /// PlayPause, which creates its option.
        /// </summary>
        public bool ShowPresenter
        {
            get
            {
                PlayerControlOption item = ControlOptions.GetOption("info_enabled");
                return item != null && Convert.ToBoolean(item.Value);
            }
            set
            {
                PlayerControlOption item = ControlOptions.GetOption("info_enabled");
                if (item != null)
                {
                    item.Value = BoolToString(value);
                }
            }
        }

        [XmlIgnore]
        public bool EnableKeyboardShortcuts
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetControlsGroup().GetOptionByName(ControlOptionEnableKeyboardShortcut);
                if (option != null && !bool.TryParse(option.Value, out retVal))
                {
                    throw new InvalidOperationException($"Could not read value of EnableKeyboardShortCuts from PlayerData {Guid}");
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetControlsGroup().GetOptionByName(ControlOptionEnableKeyboardShortcut);
                if (option != null)
                {
                    option.Value = BoolToString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption { Name = ControlOptionEnableKeyboardShortcut, Value = BoolToString(value) };
                    GetControlsGroup().Options.Add(newOption);
                }
            }
        }

        /// <summary>
        /// Stored as a "readonly" child of the "seekbar" control. The getter gives false when
        /// either level is missing. The setter first creates a missing "seekbar" option through
        /// SetShowSeekbar, which adds it holding false, and then adds or updates the child.
        /// </summary>
        [XmlIgnore]
        public bool SeekBarReadonly
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetControlsGroup().GetOptionByName("seekbar");
                if (option != null)
                {
                    PlayerControlOption pauseOption = option.GetOption("readonly");
                    if (pauseOption != null && !bool.TryParse(pauseOption.Value, out retVal))
                    {
                        throw new InvalidOperationException($"Could not read value of Seekbar.Readonly from PlayerData {Guid}");
                    }
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetControlsGroup().GetOptionByName("seekbar");

                if (option == null)
                {
                    SetShowSeekbar(false);
                    option = GetControlsGroup().GetOptionByName("seekbar");
                }

                PlayerControlOption pauseOption = option.GetOption("readonly");
                if (pauseOption == null)
                {
                    PlayerControlOption newOption = new PlayerControlOption { Name = "readonly", Value = BoolToString(value) };
                    option.Options.Add(newOption);
                }
                else
                {
                    pauseOption.Value = BoolToString(value);
                }
            }
        }

        /// <summary>
        /// Same layout as SeekBarReadonly, using a "readonlyOnce" child under "seekbar".
        /// </summary>
        [XmlIgnore]
        public bool SeekBarReadonlyOnce
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetControlsGroup().GetOptionByName("seekbar");
                if (option != null)
                {
                    PlayerControlOption pauseOption = option.GetOption("readonlyOnce");
                    if (pauseOption != null && !bool.TryParse(pauseOption.Value, out retVal))
                    {
                        throw new InvalidOperationException($"Could not read value of Seekbar.ReadonlyOnce from PlayerData {Guid}");
                    }
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetControlsGroup().GetOptionByName("seekbar");
                if (option == null)
                {
                    SetShowSeekbar(false);
                    option = GetControlsGroup().GetOptionByName("seekbar");
                }
                PlayerControlOption pauseOption = option.GetOption("readonlyOnce");
                if (pauseOption == null)
                {
                    PlayerControlOption newOption = new PlayerControlOption { Name = "readonlyOnce", Value = BoolToString(value) };
                    option.Options.Add(newOption);
                }
                else
                {
                    pauseOption.Value = BoolToString(value);
                }
            }
        }

        /// <summary>
        /// Stored in the "menuoptions" group. The getter gives false when missing and throws if the
        /// text is not a bool. The setter adds the option when missing.
        /// </summary>
        [XmlIgnore]
        public bool LoopPresentation
        {
            get
            {
                bool retVal = false;
                PlayerControlOption option = GetMenuOptionByName("loopPresentation");
                if (option != null && !bool.TryParse(option.Value, out retVal))
                {
                    throw new InvalidOperationException($"Could not read value of Loop Presentation from PlayerData {Guid}");
                }
                return retVal;
            }
            set
            {
                PlayerControlOption option = GetMenuOptionByName("loopPresentation");
                if (option != null)
                {
                    option.Value = BoolToString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption() { Name = "loopPresentation", Value = BoolToString(value) };
                    GetMenuGroup().Options.Add(newOption);
                }
            }
        }

        /// <summary>
        /// A missing "levelbehavior" option gives the helper's default value. Otherwise the stored
        /// text is converted by LevelBehaviorHelper.FromString.
        /// </summary>
        [XmlIgnore]
        public LevelBehavior LevelBehavior
        {
            get
            {
                // use default value if missing
                LevelBehavior levelBehavior = LevelBehaviorHelper.DefaultLevelBehavior;
                PlayerControlOption option = GetMenuOptionByName("levelbehavior");
                if (option == null)
                {
                    return levelBehavior;
                }
                return LevelBehaviorHelper.FromString(option.Value);
            }
            set
            {
                PlayerControlOption option = GetMenuOptionByName("levelbehavior");
                if (option != null)
                {
                    option.Value = LevelBehaviorHelper.GetString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption() { Name = "levelbehavior", Value = LevelBehaviorHelper.GetString(value) };
                    GetMenuGroup().Options.Add(newOption);
                }
            }
        }

        /// <summary>
        /// Same pattern as LevelBehavior, for the "levelrestriction" menu option.
        /// </summary>
        [XmlIgnore]
        public LevelRestriction LevelRestriction
        {
            get
            {
                // use default value if missing
                LevelRestriction levelRestriction = LevelRestrictionHelper.DefaultLevelRestriction;
                PlayerControlOption option = GetMenuOptionByName("levelrestriction");
                if (option == null)
                {
                    return levelRestriction;
                }
                return LevelRestrictionHelper.FromString(option.Value);
            }
            set
            {
                PlayerControlOption option = GetMenuOptionByName("levelrestriction");
                if (option != null)
                {
                    option.Value = LevelRestrictionHelper.GetString(value);
                }
                else
                {
                    PlayerControlOption newOption = new PlayerControlOption() { Name = "levelrestriction", Value = LevelRestrictionHelper.GetString(value) };
                    GetMenuGroup().Options.Add(newOption);
                }
            }
        }

        /// <summary>
        /// The IPlayerImage view of this player is its logo, so the asset name is read from and
        /// written to Logo, which is created if null.
        /// </summary>
        string IPlayerImage.AssetName
        {
            get
            {
                return Logo.AssetName;
            }
            set
            {
                Logo.AssetName = value;
            }
        }

        public void SetShowLogo(bool value)
        {
            var item = ControlOptions.GetOption("logo_enabled");
            if (item != null)
            {
                item.Value = BoolToString(value);
            }
        }

        public bool GetShowLogo()
        {
            PlayerControlOption item = ControlOptions.GetOption("logo_enabled");
            if (item != null)
            {
                return string.CompareOrdinal(item.Value, true.ToString().ToLowerInvariant()) == 0;
            }
            return false;
        }

        /// <summary>
        /// Writes the same size to both the "logo_url" and "html5_logo_url" entries under
        /// "logo_enabled", each with its own URL. If "logo_enabled" is missing, nothing is written.
        /// </summary>
        public void SetLogoInfo(string flashUrl, string html5Url, Size size)
        {
            PlayerControlOption item = ControlOptions.GetOption("logo_enabled");
            if (item != null)
            {
                UpdateLogoData(item, size, flashUrl, "logo_url");

                UpdateLogoData(item, size, html5Url, "html5_logo_url");
            }
        }

        /// <summary>
        /// An empty size clears the URL while still recording the dimensions. For example,
        /// Size.Empty stores "" as the URL with width "0" and height "0". Numbers are written in
        /// the invariant culture.
        /// </summary>
        private void UpdateLogoData(PlayerControlOption logoOption, Size size, string url, string logoUrlPropertyName)
        {
            PlayerControlOption logoUrlOption = logoOption.GetOrAddOption(logoUrlPropertyName);
            logoUrlOption.Value = size == Size.Empty ? string.Empty : url;
            logoUrlOption.GetOrAddProperty("width").Value = size.Width.ToString(CultureInfo.InvariantCulture);
            logoUrlOption.GetOrAddProperty("height").Value = size.Height.ToString(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The course thumbnail settings live in the course option group. The setters create each
        /// option through EnsureCourseOption, and the getters return null or false when the group
        /// or option is absent.
        /// </summary>
        public void SetCourseThumbnailAltText(string altText)
        {
            var opt = ControlOptions.EnsureCourseOption("thumbnailAltText");
            opt.Value = altText;
        }

        public string GetCourseThumbnailAltText()
        {
            return ControlOptions.GetCourseOptionGroup()?.GetOptionByName("thumbnailAltText")?.Value;
        }

        public void SetCourseThumbnailAltTextEnabled(bool enabled)
        {
            var opt = ControlOptions.EnsureCourseOption("thumbnailAltTextEnabled");
            opt.Value = BoolToString(enabled);
        }

        public bool GetCourseThumbnailAltTextEnabled()
        {
            var opt = ControlOptions.GetCourseOptionGroup()?.GetOptionByName("thumbnailAltTextEnabled");
            return opt != null && StringToBool(opt.Value);
        }

        public void SetCourseThumbnailDisplayName(string displayName)
        {
            var opt = ControlOptions.EnsureCourseOption("thumbnailDisplayName");
            opt.Value = displayName;
        }

        public string GetCourseThumbnailDisplayName()
        {
            return ControlOptions.GetCourseOptionGroup()?.GetOptionByName("thumbnailDisplayName")?.Value;
        }

        public void SetCourseThumbnailUrl(string url)
        {
            var opt = ControlOptions.EnsureCourseOption("thumbnailUrl");
            opt.Value = url;
        }

        public string GetCourseThumbnailUrl()
        {
            return ControlOptions.GetCourseOptionGroup()?.GetOptionByName("thumbnailUrl")?.Value;
        }

        public void SetCourseThumbnailEnabled(bool value)
        {
            var item = ControlOptions.EnsureCourseOption("thumbnailEnabled");
            item.Value = BoolToString(value);
        }

        public bool GetCourseThumbnailEnabled()
        {
            PlayerControlOption item = ControlOptions.GetCourseOptionGroup()?.GetOptionByName("thumbnailEnabled");
            return item != null && StringToBool(item.Value);
        }

        public void SetCourseThumbnailFillFrame(bool value)
        {
            var item = ControlOptions.EnsureCourseOption("thumbnailFillFrame");
            item.Value = BoolToString(value);
        }

        public bool GetCourseThumbnailFillFrame()
        {
            PlayerControlOption item = ControlOptions.GetCourseOptionGroup()?.GetOptionByName("thumbnailFillFrame");
            return item != null && StringToBool(item.Value);
        }

        /// <summary>
        /// Runs only when the thumbnail has an image that was taken from the first slide. It
        /// regenerates the summary of the first slide, reloads the image from it and copies the
        /// slide title into the display name. The source type is set back to FirstSlide after
        /// loading, so later calls refresh it again.
        /// </summary>
        public async Task RefreshCourseThumbnailIfNeededAsync()
        {
            if (!CourseThumbnail.HasImage || CourseThumbnail.ImageSourceType != ImageSourceType.FirstSlide)
            {
                return;
            }

            using var firstSlideSummary = new GetFirstSlideSummary();
            await firstSlideSummary.ExecuteAsync().ConfigureAwait(false);
            CourseThumbnail.Clear();
            CourseThumbnail.LoadFromImage(firstSlideSummary.Thumbnail.Image);
            CourseThumbnail.ImageSourceType = ImageSourceType.FirstSlide;
            SetCourseThumbnailDisplayName(firstSlideSummary.SlideTitle);
        }

        public void SetShowSideBar(bool value)
        {
            var item = ControlOptions.GetOption("sidebar_enabled");
            if (item != null)
            {
                item.Value = BoolToString(value);
            }
        }

        public bool GetShowSideBar()
        {
            PlayerControlOption item = ControlOptions.GetOption("sidebar_enabled");
            return item != null && Convert.ToBoolean(item.Value);
        }

        public PlayerControlOptionGroup GetBottomBarGroup()
        {
            return ControlOptions.GetOptionGroupByName("bottombaroptions");
        }

        public void SetShowBottomBar(bool value)
        {
            PlayerControlOption option = ControlOptions.GetOption("bottombar_enabled");
            if (option != null)
            {
                option.Value = BoolToString(value);
            }
        }

        public bool GetShowBottomBar()
        {
            PlayerControlOption item = ControlOptions.GetOption("bottombar_enabled");
            return item != null && Convert.ToBoolean(item.Value);
        }

        /// <summary>
        /// Updates "sidebarpos" only if that child already exists under "sidebar_enabled".
        /// SaveToStream passes "left", "right" or the saved value through here.
        /// </summary>
        public void SetSidebarLocation(string value)
        {
            PlayerControlOption item = ControlOptions.GetOption("sidebar_enabled");
            if (item != null)
            {
                var posOption = item.GetOption("sidebarpos");
                if (posOption != null)
                {
                    posOption.Value = value;
                }
            }
        }

        /// <summary>
        /// Gives an empty string when the sidebar option or its position child is missing. The
        /// value "bylanguage" triggers per-language handling in SaveToStream and
        /// AddFeatureReference.
        /// </summary>
        public string GetSidebarLocation()
        {
            PlayerControlOption item = ControlOptions.GetOption("sidebar_enabled");
            var posOption = item?.GetOption("sidebarpos");
            return posOption != null ? posOption.Value : string.Empty;
        }

        /// <summary>
        /// Unlike SetSidebarLocation, this creates the "closed" child when it is missing, as long
        /// as "sidebar_enabled" exists.
        /// </summary>
        public void SetSidebarClosed(bool value)
        {
            PlayerControlOption item = ControlOptions.GetOption("sidebar_enabled");
            if (item != null)
            {
                PlayerControlOption closedOption = item.GetOption("closed");
                if (closedOption != null)
                {
                    closedOption.Value = BoolToString(value);
                }
                else
                {
                    var option = new PlayerControlOption { Name = "closed", Value = BoolToString(value) };
                    item.Options.Add(option);
                }
            }
        }

        public bool GetSidebarClosed()
        {
            PlayerControlOption item = ControlOptions.GetOption("sidebar_enabled");
            if (item != null)
            {
                PlayerControlOption closedOption = item.GetOption("closed");
                if (closedOption != null)
                {
                    return closedOption.Value == BoolToString(true);
                }
            }
            return false;
        }

        /// <summary>
        /// Needs an exact lowercase "true" match. defaultValue is returned only when the option is
        /// missing altogether.
        /// </summary>
        private bool GetBooleanControlState(string controlName, bool defaultValue)
        {
            var option = ControlOptions.GetOption(controlName);
            return option == null ? defaultValue : string.CompareOrdinal(option.Value, true.ToString().ToLowerInvariant()) == 0;
        }

        /// <summary>
        /// Updates an existing option wherever ControlOptions.GetOption finds it. A missing option
        /// is always added to the "controls" group.
        /// </summary>
        private void SetBooleanControlState(string controlName, bool value)
        {
            var option = ControlOptions.GetOption(controlName);

            if (option != null)
            {
                option.Value = BoolToString(value);
                return;
            }

            var newOption = new PlayerControlOption { Name = controlName, Value = BoolToString(value) };
            GetControlsGroup().Options.Add(newOption);
        }

        /// <summary>
        /// Kept so that these elements are still written to the XML, with values mirrored from the
        /// control options. The setter discards what is read back, so on load the control options
        /// alone decide the value. The four Legacy properties below work the same way.
        /// </summary>
        [XmlElement("showclosedcaptionscontrol")]
        public bool LegacyShowClosedCaptionsControl
        {
            get
            {
                return ShowClosedCaptionsControl;
            }
            set
            {
                // ignore this value
            }
        }

        [XmlElement("showsettingscontrol")]
        public bool LegacyShowSettingsControl
        {
            get
            {
                return ShowSettingsControl;
            }
            set
            {
                // ignore this value
            }
        }
        
        [XmlElement("searchboxinmenutab")]
        public bool LegacySearchBoxInMenuTab
        {
            get
            {
                return SearchBoxInMenuTab;
            }
            set
            {
                // ignore this value
            }
        }

        [XmlElement("showvolumecontrol")]
        public bool LegacyShowVolumeControl
        {
            get
            {
                return ShowVolumeControl;
            }
            set
            {
                // ignore this value
            }
        }

        [XmlElement("showseekbar")]
        public bool LegacyShowSeekBar
        {
            get
            {
                return ShowSeekBar;
            }
            set
            {
                // ignore this value
            }
        }

        /// <summary>
        /// Missing options give these defaults: closed captions shown, while settings, full screen
        /// and playback speed are hidden.
        /// </summary>
        public bool ShowClosedCaptionsControl
        {
            get => GetBooleanControlState("closed_captions", true);
            set => SetBooleanControlState("closed_captions", value);
        }

        public bool ShowSettingsControl
        {
            get => GetBooleanControlState("settings", false);
            set => SetBooleanControlState("settings", value);
        }

        public bool ShowFullscreenControl
        {
            get => GetBooleanControlState("fullScreenToggle", false);
            set => SetBooleanControlState("fullScreenToggle", value);
        }

        public bool ShowPlaybackSpeedControl
        {
            get => GetBooleanControlState("playbackSpeedControl", false);
            set => SetBooleanControlState("playbackSpeedControl", value);
        }

        /// <summary>
        /// The search box shows only when the "search" option exists and holds exactly "true". The
        /// setter does nothing when the option is absent.
        /// </summary>
        private bool GetShowSearchBox()
        {
            PlayerControlOption item = ControlOptions.GetOption("search");
            if (item != null)
            {
                return string.CompareOrdinal(item.Value, true.ToString().ToLowerInvariant()) == 0;
            }
            return false;
        }

        private void SetShowSearchBox(bool value)
        {
            PlayerControlOption item = ControlOptions.GetOption("search");
            if (item != null)
            {
                item.Value = BoolToString(value);
            }
        }

        /// <summary>
        /// Produces "true" or "false". This is the text form that the getters in this class compare
        /// against.
        /// </summary>
        protected string BoolToString(bool value)
        {
            return value.ToString().ToLowerInvariant();
        }

        /// <summary>
        /// Only the exact text "true" counts as true. "True", null and "1" all give false.
        /// </summary>
        protected bool StringToBool(string value)
        {
            return string.CompareOrdinal(value, true.ToString().ToLowerInvariant()) == 0;
        }

        public bool SearchBoxInMenuTab
        {
            get => GetShowSearchBox();
            set => SetShowSearchBox(value);
        }

        /// <summary>
        /// Sets the visibility of the named tab's list item. An unknown tab name is ignored.
        /// </summary>
        public void UpdatePlayerTabData(bool value, string tabName)
        {
            PlayerControlListItem item = ControlOptions.GetTabPlayerControlListItemByName(tabName);
            if (item != null)
            {
                item.Value = BoolToString(value);
            }
        }

        /// <summary>
        /// Unlike most controls here, a missing "volume" option means the control is shown.
        /// </summary>
        private bool GetShowVolumeControl()
        {
            PlayerControlOption item = ControlOptions.GetOption("volume");
            if (item != null)
            {
                return string.CompareOrdinal(item.Value, true.ToString().ToLowerInvariant()) == 0;
            }
            return true;
        }

        private void SetShowVolumeControl(bool value)
        {
            PlayerControlOption item = ControlOptions.GetOption("volume");
            if (item != null)
            {
                item.Value = BoolToString(value);
            }
        }

        public bool ShowVolumeControl
        {
            get => GetShowVolumeControl();
            set => SetShowVolumeControl(value);
        }

        public bool ShowSeekBar
        {
            get => GetShowSeekbar();
            set => SetShowSeekbar(value);
        }

        private bool GetShowSeekbar()
        {
            PlayerControlOption item = ControlOptions.GetOption("seekbar");
            if (item != null)
            {
                return string.CompareOrdinal(item.Value, true.ToString().ToLowerInvariant()) == 0;
            }
            return false;
        }

        /// <summary>
        /// An existing option takes the given value. A missing "seekbar" option is added to the
        /// "controls" group holding false, and the seek bar read-only setters rely on this to
        /// create it.
        /// </summary>
        private void SetShowSeekbar(bool value)
        {
            PlayerControlOption option = ControlOptions.GetOption("seekbar");
            if (option != null)
            {
                option.Value = BoolToString(value);
            }
            else
            {
                PlayerControlOption newOption = new PlayerControlOption { Name = "seekbar", Value = BridgeWaterValueHelper.GetBooleanString(false) };
                GetControlsGroup().Options.Add(newOption);
            }
        }

        [XmlElement("chromeless")]
        public bool Chromeless
        {
            // Classic players report false here outside of saving, so publishing and Clone never
            // see a chromeless classic player. The stored flag is still written while saving or
            // serializing the XML, and the setter keeps whatever is assigned.
            get
            {
                if (PlayerType != "unified" && !serializingXml && !saving)
                {
                    return false;
                }
                
                return chromeless;
            }

            set
            {
                chromeless = value;
            }
        }

        [XmlElement("hasTutor")]
        public bool HasTutor { get; set; } = false;

        /// <summary>
        /// Follows XmlSerializer's ShouldSerialize pattern, so the "hasTutor" element is written
        /// only when it is true.
        /// </summary>
        public bool ShouldSerializeHasTutor()
        {
            return HasTutor;
        }

        private PlayerControlOptionGroup GetMenuGroup()
        {
            return ControlOptions.GetOptionGroupByName("menuoptions");
        }

        /// <summary>
        /// Returns null when the "menuoptions" group or the named option is missing. Callers treat
        /// null as "use the default".
        /// </summary>
        private PlayerControlOption GetMenuOptionByName(string optionGroupName)
        {
            PlayerControlOptionGroup group = GetMenuGroup();
            if (group != null)
            {
                PlayerControlOption option = group.GetOptionByName(optionGroupName);
                if (option != null)
                {
                    return option;
                }
            }
            return null;
        }

        /// <summary>
        /// Updates the option in place, or adds it to the "menuoptions" group when it does not
        /// exist.
        /// </summary>
        private void SetMenuOption(string optionName, bool optionValue)
        {
            PlayerControlOption menuOption = GetMenuOptionByName(optionName);
            if (menuOption != null)
            {
                menuOption.Value = BridgeWaterValueHelper.GetBooleanString(optionValue);
            }
            else
            {
                GetMenuGroup().Options.Add(new PlayerControlOption { Name = optionName, Value = BridgeWaterValueHelper.GetBooleanString(optionValue) });
            }
        }

        /// <summary>
        /// The stored text is lowercased before parsing, and a missing option gives the helper's
        /// default flow. The setter changes only an existing "flow" option.
        /// </summary>
        public MenuFlow MenuFlow
        {
            get
            {
                PlayerControlOption option = GetMenuOptionByName("flow");
                return option == null ? MenuFlowHelper.DefaultMenuFlow : MenuFlowHelper.FromString(option.Value.ToLower());
            }
            set
            {
                PlayerControlOption option = GetMenuOptionByName("flow");
                if (option != null)
                {
                    option.Value = MenuFlowHelper.GetString(value);
                }
            }
        }

        /// <summary>
        /// Idempotent: returns at once if "buttonoptions" exists. Otherwise it adds the group with
        /// "next", "previous" and "submit", each set to the default button type.
        /// </summary>
        private static void EnsureButtonOptionsGroup(PlayerControlOptions playerControlOptions)
        {
            var buttonOptions = playerControlOptions.GetOptionGroupByName("buttonoptions");

            if (buttonOptions != null)
            {
                return;
            }

            buttonOptions = new PlayerControlOptionGroup
            {
                Name = "buttonoptions",
                Options = new List<PlayerControlOptionItem>()
            };

            buttonOptions.AddOption(CreateButtonOption("next"));

            buttonOptions.AddOption(CreateButtonOption("previous"));

            buttonOptions.AddOption(CreateButtonOption("submit"));

            playerControlOptions.AddOptionGroup(buttonOptions);
        }

        /// <summary>
        /// Adds a "settings" control holding false when the "controls" group exists but lacks one.
        /// This way, options from before that control existed still read as hidden.
        /// </summary>
        private void UpgradeControlOptions(PlayerControlOptions playerControlOptions)
        {
            var controlsGroup = playerControlOptions.GetOptionGroupByName("controls");
            if (controlsGroup != null && controlsGroup.GetOptionByName("settings") == null)
            {
                controlsGroup.AddOption(new PlayerControlOption { Name = "settings", Value = BoolToString(false) });
            }
        }

        private static PlayerControlOption CreateButtonOption(string optionName)
        {
            return new PlayerControlOption
            {
                Name = optionName,
                Value = ButtonTypeHelper.GetString(ButtonTypeHelper.DefaultButtonType)
            };
        }

        /// <summary>
        /// The getters below pass false, so reading never changes the options. The setters pass
        /// true, so the group exists before they write.
        /// </summary>
        private PlayerControlOptionGroup GetButtonOptionsGroup(bool create = false)
        {
            if(create)
            {
                EnsureButtonOptionsGroup(ControlOptions);
            }
            
            return ControlOptions.GetOptionGroupByName("buttonoptions");
        }

        /// <summary>
        /// A missing option gives the default button type. The stored text is lowercased before
        /// ButtonTypeHelper parses it. The previous and submit properties below work the same way.
        /// </summary>
        public ButtonType NextButtonType
        {
            get
            {
                var option = GetButtonOptionsGroup()?.GetOptionByName("next");
                return option == null ? ButtonTypeHelper.DefaultButtonType : ButtonTypeHelper.FromString(option.Value.ToLower());
            }
            set
            {
                var option = GetButtonOptionsGroup(true)?.GetOptionByName("next");
                if (option != null)
                {
                    option.Value = ButtonTypeHelper.GetString(value);
                }
            }
        }

        public ButtonType PreviousButtonType
        {
            get
            {
                var option = GetButtonOptionsGroup()?.GetOptionByName("previous");
                return option == null ? ButtonTypeHelper.DefaultButtonType : ButtonTypeHelper.FromString(option.Value.ToLower());
            }
            set
            {
                var option = GetButtonOptionsGroup(true)?.GetOptionByName("previous");
                if (option != null)
                {
                    option.Value = ButtonTypeHelper.GetString(value);
                }
            }
        }

        public ButtonType SubmitButtonType
        {
            get
            {
                var option = GetButtonOptionsGroup()?.GetOptionByName("submit");
                return option == null ? ButtonTypeHelper.DefaultButtonType : ButtonTypeHelper.FromString(option.Value.ToLower());
            }
            set
            {
                var option = GetButtonOptionsGroup(true)?.GetOptionByName("submit");
                if (option != null)
                {
                    option.Value = ButtonTypeHelper.GetString(value);
                }
            }
        }

        /// <summary>
        /// Menu flags stored as option text. A missing or unparseable value reads as false, and the
        /// setter adds the option when needed.
        /// </summary>
        public bool EnableResultsIcons
        {
            get => GetPlayerControlOptionValue(GetMenuOptionByName("enableresultsicons"), false);
            set => SetMenuOption("enableresultsicons", value);
        }

        public bool GetMenuWrap()
        {
            return GetPlayerControlOptionValue(GetMenuOptionByName("wraplistitems"), false);
        }

        public void SetMenuWrap(bool wrap)
        {
            SetMenuOption("wraplistitems", wrap);
        }

        public bool GetMenuToolTips()
        {
            return GetPlayerControlOptionValue(GetMenuOptionByName("tooltips"), false);
        }

        public void SetMenuToolTips(bool tooltips)
        {
            SetMenuOption("tooltips", tooltips);
        }

        public bool GetMenuAutoCollapse()
        {
            return GetPlayerControlOptionValue(GetMenuOptionByName("autocollapse"), false);
        }

        public void SetMenuAutoCollapse(bool autocollapse)
        {
            SetMenuOption("autocollapse", autocollapse);
        }

        public bool GetMenuAutoNumber()
        {
            return GetPlayerControlOptionValue(GetMenuOptionByName("autonumber"), false);
        }

        public void SetMenuAutoNumber(bool autonumber)
        {
            SetMenuOption("autonumber", autonumber);
        }

        [XmlIgnore]
        public PlayerColorSchemes ColorSchemes
        {
            get
            {
                return FrameDefaultData.ColorSchemes;
            }
        }

        /// <summary>
        /// A missing scheme is filled with the frame's default scheme on first read. Every assigned
        /// scheme is run through PlayerColorSchemeUpgrader, so schemes from older files gain any
        /// newer entries.
        /// </summary>
        [XmlElement("colorscheme")]
        public PlayerColorScheme LegacyColorScheme
        {
            get => colorscheme ?? (colorscheme = FrameDefaultData.GetDefaultScheme());
            set
            {
                colorscheme = value;

                if (colorscheme != null)
                {
                    PlayerColorSchemeUpgrader.Upgrade(colorscheme);
                }
            }
        }

        /// <summary>
        /// Assigned schemes are upgraded and then given the default accent color update. The lazily
        /// created default gets the same accent update in GetDefaultUnifiedScheme.
        /// </summary>
        [XmlElement("unifiedcolorscheme")]
        public PlayerColorScheme UnifiedColorScheme
        {
            get => unifiedColorScheme ?? (unifiedColorScheme = GetDefaultUnifiedScheme());
            set
            {
                unifiedColorScheme = value;

                if (unifiedColorScheme != null)
                {
                    PlayerColorSchemeUpgrader.Upgrade(unifiedColorScheme);
                    UnifiedColorSchemeUpdater.UpdateDefaultAccentColor(unifiedColorScheme);
                }
            }
        }

        private PlayerColorScheme GetDefaultUnifiedScheme()
        {
            var scheme = FrameDefaultData.GetDefaultUnifiedScheme();
            UnifiedColorSchemeUpdater.UpdateDefaultAccentColor(scheme);
            return scheme;
        }

        /// <summary>
        /// The classic player uses the stored legacy scheme as is. The unified player gets a scheme
        /// built fresh on every call from the unified scheme, the custom colors and the theme kind,
        /// so changes to the result are not stored.
        /// </summary>
        public PlayerColorScheme GetCurrentColorScheme()
        {
            if (PlayerType != "unified")
            {
                return LegacyColorScheme;
            }

            return GenerateUnifiedColorScheme();
        }

        public PlayerColorScheme GenerateUnifiedColorScheme()
        {
            var builder = new UnifiedColorSchemeBuilder(UnifiedColorScheme, CustomColors, ThemeKind);
            return builder.Build();
        }

        [XmlElement("customColors")]
        public PlayerCustomColors CustomColors
        {
            get => customColors ?? (customColors = new PlayerCustomColors());
            set => customColors = value;
        }

        [XmlElement("themeKind")]
        public PlayerThemeKind? ThemeKind
        {
            // A guessed kind is cached in the field. When the guess is null it is not cached, so
            // each read guesses again until a value is set.
            get => themeKind ?? (themeKind = GuessThemeKind());
            set => themeKind = value;
        }

        /// <summary>
        /// Only the two built-in unified scheme names map to a theme kind. Any renamed or custom
        /// scheme gives null.
        /// </summary>
        private PlayerThemeKind? GuessThemeKind()
        {
            switch (UnifiedColorScheme.Name)
            {
                case "Unified Dark":
                    return PlayerThemeKind.Dark;

                case "Unified Light":
                    return PlayerThemeKind.Light;

                default:
                    return null;
            }
        }

        [XmlIgnore]
        IPlayerColorScheme IPlayerFrameData.ColorScheme => GetCurrentColorScheme();

        [XmlIgnore]
        PlayerColorScheme IPlayerData.ColorScheme => GetCurrentColorScheme();

        /// <summary>
        /// Determines the font used in the client output.
        /// </summary>
        [XmlIgnore]
        public string FontName
        {
            // Routes to the unified or the legacy font depending on the player type. Changing the
            // player type therefore switches which stored font is used, without touching either
            // one.
            get => PlayerType == PlayerUnifiedHelper.PlayerType ? UnifiedFontName : LegacyFontName;
            set
            {
                if(PlayerType == PlayerUnifiedHelper.PlayerType)
                {
                    UnifiedFontName = value;
                }
                else
                {
                    LegacyFontName = value;
                }
            }
        }

        [XmlIgnore]
        public string ClosedCaptionsFontName
        {
            get => PlayerType == PlayerUnifiedHelper.PlayerType ? UnifiedClosedCaptionsFontName : LegacyClosedCaptionsFontName;
            set
            {
                if(PlayerType == PlayerUnifiedHelper.PlayerType)
                {
                    UnifiedClosedCaptionsFontName = value;
                }
                else
                {
                    LegacyClosedCaptionsFontName = value;
                }
            }
        }

        [XmlAttribute("fontname")]
        public string LegacyFontName
        {
            get
            {
                // A read can change state: a font that is not installed is replaced in the field
                // by the default. GetObjectData copies the field, so it reflects this only after a
                // read. The three font properties below behave the same way.
                if (fontname != ZaldarenFontNames.OpenSans && !Fonts.IsInstalled(fontname))
                {
                    fontname = ZaldarenFontNames.OpenSans;
                }
                return fontname;
            }
            set
            {
                fontname = value;
            }
        }


        [XmlAttribute("closedcaptionsfontname")]
        public string LegacyClosedCaptionsFontName
        {
            get
            {
                if (closedCaptionsFontName != ZaldarenFontNames.OpenSans && !Fonts.IsInstalled(closedCaptionsFontName))
                {
                    closedCaptionsFontName = ZaldarenFontNames.OpenSans;
                }
                return closedCaptionsFontName;
            }
            set
            {
                closedCaptionsFontName = value;
            }
        }

        [XmlAttribute("unifiedfontname")]
        public string UnifiedFontName
        {
            get
            {
                if (unifiedFontname != ZaldarenFontNames.Lato && !Fonts.IsInstalled(unifiedFontname))
                {
                    unifiedFontname = ZaldarenFontNames.Lato;
                }
                return unifiedFontname;
            }
            set
            {
                unifiedFontname = value;
            }
        }

        [XmlAttribute("unifiedclosedcaptionsfontname")]
        public string UnifiedClosedCaptionsFontName
        {
            get
            {
                if (unifiedClosedCaptionsFontName != ZaldarenFontNames.Lato && !Fonts.IsInstalled(unifiedClosedCaptionsFontName))
                {
                    unifiedClosedCaptionsFontName = ZaldarenFontNames.Lato;
                }
                return unifiedClosedCaptionsFontName;
            }
            set
            {
                unifiedClosedCaptionsFontName = value;
            }
        }

        [XmlAttribute("fontscale")]
        public int FontScalingPercentage
        {
            get
            {
                return fontScalingPercentage;
            }
            set
            {
                fontScalingPercentage = value;
            }
        }

        /// <summary>
        /// Missing options give the helper defaults. The setter creates the "ccOptions" group and
        /// the option on demand. The same holds for text shadow and both caption colors below,
        /// which are stored as hex strings.
        /// </summary>
        [XmlIgnore]
        public ClosedCaptionsPlacement ClosedCaptionsPlacement
        {
            get
            {
                var value = ClosedCaptionsPlacementHelper.DefaultClosedCaptionsPlacement;
                var option = ControlOptions?.GetOptionGroupByName("ccOptions")?.GetOptionByName("placement");
                if (option != null)
                {
                    value = ClosedCaptionsPlacementHelper.FromString(option.Value);
                }
                
                return value;
            }
            set
            {
                ControlOptions
                    .GetOrAddOptionGroup("ccOptions")
                    .GetOrAddOption("placement")
                    .Value = ClosedCaptionsPlacementHelper.GetString(value);
            }
        }
        
        [XmlIgnore]
        public ClosedCaptionsTextShadow ClosedCaptionsTextShadow
        {
            get
            {
                var value = ClosedCaptionsTextShadowHelper.DefaultClosedCaptionsTextShadow;
                var option = ControlOptions?.GetOptionGroupByName("ccOptions")?.GetOptionByName("textShadow");
                if (option != null)
                {
                    value = ClosedCaptionsTextShadowHelper.FromString(option.Value);
                }
                
                return value;
            }
            
            set
            {
                ControlOptions
                    .GetOrAddOptionGroup("ccOptions")
                    .GetOrAddOption("textShadow")
                    .Value = ClosedCaptionsTextShadowHelper.GetString(value);
            }
        }
        
        [XmlIgnore]
        public Color ClosedCaptionsBackgroundColor
        {
            get
            {
                var value = ClosedCaptionsColorHelper.DefaultBackgroundColor;
                var option = ControlOptions?.GetOptionGroupByName("ccOptions")?.GetOptionByName("backgroundColor");
                if (option != null)
                {
                    // FromHexString receives the default, so text that cannot be read as a color
                    // falls back to it.
                    value = ClosedCaptionsColorHelper.FromHexString(option.Value, value);
                }
                
                return value;
            }
            
            set
            {
                ControlOptions
                    .GetOrAddOptionGroup("ccOptions")
                    .GetOrAddOption("backgroundColor")
                    .Value = ClosedCaptionsColorHelper.ToHexString(value);
            }
        }
        
        [XmlIgnore]
        public Color ClosedCaptionsForegroundColor
        {
            get
            {
                var value = ClosedCaptionsColorHelper.DefaultForegroundColor;
                var option = ControlOptions?.GetOptionGroupByName("ccOptions")?.GetOptionByName("color");
                if (option != null)
                {
                    value = ClosedCaptionsColorHelper.FromHexString(option.Value, value);
                }
                
                return value;
            }
            
            set
            {
                ControlOptions
                    .GetOrAddOptionGroup("ccOptions")
                    .GetOrAddOption("color")
                    .Value = ClosedCaptionsColorHelper.ToHexString(value);
            }
        }
        
        /// <summary>
        /// Reads the navigationsettings field directly, not through the lazy NavigationSettings
        /// property, so the field must already be set. The constructors and OnDeserialization take
        /// care of that.
        /// </summary>
        [XmlIgnore]
        public PlayerBrowserSettings Browsersettings
        {
            get
            {
                return navigationsettings.BrowserSettings;
            }
            set
            {
                navigationsettings.BrowserSettings = value;
            }
        }

        /// <summary>
        /// settings that occur after the player has loaded.
        /// Example: browser and resume settings.
        /// </summary>
        [XmlElement("navigationsettings")]
        public NavigationSettings NavigationSettings
        {
            get => navigationsettings ?? (navigationsettings = new NavigationSettings());
            set => navigationsettings = value;
        }

        public LocalizedLanguages GetLanguages(IPlayerService service)
        {
            return new LocalizedLanguages(service, this);
        }

        [XmlIgnore]
        public PlayerStringTables StringTables => FrameDefaultData.StringTables;

        /// <summary>
        /// Exposes the raw field to the XML serializer. StringTable, by contrast, may return a
        /// built-in table for the display language.
        /// </summary>
        [XmlElement("textlabels")]
        public PlayerStringTable SerializedStringTable
        {
            get
            {
                return stringtable;
            }
            set
            {
                stringtable = value;
            }
        }

        /// <summary>
        /// Keeps localized labels out of the file written by SaveToFile. Other serializations still
        /// include them.
        /// </summary>
        public bool ShouldSerializeSerializedLocalizedTextLabels()
        {
            return !saving;
        }

        [XmlElement("localizedTextLabels")]
        public PlayerStringLocalization SerializedLocalizedTextLabels
        {
            // Gives null when there are no customizations, so the element is left out and readers
            // see null.
            get => localizedTextLabels == null || !localizedTextLabels.HasAny ? null : localizedTextLabels;
            set => localizedTextLabels = value;
        }

        [XmlIgnore]
        public PlayerStringLocalization LocalizedTextLabels
        {
            get => localizedTextLabels ?? (localizedTextLabels = new PlayerStringLocalization());
            set => localizedTextLabels = value;
        }

        public bool ShouldSerializeSerializedLocalizedTextLabelTables()
        {
            return !saving;
        }

        [XmlElement("localizedTextLabelTables")]
        public LocalizedString SerializedLocalizedTextLabelTables
        {
            // A non-null table with no values serializes as null. A null table, or one holding
            // values, is passed through unchanged.
            get => localizedTextLabelTables == null || localizedTextLabelTables.Values.Any() ? localizedTextLabelTables : null;
            set => localizedTextLabelTables = value;
        }

        [XmlIgnore]
        public LocalizedString LocalizedTextLabelTables
        {
            get => localizedTextLabelTables ?? (localizedTextLabelTables = new LocalizedString());
            set => localizedTextLabelTables = value;
        }

        [XmlIgnore]
        public PlayerStringTable StringTable
        {
            // Resolves through the project's display language. A non-primary display language gets
            // a built-in table, while the primary language gets this player's own table.
            get
            {
                var projectLanguages = (Project as IProjectBase)?.Languages;
                return StringTableForLanguage(projectLanguages, projectLanguages?.DisplayLanguage);                
            }
            set
            {
                // A null value, or one of the built-in tables, is replaced by a fresh table from
                // CreatePlayerStringTable for that language, or for the default language when
                // null. Any other table is stored as given.
                stringtable = value == null || StringTables.Tables.Contains(value)
                    ? CreatePlayerStringTable(value == null ? DefaultStringsTableLanguageId : value.LanguageCode, value)
                    : value;
            }
        }
        
        [XmlIgnore]
        public PlayerStringTable LocalizedStringTable => LocalizedStringTableForLanguage((Project as IProjectBase)?.Languages?.DisplayLanguage);

        private PlayerStringTable LocalizedStringTableForLanguage(ILanguage language)
        {
            return ApplyLocalizedTextLabels(StringTableForLanguage((Project as IProjectBase)?.Languages, language), language);
        }

        /// <summary>
        /// For a non-primary language, returns the best built-in match for it, or failing that the
        /// best match of any kind. Otherwise, or when languages is null, it returns this player's
        /// own table, creating it for the default language on first use.
        /// </summary>
        public PlayerStringTable StringTableForLanguage(ILanguages languages, ILanguage language)
        {
            if (languages != null && !languages.PrimaryLanguage.Equals(language))
            {
                var bestMatch = StringTables.BestBuiltInLanguageMatch(language) ?? StringTables.BestLanguageMatch(language);
                if (bestMatch != null)
                {
                    return bestMatch;
                }
            }
            return stringtable ?? (stringtable = CreatePlayerStringTable(DefaultStringsTableLanguageId));
        }
        
        /// <summary>
        /// Passes both the language's current value and the primary-language value for the id.
        /// Customize can then compare the new text against the two.
        /// </summary>
        public void SetLocalizedTextLabel(ILanguages languages, ILanguage language, string id, string value)
        {
            var projectStringTable = StringTableForLanguage(languages, language)?.GetPlayerString(id)?.Value;
            var defaultStringTable = StringTableForLanguage(languages, languages.PrimaryLanguage)?.GetPlayerString(id)?.Value;
            LocalizedTextLabels.Customize(languages, language, id, value, projectStringTable, defaultStringTable);
        }
        
        public void ImportLocalizedTextLabels(ILanguages languages, ILanguage language, PlayerStringTable table)
        {
            var projectStringTable = StringTableForLanguage(languages, language);
            var defaultStringTable = StringTableForLanguage(languages, languages.PrimaryLanguage);
            LocalizedTextLabels.Import(languages, language, table, projectStringTable, defaultStringTable);
        }

        /// <summary>
        /// Returns the input unchanged when there are no project languages or no customizations.
        /// Otherwise it deep-copies the table, keeping its language, master and modified flags, and
        /// overwrites each string with its customized value for the language. The tables held
        /// elsewhere are never changed. A null input is first replaced by the best built-in match.
        /// </summary>
        private PlayerStringTable ApplyLocalizedTextLabels(PlayerStringTable languageTable, ILanguage language)
        {
            var languages = (Project as IProjectBase)?.Languages;
            if (languages == null || localizedTextLabels?.HasAny != true)
            {
                return languageTable;
            }

            if (languageTable == null)
            {
                languageTable = StringTables.BestBuiltInLanguageMatch(language);
            }

            if (languageTable == null)
            {
                return null;
            }
            
            var localizedTable = new PlayerStringTable(languageTable, CopyOptions.DeepCopy)
            {
                Language = languageTable.Language,
                IsMaster = languageTable.IsMaster,
                Modified = languageTable.Modified
            };
            foreach (var str in localizedTable.Strings.ToList())
            {
                localizedTable.UpdateStringValue(str, localizedTextLabels.Get(languages, language, str.Id, str.Value));
            }
            
            return localizedTable;
        }

        /// <summary>
        /// Returns defaultValue at once when no labels have been customized, without asking the
        /// project for its languages.
        /// </summary>
        private string GetLocalizedTextLabel(ILanguage language, string id, string defaultValue)
        {
            if (localizedTextLabels?.HasAny != true)
            {
                return defaultValue;
            }
            
            return localizedTextLabels.Get((Project as IProjectBase)?.Languages, language, id, defaultValue);
        }

        /// <summary>
        /// The language code of the workspace culture. It is used whenever a table has to be built
        /// without a known language.
        /// </summary>
        private string DefaultStringsTableLanguageId => ZaldarenCultureCodeInfo.GetCode(Workspace.ZaldarenCulture);

        /// <summary>
        /// Starts from the built-in table for languageId. If existingStrings names a custom table
        /// known to the frame defaults, that custom table is returned after gaining any ids it
        /// lacks. Otherwise the values of existingStrings overwrite matching ids in the built-in
        /// table, and each replaced built-in value is recorded in defaultStringValues. Ids that
        /// exist only in existingStrings are dropped.
        /// </summary>
        private PlayerStringTable CreatePlayerStringTable(string languageId, IPlayerStringTable existingStrings = null)
        {
            // get the default built in player string for the target language
            var table = FrameDefaultData.GetStringTable(languageId);
            if (existingStrings != null)
            {
                // locate if our existing strings have a custom string table
                var custom = FrameDefaultData.FindCustomStringTableByName(existingStrings.Name);
                if (custom != null)
                {
                    // for good measure add any missing strings from our target
                    // frame defintion into our custom language
                    // this can occur if this language was imported from an old publish engine increment
                    foreach (var entry in table.Strings)
                    {
                        if (custom.GetPlayerString(entry.Id) == null)
                        {
                            custom.AddString(new PlayerString(entry));
                        }
                    }

                    return custom;
                }

                // copy any custom strings into our player language if we are not linked to a
                // built in player strings
                if (!ReferenceEquals(existingStrings, table))
                {
                    foreach (var entry in existingStrings.Strings)
                    {
                        var existingString = table.GetPlayerString(entry.Id);
                        if (existingString != null)
                        {
                            defaultStringValues[existingString.Id] = existingString.Value;
                            table.UpdateStringValue((PlayerString)existingString, entry.Value);
                        }
                    }
                }
            }
          
            return table;
        }

        [XmlElement("accessibilitysettings")]
        public PlayerAccessibilitySettings AccessibilitySettings
        {
            get => accessibilitySettings ?? (accessibilitySettings = new PlayerAccessibilitySettings());
            set => accessibilitySettings = value;
        }

        [XmlElement("logo")]
        public PlayerLogo Logo
        {
            get => logo ?? (logo = new PlayerLogo());
            set => logo = value;
        }

        [XmlElement("courseThumbnail")]
        public CourseThumbnailImage CourseThumbnail
        {
            get => courseThumbnail ?? (courseThumbnail = new CourseThumbnailImage());
            set => courseThumbnail = value;
        }

        /// <summary>
        /// Along with ShouldSerializeGlossary, keeps resources and glossary out of the file written
        /// by SaveToFile.
        /// </summary>
        public bool ShouldSerializeResources()
        {
            return !saving;
        }

        [XmlElement("resources")]
        public PlayerResources Resources
        {
            get => resources ?? (resources = new PlayerResources());
            set => resources = value;
        }

        public bool ShouldSerializeGlossary()
        {
            return !saving;
        }

        [XmlElement("glossary")]
        public PlayerGlossary Glossary
        {
            get => glossary ?? (glossary = new PlayerGlossary());
            set => glossary = value;
        }

        [XmlElement("links")]
        public PlayerLinks Links
        {
            get => links ?? (links = new PlayerLinks());
            set => links = value;
        }

        [XmlElement("playerType")]
        public string PlayerType
        {
            get { return PlayerTypeToSerialize; }
            set
            {
                // Switching to the classic type copies the seek bar visibility into the pause/play
                // control, so this setter reads and writes the control options.
                playerType = value;
                if (playerType == PlayerClassicHelper.PlayerType)
                    PlayPause = ShowSeekBar;
            }
        }

        [XmlIgnore]
        public string PlayerTypeToSerialize
        {
            get { return playerType; }
        }

        [XmlElement("internetConnectivityCheckingMode")]
        public InternetConnectivityCheckingMode InternetConnectivityCheckingMode { get; set; } = InternetConnectivityCheckingMode.Normal;

        /// <summary>
        /// Searches the button configurations registered in the container for one whose key matches
        /// the slide type exactly. The ref flags are overwritten only when a match is found, so the
        /// caller's values serve as defaults.
        /// </summary>
        public void GetButtonStateFromSlideType(ref bool previousButton, ref bool nextButton, ref bool submitButton, ref bool finishButton, ref bool submitAllButton, ref bool lightboxCloseButton, string slidetype)
        {
            foreach (var frm in Autofac.ResolutionExtensions.Resolve<IReadOnlyDictionary<string, IPlayerButtonConfiguration>>(ContainerFactoryBase.Container))
            {
                if (string.CompareOrdinal(frm.Key, slidetype) == 0)
                {
                    previousButton = frm.Value.HasPreviousButton;
                    nextButton = frm.Value.HasNextButton;
                    submitButton = frm.Value.HasSubmitButton;
                    finishButton = frm.Value.HasFinishButton;
                    submitAllButton = frm.Value.HasSubmitAllButton;
                    lightboxCloseButton = frm.Value.HasCloseLightBoxButton;
                    break;
                }
            }
        }

        /// <summary>
        /// Case-insensitive comparison of the layout name from the slide's own navigation data with
        /// the default layout name for its slide type.
        /// </summary>
        public bool LayoutsEqual(string slideType, ISlideNavigationData data)
        {
            string name1 = GetLayoutNameFromNavData(slideType, data);
            string name2 = GetLayoutNameFromNavData(slideType, null);
            return string.Compare(name1, name2, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// With data, the name is seven button and gesture tokens followed by eleven 0/1 digits.
        /// For example, previous and next buttons without gestures, submit or finish give
        /// "pxnanbnsnfns", and then the digits. Controls in the default feature set take the player
        /// value, while volume and search always do. A null data falls back to the slide type's
        /// default name.
        /// </summary>
        public string GetLayoutNameFromNavData(string slideType, ISlideNavigationData data)
        {
            if (data == null)
            {
                return GetLayoutNameForSlideType(slideType, true);
            }

            var sb = new StringBuilder();
            sb.Append(data.PreviousButton ? HasPreviousButton : HasNoPreviousButton);
            sb.Append(data.NextButton ? HasNextButton : HasNoNextButton);
            sb.Append(data.PreviousGesture ? HasPreviousGesture : HasNoPreviousGesture);
            sb.Append(data.NextGesture ? HasNextGesture : HasNoNextGesture);
            sb.Append(data.SubmitButton ? HasSubmitButton : HasNoSubmitButton);
            sb.Append(data.FinishButton ? HasFinishButton : HasNoFinishButton);
            sb.Append(data.SubmitAllButton ? HasSubmitAllButton : HasNoSubmitAllButton);
            bool seekbar = GetControlState("seekbar", data, data?.SeekBar ?? false);
            bool logo = GetControlState("logo", data, data?.Logo ?? true);
            bool replay = GetControlState("replay", data, data?.ReplayButton ?? false);
            bool playPause = GetControlState("pauseplay", data, data?.PlayPauseButton ?? false);
            bool menu = GetControlState("outline", data, data?.MenuTab ?? true);
            bool resources = GetControlState("resources", data, data?.ResourcesTab ?? true);
            bool glossary = GetControlState("glossary", data, data?.GlossaryTab ?? false);
            bool notes = GetControlState("transcript", data, data?.NotesTab ?? false);
            bool volume = GetControlState("volume", null, true);
            bool search = GetControlState("search", null, false);
            sb.Append(seekbar ? "1" : "0");
            sb.Append(logo ? "1" : "0");
            sb.Append(replay ? "1" : "0");
            sb.Append(playPause ? "1" : "0");
            sb.Append(menu ? "1" : "0");
            sb.Append(resources ? "1" : "0");
            sb.Append(glossary ? "1" : "0");
            sb.Append(notes ? "1" : "0");
            sb.Append(volume ? "1" : "0");
            sb.Append(search ? "1" : "0");
            sb.Append(data.LightBoxCloseButton ? "1" : "0");
            return sb.ToString();
        }

        public string GetLayoutNameForSlideType(string slideType)
        {
            return GetLayoutNameForSlideType(slideType, true);
        }

        /// <summary>
        /// Gestures follow their buttons here, so with no configuration for the slide type the
        /// prefix is "pxab" plus the three "ns"/"nf"/"ns" tokens. With getDefault false, only these
        /// button tokens are returned, without the control digits.
        /// </summary>
        public string GetLayoutNameForSlideType(string slideType, bool getDefault)
        {
            bool previousButton = true;
            bool nextButton = true;
            bool submitButton = false;
            bool finishButton = false;
            bool submitAllButton = false;
            bool lightboxCloseButton = false;

            var configs = Autofac.ResolutionExtensions.Resolve<IReadOnlyDictionary<string, IPlayerButtonConfiguration>>(ContainerFactoryBase.Container);
            if (configs.ContainsKey(slideType))
            {
                var config = configs[slideType];
                if (config != null)
                {
                    nextButton = config.HasNextButton;
                    previousButton = config.HasPreviousButton;
                    submitButton = config.HasSubmitButton;
                    finishButton = config.HasFinishButton;
                    submitAllButton = config.HasSubmitAllButton;
                    lightboxCloseButton = config.HasCloseLightBoxButton;
                }
            }

            var sb = new StringBuilder();
            sb.Append(previousButton ? HasPreviousButton : HasNoPreviousButton);
            sb.Append(nextButton ? HasNextButton : HasNoNextButton);
            sb.Append(previousButton ? HasPreviousGesture : HasNoPreviousGesture);
            sb.Append(nextButton ? HasNextGesture : HasNoNextGesture);
            sb.Append(submitButton ? HasSubmitButton : HasNoSubmitButton);
            sb.Append(finishButton ? HasFinishButton : HasNoFinishButton);
            sb.Append(submitAllButton ? HasSubmitAllButton : HasNoSubmitAllButton);

            if (getDefault)
            {
                bool seekbar = GetControlState("seekbar", null, false);
                bool logo = GetControlState("logo", null, true);
                bool replay = GetControlState("replay", null, false);
                bool playPause = GetControlState("pauseplay", null, false);
                bool menu = GetControlState("outline", null, true);
                bool resources = GetControlState("resources", null, true);
                bool glossary = GetControlState("glossary", null, false);
                bool notes = GetControlState("transcript", null, false);
                bool volume = GetControlState("volume", null, true);
                bool search = GetControlState("search", null, false);
                sb.Append(seekbar ? "1" : "0");
                sb.Append(logo ? "1" : "0");
                sb.Append(replay ? "1" : "0");
                sb.Append(playPause ? "1" : "0");
                sb.Append(menu ? "1" : "0");
                sb.Append(resources ? "1" : "0");
                sb.Append(glossary ? "1" : "0");
                sb.Append(notes ? "1" : "0");
                sb.Append(volume ? "1" : "0");
                sb.Append(search ? "1" : "0");
                sb.Append(lightboxCloseButton ? "1" : "0");
            }
            return sb.ToString();
        }

        #region IPlayerTemplate Members

        /// <summary>
        /// Filled by AddOutlineData during publishing, and created empty on first read.
        /// </summary>
        public TemplatePlayerOutline Outline => outline ?? (outline = new TemplatePlayerOutline());

        #endregion

        #region IReplaceAsset Members

        /// <summary>
        /// Forwards the replacement to every sub-object that can hold an asset. Null members are
        /// skipped.
        /// </summary>
        public void ReplaceAsset(IReplacementAssetInfo replacementAssetInfo)
        {
            logo?.ReplaceAsset(replacementAssetInfo);
            resources?.ReplaceAsset(replacementAssetInfo);
            courseThumbnail?.ReplaceAsset(replacementAssetInfo);
        }

        #endregion

        #region IAssetUser Members

        public void AddAssetReference(IAssetUsageCalculator calculator)
        {
            logo?.AddAssetReference(calculator);
            resources?.AddAssetReference(calculator);
            courseThumbnail?.AddAssetReference(calculator);
        }

        #endregion

        #region IAssetConsumer Members

        public string ConsumerName => Design.Properties.Resources.PlayerMediaLibraryConsumerName;

        public IndexPath IndexPath => IndexPath.Empty;

        /// <summary>
        /// The player is not inside any scene or slide. It reports the project as its consumer
        /// slide, when the project supports that interface, and its navigate action does nothing.
        /// </summary>
        public IAssetConsumerSlide ConsumerSlide => Project as IAssetConsumerSlide;

        public bool IsContainedWithinScene(object scene) => false;

        public bool IsContainedWithinSlide(object slide) => false;

        void IAssetConsumer.Navigate()
        {
        }

        #endregion

        #region Spell Checker

        /// <summary>
        /// Adds the glossary terms and definitions, the own string table's values, the link texts,
        /// the resource description and the resource titles. Only the stored string table is
        /// checked, never a built-in one.
        /// </summary>
        public void AddBlocksToSpellCheck(BlockCollection blocks)
        {
            if (glossary != null)
            {
                foreach (var term in glossary.Terms)
                {
                    blocks.Add(new GenericTextBlock(term, "Term"));
                    blocks.Add(new GenericTextBlock(term, "Definition"));
                }
            }

            if (stringtable != null)
            {
                AddStringTableBlocksToSpellCheck(blocks);
            }

            if (Links != null)
            {
                foreach (var link in Links.Items)
                {
                    blocks.Add(new GenericTextBlock(link, "Link"));
                }
            }

            if (Resources != null)
            {
                blocks.Add(new GenericTextBlock(Resources, "Description"));
                foreach (var item in Resources.Items)
                {
                    blocks.Add(new GenericTextBlock(item, "Title"));
                }
            }
        }

        /// <summary>
        /// Copies the strings with ToList first, so the loop works on a snapshot of the collection.
        /// </summary>
        protected virtual void AddStringTableBlocksToSpellCheck(BlockCollection blocks)
        {
            foreach (var str in stringtable.Strings.ToList())
            {
                blocks.Add(new GenericTextBlock(str, "Value"));
            }
        }

        #endregion

        #region IPlayerData Members

        [XmlIgnore]
        public IPlayerProject Project { get; set; }

        public override string ToString()
        {
            return Name;
        }

        event EventHandler<TypedEventArgs<bool>> IPlayerData.OnPlayerModified
        {
            add { onPlayerModified += value; }
            remove { onPlayerModified -= value; }
        }

        [XmlAttribute("modified")]
        public bool Modified
        {
            // The setter raises the modified event on every assignment, even when the value does
            // not change.
            get
            {
                return modified;
            }
            set
            {
                modified = value;
                if (onPlayerModified != null)
                {
                    onPlayerModified(this, new TypedEventArgs<bool>(value));
                }
            }
        }

        [XmlIgnore]
        public string FileName { get; set; }

        [XmlIgnore]
        public bool IsMaster
        {
            // A master player is loaded from the built-in players path and has not been modified.
            get { return
                    !string.IsNullOrEmpty(FileName) &&
                    FileName.Contains(FileEnvironmentSettings.BuiltInPlayersPath, StringComparison.Ordinal) &&
                    !Modified; }
        }

        [XmlIgnore]
        public bool CanDelete
        {
            // Masters cannot be deleted. Without a file name, the player can be deleted only if
            // its parent exists as an XML file in the user players folder. With a file name, the
            // file must exist and must not lie under the application's folder.
            get
            {
                if (IsMaster)
                {
                    return false;
                }


                if (string.IsNullOrEmpty(FileName))
                {
                    if (string.IsNullOrEmpty(InheritedFrom))
                    {
                        return false;
                    }

                    return File.Exists(Path.Combine(FileEnvironmentSettings.UserPlayersPath, InheritedFrom + ".xml"));
                }

                return !IsBuiltInPlayer() && File.Exists(FileName);
            }
        }

        private bool IsBuiltInPlayer()
        {
            // Treats any file path containing the entry assembly's directory as a built-in player.
            return FileName != null && FileName.Contains(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()), StringComparison.Ordinal);
        }

        /// <summary>
        /// While saving is true, the ShouldSerialize methods leave out resources, glossary and
        /// localized labels, and Chromeless writes its stored flag. The XML is written without
        /// indentation. Modified is cleared only after a successful write, and the result reports
        /// whether the file now exists. The finally block resets the flag even if serialization
        /// throws.
        /// </summary>
        public bool SaveToFile(string fileName)
        {
            saving = true;
            try
            {
                // create directory if it doesn't exist
                DirectoryUtils.TryCreateDirectory(Path.GetDirectoryName(fileName));

                var factory = new XmlSerializerFactory();
                var serializer = factory.CreateSerializer(GetType());
                using (var xmlTextWriter = new XmlTextWriter(fileName, Encoding.UTF8))
                {
                    xmlTextWriter.Formatting = System.Xml.Formatting.None;
                    serializer.Serialize(xmlTextWriter, this);
                }

                Modified = false;
                return File.Exists(fileName);
            }
            finally
            {
                saving = false;
            }
        }

        /// <summary>
        /// For a specific language, it swaps in that language's localized string table, drops the
        /// localization tables, fixes the text direction, turns a "bylanguage" sidebar into left or
        /// right, and writes that language's title. All of it is restored in the finally block.
        /// Restoring the sidebar and title happens only in the language case, which is the only
        /// case that changes them.
        /// </summary>
        public void SaveToStream(IXWriter writer, Stream stream)
        {
            var factory = new XmlSerializerFactory();
            var serializer = factory.CreateSerializer(GetType());

            using (var xmlTextWriter = writer.Language is null
                       ? new XmlTextWriter(stream, Encoding.UTF8)
                       : new XmlTextLanguageWriter(stream, Encoding.UTF8, writer.Language))
            {
                xmlTextWriter.Formatting = System.Xml.Formatting.None;

                // Takes the snapshots before any change. The finally block puts these exact values
                // back.
                var previousStringTable = SerializedStringTable;
                var previousLocalizedTextLabels = localizedTextLabels;
                var previousLocalizedTextLabelTables = localizedTextLabelTables;
                var previousLanguageControlsTextDirection = languageControlsTextDirection;
                var previousTextDirection = righttoleft;
                var previousSidebarLocation = GetSidebarLocation();
                var previousTitle = GetTitle();

                serializingXml = true;
                
                try
                {
                    if (writer.Language != null)
                    {
                        var strings = StringTableForLanguage((Project as IProjectBase)?.Languages, writer.Language);
                        SerializedStringTable = ApplyLocalizedTextLabels(strings, writer.Language);
                        localizedTextLabels = null;
                        localizedTextLabelTables = null;
                        
                        if (previousLanguageControlsTextDirection)
                        {
                            languageControlsTextDirection = false;
                            righttoleft = writer.Language.IsRightToLeft;
                        }
                        
                        // Right-to-left languages get the sidebar on the right, all others on the
                        // left.
                        if (previousSidebarLocation == "bylanguage")
                        {
                            SetSidebarLocation(writer.Language.IsRightToLeft ? "right" : "left");
                        }

                        // The public SetTitle raises the user-defined flag, which is already true
                        // inside this branch.
                        if (IsUserDefinedTitle)
                        {
                            SetTitle(GetTitleForLanguage(writer.Language));
                        }
                    }
                    
                    serializer.Serialize(xmlTextWriter, this);
                }
                finally
                {
                    serializingXml = false;
                    SerializedStringTable = previousStringTable;
                    localizedTextLabels = previousLocalizedTextLabels;
                    localizedTextLabelTables = previousLocalizedTextLabelTables;
                    
                    if (writer.Language != null)
                    {
                        languageControlsTextDirection = previousLanguageControlsTextDirection;
                        righttoleft = previousTextDirection;
                        SetSidebarLocation(previousSidebarLocation);
    
                        if (IsUserDefinedTitle)
                        {
                            SetTitle(previousTitle);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies another player's state by taking its history snapshot and applying it as if it
        /// were a restore. Members that the ISerializable pair does not cover are left as they
        /// were.
        /// </summary>
        public void Load(IPlayerData data)
        {
            var state = ((IHistoryData)data).Save();
            StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }

        public virtual void OnLoaded()
        {
        }

        [XmlAttribute("version")]
        public int PlayerVersion
        {
            get
            {
                return playerversion;
            }
            set
            {
                playerversion = value;
            }
        }

        #endregion

        #region ISerializable Members

        /// <summary>
        /// Deserialization constructor. The state is read by SetObjectData, which subclasses may
        /// extend.
        /// </summary>
        protected PlayerData(SerializationInfo info, StreamingContext context)
        {
            SetObjectData(info, context);
        }

        /// <summary>
        /// Missing keys leave strings at their current values. Missing flags read false, and
        /// playerversion becomes -2, so data restored without a version counts as older than
        /// version 1. The control options are assigned before the seek bar read-only values,
        /// because those setters look up the "seekbar" option.
        /// </summary>
        public virtual void SetObjectData(SerializationInfo info, StreamingContext context)
        {
            guid = info.GetGuid("guid", guid);
            inheritedfrom = info.TryGetString("inheritedfrom", inheritedfrom);
            name = info.GetString("name", name);
            fontname = info.GetString("fontname", fontname);
            unifiedFontname = info.GetString("unifiedFontname", unifiedFontname);
            closedCaptionsFontName = info.GetString("closedCaptionsFontName", closedCaptionsFontName);
            unifiedClosedCaptionsFontName = info.GetString("unifiedClosedCaptionsFontName", unifiedClosedCaptionsFontName);
            colorscheme = (PlayerColorScheme)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "colorscheme", typeof(PlayerColorScheme));
            unifiedColorScheme = (PlayerColorScheme)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "unifiedColorScheme", typeof(PlayerColorScheme));
            customColors = (PlayerCustomColors)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "customColors", typeof(PlayerCustomColors));
            themeKind = (PlayerThemeKind?)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "themeKind", typeof(PlayerThemeKind));
            navigationsettings = (NavigationSettings)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "navigationsettings", typeof(NavigationSettings));
            stringtable = (PlayerStringTable)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "stringtable", typeof(PlayerStringTable));
            localizedTextLabels = info.TryGetValue("localizedTextLabels", (PlayerStringLocalization)null);
            localizedTextLabelTables = info.TryGetValue("localizedTextLabelTables", (LocalizedString)null);
            accessibilitySettings = (PlayerAccessibilitySettings)info.TryGetValue("accessibilitySettings", typeof(PlayerAccessibilitySettings));
            logo = (PlayerLogo)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "logo", typeof(PlayerLogo));
            courseThumbnail = (CourseThumbnailImage)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "courseThumbnail", typeof(CourseThumbnailImage));
            glossary = (PlayerGlossary)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "glossary", typeof(PlayerGlossary));
            resources = (PlayerResources)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "resources", typeof(PlayerResources));
            links = (PlayerLinks)Zaldaren.Runtime.Serialization.Serialization.GetValue(info, "links", typeof(PlayerLinks));
            modified = info.TryGetBoolean("modified");
            userDefinedTitle = info.TryGetBoolean("titleset");
            // Assigns the field directly, so unlike the ControlOptions setter, the preparation
            // steps do not run on restored options.
            controloptions = (PlayerControlOptions)info.TryGetValue("controloptions", typeof(PlayerControlOptions));
            righttoleft = info.TryGetBoolean("righttoleft");
            languageControlsTextDirection = info.TryGetBoolean("languageControlsTextDirection");
            SeekBarReadonly = info.TryGetBoolean("seekbarReadOnly");
            SeekBarReadonlyOnce = info.TryGetBoolean("seekbarReadOnlyOnce");
            timerformat = info.TryGetString("timerformat", string.Empty);
            playerversion = info.TryGetInt32("playerversion", -2);
            playerType = info.TryGetString("playerType", playerType);
            fontScalingPercentage = info.TryGetInt32("fontScalingPercentage", fontScalingPercentage);
            // Goes through the property setters. A null value is stored, and the lazy getter later
            // replaces it with a new default object.
            SettingsAnalytics = (PlayerSettingsAnalytics)info.TryGetValue("settingsAnalytics", typeof(PlayerSettingsAnalytics));
            LogoAltTextOptions = (AltTextOptions)info.TryGetValue("logoAltTextOptions", typeof(AltTextOptions));
            Chromeless = info.TryGetBoolean("chromeless");
            HasTutor = info.TryGetBoolean("hasTutor");
            InternetConnectivityCheckingMode = info.TryGetValue("internetConnectivityCheckingMode", InternetConnectivityCheckingMode.Normal);
        }

        /// <summary>
        /// Writes fields directly, except the seek bar flags, SettingsAnalytics, LogoAltTextOptions
        /// and Chromeless, which go through their properties. As a result, a classic player stores
        /// "chromeless" as false unless this runs during a save.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            info.AddValue("guid", guid);
            info.AddValue("inheritedfrom", inheritedfrom);
            info.AddValue("name", name);
            info.AddValue("fontname", fontname);
            info.AddValue("unifiedFontname", unifiedFontname);
            info.AddValue("closedCaptionsFontName", closedCaptionsFontName);
            info.AddValue("unifiedClosedCaptionsFontName", unifiedClosedCaptionsFontName);
            info.AddValue("colorscheme", colorscheme);
            info.AddValue("unifiedColorScheme", unifiedColorScheme);
            info.AddValue("customColors", customColors);
            info.AddValue("themeKind", themeKind);
            info.AddValue("navigationsettings", navigationsettings);
            info.AddValue("stringtable", stringtable);
            info.AddValue("localizedTextLabels", localizedTextLabels);
            info.AddValue("localizedTextLabelTables", localizedTextLabelTables);
            info.AddValue("accessibilitySettings", accessibilitySettings);
            info.AddValue("logo", logo);
            info.AddValue("courseThumbnail", courseThumbnail);
            info.AddValue("resources", resources);
            info.AddValue("links", links);
            info.AddValue("glossary", glossary);
            info.AddValue("modified", modified);
            info.AddValue("controloptions", controloptions);
            info.AddValue("titleset", userDefinedTitle);
            info.AddValue("righttoleft", righttoleft);
            info.AddValue("languageControlsTextDirection", languageControlsTextDirection);
            info.AddValue("seekbarReadOnly", SeekBarReadonly);
            info.AddValue("seekbarReadOnlyOnce", SeekBarReadonlyOnce);
            info.AddValue("timerformat", timerformat);
            info.AddValue("playerversion", playerversion);
            info.AddValue("playerType", playerType);
            info.AddValue("fontScalingPercentage", fontScalingPercentage);
            info.AddValue("settingsAnalytics", SettingsAnalytics);
            info.AddValue("logoAltTextOptions", LogoAltTextOptions);
            info.AddValue("chromeless", Chromeless);
            info.AddValue("hasTutor", HasTutor);
            info.AddValue("internetConnectivityCheckingMode", InternetConnectivityCheckingMode);
        }

        /// <summary>
        /// Registers every asset that the published player needs: the logo, each resource's asset
        /// for the writer's language, and the course thumbnail, which is registered only when it
        /// actually holds an image.
        /// </summary>
        public void AddMediaReference(IXWriter writer)
        {
            if (logo != null)
            {
                writer.AddMediaReference(Logo.AssetGuid);
            }

            foreach (PlayerResourceItem item in Resources.Items)
            {
                writer.AddMediaReference(item.GetAssetGuidForLanguage(writer.Language));
            }

            // only add course thumbnail reference if it has image inside of it.
            // if the user disabled the course thumbnail or if it does not have an image let's not add a file.
            if (courseThumbnail?.HasImage ?? false)
            {
                writer.TryAddMediaReference(courseThumbnail.AssetGuid);
            }
        }

        /// <summary>
        /// Adds a manifest feature for each setting the output depends on. The writer language is
        /// null when no single language is being written, and that is when the by-language
        /// direction, sidebar, multi-language resource and localized string features are recorded.
        /// Feedback colors are added only if not already written, and every trigger on every link
        /// adds its own feature names.
        /// </summary>
        public void AddFeatureReference(IXWriter writer)
        {
            if (!(AccessibilitySettings?.SkipNavigation ?? true))
            {
                writer.AddFeatureReference(ManifestFeatures.DisableSkipNavigation.FeatureName);
            }

            if (!writer.Context.ContainsWrittenFeature(ManifestFeatures.CustomFeedbackColors.FeatureName) &&
                 HasFeedbackColors())
            {
                writer.AddFeatureReference(ManifestFeatures.CustomFeedbackColors.FeatureName);
            }

            if (writer.Language is null && LanguageControlsTextDirection)
            {
                writer.AddFeatureReference(ManifestFeatures.TextDirectionByLanguage.FeatureName);
            }

            if (PlayerType == PlayerUnifiedHelper.PlayerType &&
                Browsersettings.ModernPlayerSize != PlayerSize.Scaled)
            {
                writer.AddFeatureReference(ManifestFeatures.PlayerSizeOption.FeatureName);
            }

            if (writer.Language is null && GetSidebarLocation() == "bylanguage")
            {
                writer.AddFeatureReference(ManifestFeatures.SidebarPositionByLanguage.FeatureName);
            }

            if (writer.Language is null)
            {
                var items = Resources?.Items;
                if (items != null)
                {
                    if (items.Any(item => item.HasLocalizedUrls || item.HasLocalizedAssets))
                    {
                        writer.AddFeatureReference(ManifestFeatures.MultiLanguageResourceSupport.FeatureName);
                    }
                }
            }

            if (writer.Language is null && 
                (SerializedLocalizedTextLabels != null || SerializedLocalizedTextLabelTables != null))
            {
                writer.AddFeatureReference(ManifestFeatures.LocalizationPlayerStrings.FeatureName);
            }

            foreach (var link in Links.Items)
            {
                foreach (var trigger in link.TriggersList)
                {
                    foreach (var name in trigger.ManifestFeatureNames)
                    {
                        writer.AddFeatureReference(name);
                    }
                }
            }
        }

        /// <summary>
        /// Collects the user's accent, focus, secondary focus and background overrides for every
        /// theme kind. Unset ones come back as null and are dropped. It reports whether any stop of
        /// those fills uses a feedback theme color.
        /// </summary>
        private bool HasFeedbackColors()
        {
            var allTheColorSchemeColorFills = new List<PlayerColorSchemeColorFill>();
            foreach (var theme in (PlayerThemeKind[])Enum.GetValues(typeof(PlayerThemeKind)))
            {
                allTheColorSchemeColorFills.Add(CustomColors.GetUserAccentColor(theme)?.Fill);
                allTheColorSchemeColorFills.Add(CustomColors.GetUserAccessibilityFocusColor(theme)?.Fill);
                allTheColorSchemeColorFills.Add(CustomColors.GetUserSecondaryAccessibilityFocusColor(theme)?.Fill);
                allTheColorSchemeColorFills.Add(CustomColors.GetUserBackgroundColor(theme)?.Fill);
            }
            var validColorSchemeColorFills = allTheColorSchemeColorFills.Where(x => x != null);
            var hasFeedbackColorOverride = validColorSchemeColorFills.SelectMany(fill => fill.Colors).Any(col => col.ThemeColor.IsFeedbackColor);
            return hasFeedbackColorOverride;
        }

        #endregion ISerializable Members

        #region IHistoryData Members

        /// <summary>
        /// History snapshots and restores use the same ISerializable data as binary serialization.
        /// </summary>
        IHistoryState IHistoryData.Save()
        {
            return HistoryState.FromISerializable(this, true, false);
        }

        void IHistoryData.Restore(IHistoryState state)
        {
            StreamingContext context = new StreamingContext(StreamingContextStates.Other, state);
            SetObjectData(state.Info, context);
        }

        #endregion IHistoryData Members

        Guid IPlayerData.Guid
        {
            get
            {
                return Guid;
            }
            set
            {
                Guid = value;
            }
        }

        string IPlayerData.InheritsFrom
        {
            get
            {
                return InheritedFrom;
            }
            set
            {
                InheritedFrom = value;
            }
        }

        bool IPlayerData.IsMaster
        {
            get { return IsMaster; }
        }

        bool IPlayerData.CanDelete
        {
            get { return CanDelete; }
        }

        Color IPlayerData.BaseColor(int index)
        {
            return Color.Red;
        }

        #region IPlayerImage Members

        /// <summary>
        /// The IPlayerImage members below act on the logo field and do nothing, or return empty
        /// values, when it is null.
        /// </summary>
        bool IPlayerImage.HasImage
        {
            get { return logo != null && logo.HasImage; }
        }

        Size IPlayerImage.ImageSize
        {
            get { return logo?.ImageSize ?? Size.Empty; }
        }

        void IPlayerImage.Clear()
        {
            logo?.Clear();
        }

        void IPlayerImage.LoadFromImage(Image image)
        {
            logo?.LoadFromImage(image);
        }

        void IPlayerImage.LoadFromFile(string fileName)
        {
            logo?.LoadFromFile(fileName);
        }

        void IPlayerImage.LoadFromAsset(IAsset asset)
        {
            logo?.LoadFromAsset(asset);
        }

        string IPlayerImage.SaveToFile(string fileName, bool html5)
        {
            return logo == null ? fileName : logo.SaveToFile(fileName, html5);
        }

        Guid IPlayerImage.AssetGuid
        {
            get { return logo == null ? Guid.Empty : logo.AssetGuid; }
        }

        #endregion IPlayerImage Members

        public IList<bwActionLink> GetActionLinks(IPlayerService playerService)
        {
            return null;
        }

        public string PlayerLayoutName => string.Empty;
        
        public string ReviewModePlayerLayoutName => string.Empty;

        /// <summary>
        /// Runs both passes for every scene. Since the slide bank pass does not depend on the
        /// scene, it repeats, and HasLayoutWithName keeps those layouts from being added twice.
        /// </summary>
        private void ProcessLayouts(IPlayerService playerService, bwFrame frame, IPlayerContent playerContent, string defaultLayout)
        {
            foreach (IPlayerScene scene in playerContent.GetScenes(playerService))
            {
                // Process the scene's slides for layouts
                ProcessSlidesLayouts(playerService, scene.GetSlides(playerService), frame, defaultLayout);
                // Process slide draws for layouts
                ProcessSlideDrawSlideLayouts(playerService, frame, playerContent, defaultLayout);
            }
        }

        /// <summary>
        /// Keeps only slides that can supply navigation data before handing them to the list
        /// overload.
        /// </summary>
        private void ProcessSlidesLayouts(IPlayerService playerService, IList<IPlayerSlide> slides, bwFrame frame, string defaultLayout)
        {
            List<ISlideNavigationDataProvider> navigationDataProviderSlides = new List<ISlideNavigationDataProvider>();
            foreach (IPlayerSlide slide in slides)
            {
                if (slide is ISlideNavigationDataProvider navigationDataProviderSlide)
                {
                    navigationDataProviderSlides.Add(navigationDataProviderSlide);
                }
            }
            ProcessSlidesLayouts(playerService, navigationDataProviderSlides, frame, defaultLayout);
        }

        /// <summary>
        /// A missing slide bank or slide list results in an empty list, not an error.
        /// </summary>
        private void ProcessSlideDrawSlideLayouts(IPlayerService playerService, bwFrame frame, IPlayerContent playerContent, string defaultLayout)
        {
            List<ISlideNavigationDataProvider> navigationDataProviderSlides = new List<ISlideNavigationDataProvider>();
            IPlayerSlideBank slideBank = playerContent.GetSlideBank(playerService);
            if (slideBank != null)
            {

                IList<IPlayerSlide> slides = slideBank.GetSlides(playerService);
                if (slides != null)
                {
                    foreach (IPlayerSlide slide in slides)
                    {
                        if (slide is ISlideNavigationDataProvider navigationDataProviderSlide)
                        {
                            navigationDataProviderSlides.Add(navigationDataProviderSlide);
                        }
                    }
                }
            }
            ProcessSlidesLayouts(playerService, navigationDataProviderSlides, frame, defaultLayout);
        }

        /// <summary>
        /// First adds a default layout for each review mode slide type the project reports, unless
        /// that name already exists. Then it adds the normal and the review mode layout of each
        /// slide. Every new layout gets a control layout and a frame layout under the same name.
        /// </summary>
        private void ProcessSlidesLayouts(IPlayerService playerService, IList<ISlideNavigationDataProvider> slides, bwFrame frame, string defaultLayout)
        {
            if (slides == null)
            {
                return;
            }

            var reviewModeLayoutSlideTypes = Project.GetReviewModeLayoutSlideTypes();

            if (reviewModeLayoutSlideTypes != null)
            {
                foreach (string slideType in reviewModeLayoutSlideTypes)
                {
                    var defaultName = GetLayoutNameForSlideType(slideType);
                    if (!HasLayoutWithName(frame,defaultName))
                    {
                        bool defaultPrev = true;
                        bool defaultNext = true;
                        bool defaultSubmit = false;
                        bool defaultFinish = false;
                        bool defaultSubmitAll = false;
                        bool lightboxClose = false;

                        GetButtonStateFromSlideType(
                            ref defaultPrev,
                            ref defaultNext,
                            ref defaultSubmit,
                            ref defaultFinish,
                            ref defaultSubmitAll,
                            ref lightboxClose,
                            slideType);

                        frame.AddControlLayout(
                            GetControlLayout(
                                playerService,
                                defaultName,
                                null,
                                defaultPrev,
                                defaultNext,
                                defaultSubmit,
                                defaultFinish,
                                defaultSubmitAll,
                                lightboxClose));

                        frame.AddLayout(
                            defaultName,
                            defaultName,
                            defaultLayout,
                            defaultLayout,
                            playerService.PlayerFrameData.FontName);
                    }
                }
            }

            foreach (var slide in slides)
            {
                ProcessLayoutName(playerService, slide, frame, defaultLayout, slide.PlayerLayoutName);
                ProcessLayoutName(playerService, slide, frame, defaultLayout, slide.ReviewModePlayerLayoutName, true);
            }
        }

        /// <summary>
        /// Does nothing when the frame already has the layout name. A slide with navigation data
        /// builds its controls from the normal or review data, and is skipped if that data is null.
        /// A slide without navigation data uses the button defaults of its layout slide type.
        /// </summary>
        private void ProcessLayoutName(IPlayerService playerService, ISlideNavigationDataProvider navigationDataProviderSlide, bwFrame frame, string defaultlayout, string layoutname, bool reviewlayout=false)
        {
            if (!HasLayoutWithName(frame, layoutname))
            {
                if (navigationDataProviderSlide.HasSlideNavigationData)
                {
                    var navigationData = reviewlayout ? 
                        navigationDataProviderSlide.SlideReviewModeNavigationData : 
                        navigationDataProviderSlide.SlideNavigationData;

                    if (navigationData != null)
                    {
                        frame.AddControlLayout(
                            GetControlLayout(
                                playerService,
                                layoutname,
                                navigationData,
                                navigationData.PreviousButton,
                                navigationData.NextButton,
                                navigationData.SubmitButton,
                                navigationData.FinishButton,
                                navigationData.SubmitAllButton,
                                navigationData.LightBoxCloseButton));
                        frame.AddLayout(
                            layoutname,
                            layoutname,
                            defaultlayout,
                            defaultlayout,
                            playerService.PlayerFrameData.FontName);
                    }
                }
                else
                {
                    bool defaultPrev = true;
                    bool defaultNext = true;
                    bool defaultSubmit = false;
                    bool defaultFinish = false;
                    bool defaultSubmitAll = false;
                    bool lightboxClose = false;

                    GetButtonStateFromSlideType(
                        ref defaultPrev,
                        ref defaultNext,
                        ref defaultSubmit,
                        ref defaultFinish,
                        ref defaultSubmitAll,
                        ref lightboxClose,
                        navigationDataProviderSlide.LayoutSlideType);

                    frame.AddControlLayout(
                        GetControlLayout(
                            playerService,
                            layoutname,
                            null,
                            defaultPrev,
                            defaultNext,
                            defaultSubmit,
                            defaultFinish,
                            defaultSubmitAll,
                            lightboxClose));

                    frame.AddLayout(
                        layoutname,
                        layoutname,
                        defaultlayout,
                        defaultlayout,
                        playerService.PlayerFrameData.FontName);
                }
            }
        }

        /// <summary>
        /// Exact, case-sensitive name match. A frame with no layout list has no layouts.
        /// </summary>
        private bool HasLayoutWithName(bwFrame frame, string layoutName)
        {
            if (frame.Layouts == null)
            {
                return false;
            }

            foreach (var existing in frame.Layouts)
            {
                if (string.CompareOrdinal(existing.Name, layoutName) == 0)
                {
                    return true;
                }
            }

            return false;
        }

        private bool GetHasSideBar(IPlayerService service)
        {
            return GetShowSideBar();
        }

        /// <summary>
        /// The player content must provide a layout name. Any other content throws
        /// ArgumentException.
        /// </summary>
        private string GetDefaultLayoutName(IPlayerService service, IPlayerContent playerContent)
        {
            if (playerContent is IPlayerLayoutProvider layoutProviderContent)
            {
                return layoutProviderContent.PlayerLayoutName;
            }
            else
            {
                throw new ArgumentException(nameof(playerContent));
            }
        }

        private void ClearEmbeddedText()
        {
            embeddedtext = null;
            embeddedtext = new StringBuilder();

            embeddedtextBold = null;
            embeddedtextBold = new StringBuilder();

            embeddedtextItalic = null;
            embeddedtextItalic = new StringBuilder();
        }

        /// <summary>
        /// Preview mode is detected when the content being published is this player object itself.
        /// </summary>
        private bool IsLayoutPreviewMode(IPlayerContent playerContent)
        {
            return playerContent == this;
        }

        public bwFrame GetFrameObject(IPlayerService playerService, IPlayerContent playerContent, bwContent content)
        {
            // The text direction comes from the publishing language, which may be null, and so the
            // stored direction applies.
            bool rtl = playerService.PlayerFrameData.GetRightToLeft(playerService.PublishSettings.Language);

            bwFrame frame = new bwFrame
            {
                TextDirection = rtl ? eTextDirection.rtl : eTextDirection.ltr,
                OutputType = OutputType,
                EnableKeyboardShortcuts = EnableKeyboardShortcuts,
                FontScale = FontScalingPercentage,
                CaptionFontScale = CaptionFontScalingPercentage,
                PlayerType = PlayerType,
                Chromeless = Chromeless,
                ThemeAccentColor = GetCurrentColorScheme()
                    .FindAccentSchemeColorFillStop()?.RGB
            };
            
            var language = playerService.PublishSettings.Language;
            // Only combined multi-language output carries the language switcher data.
            if (playerService.PublishSettings.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder)
                AddLocalizationData(playerService, frame);
            frame.EnableSkipNavigation = AccessibilitySettings?.SkipNavigation ?? true;
            frame.PreventUpscale = Browsersettings.PreventUpscale;

            if (rtl)
            {
                playerService.SupportRightToLeft = true;
            }

            IPlayerFrameDefinition frameDefinition = PlayerFrameFactory.FindFrameByName(FrameName);
            string defaultLayout = GetDefaultLayoutName(playerService, playerContent);

            // Writes the resolved title back into the title option without raising the
            // user-defined flag, so the published options carry the same title that GetTitle
            // returns.
            SetTitle(GetTitle(), false);

            // Starts the embedding record fresh, so AllCharsEmbedded reflects only text queued
            // during this publish.
            ClearEmbeddedText();

            // scrubbing only needs the player title and the reset embedded text
            // since each scene will need to call this method to generate the master frame data when scrubbing
            if (!((IPlayerServiceState)playerService).Scrubbing)
            {
                // preview content creation already processed layouts
                if (!IsLayoutPreviewMode(playerContent))
                {
                    // In preview, the content is this player and its layouts are already
                    // processed, so this step is skipped. The tab lists are also computed from the
                    // content in preview, and resources and glossary are generated even when their
                    // controls are disabled.
                    ProcessLayouts(playerService, frame, playerContent, defaultLayout);
                }

                AddHtml5Logo(playerService, frame);
                AddControlOptions(!IsLayoutPreviewMode(playerContent), playerService, frame, content, frameDefinition);
                AddResourceData(IsLayoutPreviewMode(playerContent), playerService, frame, frame, language);
                AddGlossaryData(IsLayoutPreviewMode(playerContent), playerService, frame, frame, language);
                AddOutlineData(playerService, frame, frameDefinition, content, playerService.ContentProvider.PlayerContent, frame, language);
                AddTranscriptData(playerService, frame, frameDefinition, playerService.ContentProvider.PlayerContent.Transcripts, content, frame, language);
                AddChars(playerService, frameDefinition, frame);
                // The string table and color scheme come after the outline, transcripts and
                // control options, so CheckForDeviceFonts has already seen that text before
                // GetStringTable adds its own.
                frame.AddStringTable(GetStringTable(playerService, frame, frameDefinition, defaultLayout, language));
                frame.AddColorScheme(GetColorScheme(playerService, frame, defaultLayout));

                // Ensures the default layout exists with previous and next buttons only, in case
                // no slide produced it.
                if (!HasLayoutWithName(frame, defaultLayout))
                {
                    frame.AddControlLayout(GetControlLayout(playerService, defaultLayout, null, true, true, false, false, false, false));
                    frame.AddLayout(defaultLayout, defaultLayout, defaultLayout, defaultLayout, playerService.PlayerFrameData.FontName);
                }

                EmbedTextIntoFrame(playerService, frameDefinition.Fonts.SlideTitles, frame, playerService.TitleTextToEmbed);
                AddOrientations(frame);
                AddCourseThumbnail(playerService);
            }

            // Analytics are sent whenever SettingsAnalytics decides to generate them, and in
            // developer builds they are also dumped to a file. This happens even while scrubbing.
            if (SettingsAnalytics.Generate(this))
            {
                var data = SettingsAnalytics.GetData();
                Zaldaren.Instances.Analytics.Track("player-settings-published", data);

                if (BuildConfiguration.IsDeveloper)
                {
                    DumpAnalyticsToFile(data);
                }
            }
            
            frame.DefaultLayout = defaultLayout;

            return frame;
        }

        /// <summary>
        /// Builds a per-language frame with its own direction, resources, glossary, outline,
        /// control strings, transcripts and string table. While scrubbing, it returns an empty
        /// frame with only the direction set. The passed master frame still decides which sections
        /// are enabled and collects the fonts.
        /// </summary>
        public bwLanguageFrame GetLanguageFrameObject(IPlayerService playerService, IPlayerContent playerContent, bwContent content, bwFrame frame, ILanguage language)
        {
            var rtl = playerService.PlayerFrameData.GetRightToLeft(language);

            var languageFrame = new bwLanguageFrame
            {
                TextDirection = rtl ? eTextDirection.rtl : eTextDirection.ltr
            };

            if (rtl)
            {
                playerService.SupportRightToLeft = true;
            }

            IPlayerFrameDefinition frameDefinition = PlayerFrameFactory.FindFrameByName(FrameName);
            var defaultLayout = GetDefaultLayoutName(playerService, playerContent);

            // scrubbing should just stop here.
            if (((IPlayerServiceState)playerService).Scrubbing)
            {
                return languageFrame;
            }

            AddResourceData(IsLayoutPreviewMode(playerContent), playerService, frame, languageFrame, language);
            AddGlossaryData(IsLayoutPreviewMode(playerContent), playerService, frame, languageFrame, language);
            AddOutlineData(playerService, frame, frameDefinition, content, playerService.ContentProvider.PlayerContent, languageFrame, language);
            AddControlStrings(languageFrame, language);
            AddTranscriptData(playerService, frame, frameDefinition, playerService.ContentProvider.PlayerContent.Transcripts, content, languageFrame, language);
            languageFrame.AddStringTable(GetStringTable(playerService, frame, frameDefinition, defaultLayout, language));

            // have to do this one again to ensure that nav data strings are added to the embed
            EmbedTextIntoFrame(playerService, frameDefinition.Fonts.SlideTitles, frame, playerService.TitleTextToEmbed);
            
            return languageFrame;
        }

        /// <summary>
        /// Writes the data as indented JSON with sorted keys next to the application, in a file
        /// named after the project file. Any failure is swallowed, so publishing continues.
        /// </summary>
        private static void DumpAnalyticsToFile(IDictionary<string, object> data)
        {
            // ReSharper disable EmptyGeneralCatchClause
            // Catching for publish reliability.
            try
            {
                var publishedSettingsJson = JsonConvert.SerializeObject(new SortedDictionary<string, object>(data), Newtonsoft.Json.Formatting.Indented);
                var projectFileName = Path.GetFileName(ProjectProvider.Current.ProjectFile.FileName);
                File.WriteAllText(Path.Combine(Path.GetDirectoryName(AssemblyEx.GetEntryAssemblyLocation()) ?? string.Empty, $"player-settings-published-{projectFileName}.json"), publishedSettingsJson);
            }
            catch (Exception)
            {
            }
            // ReSharper restore EmptyGeneralCatchClause
        }

        /// <summary>
        /// Once set, the flag stays true for the frame. It is set for a right-to-left frame, or for
        /// text containing CJK ideographs, hiragana or hangul syllables. Null or empty text changes
        /// nothing.
        /// </summary>
        protected static void CheckForDeviceFonts(bwFrame frame, string text)
        {
            if (frame.UseDeviceFonts || string.IsNullOrEmpty(text))
            {
                return;
            }

            frame.UseDeviceFonts =
                frame.TextDirection == eTextDirection.rtl ||
                FontGenerator.ContainsCharacterRange(CharacterRange.CjkUnifiedIdeographs, text) ||
                FontGenerator.ContainsCharacterRange(CharacterRange.Hiragana, text) ||
                FontGenerator.ContainsCharacterRange(CharacterRange.HangulSyllables, text);
        }

        /// <summary>
        /// Works on clones of the options and links, so publish-time changes such as per-language
        /// titles and logo alt text never reach the stored settings. The "ccOptions" and
        /// "logoAltText" groups are skipped here, and the caption options are rebuilt by
        /// AddCcOptionsGroup at the end.
        /// </summary>
        private void AddControlOptions(bool preview, IPlayerService service, bwFrame frame, bwContent content, IPlayerFrameDefinition playerFrameDefinition)
        {
            if (ControlOptions == null)
            {
                return;
            }

            PlayerControlOptions workingOptions = (PlayerControlOptions)ControlOptions.Clone();

            PlayerLinks clonedLinks = (PlayerLinks)Links.Clone();

            // Single-language output writes that language's title into the cloned title option,
            // HTML-encoded like stored titles.
            if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
            {
                var titleOption = workingOptions.GetOption("title_enabled");
                if (titleOption != null)
                {
                    titleOption.GetOrAddOption("title_text").Value = System.Web.HttpUtility.HtmlEncode(GetTitleForLanguage(service.PublishSettings.Language));
                }
            }

            AddAltText(service, workingOptions);
            foreach (PlayerControlOptionGroup group in workingOptions.OptionsGroups)
            {
                // ccOptions(Closed Caption) and logoAltText are handled separately.
                if (@group.Name == "ccOptions" || @group.Name == "logoAltText")
                {
                    continue;
                }

                bwOptionGroup optGroup = new bwOptionGroup(group.Name);
                foreach (PlayerControlOptionItem item in group.Options)
                {
                    if (item is PlayerOptionList)
                    {
                        bwOptionList optionlist = new bwOptionList(item.Name);
                        optGroup.AddOptionList(optionlist);

                        // Custom resources items have custom validation.
                        PlayerOptionList playerOptionList = (PlayerOptionList)item;

                        // Each option list is filled once per tab position defined by the frame
                        // defaults. PlayerLinkSorter supplies both tabs and custom links for that
                        // position, in order.
                        var tocPositions = FrameDefaultData.ControlOptions.GetTabPositions();

                        foreach (var position in tocPositions)
                        {
                            foreach (var playerObject in PlayerLinkSorter.Sort(playerOptionList, clonedLinks.Items, position.Name))
                            {
                                if (playerObject is PlayerControlListItem listItem)
                                {
                                    AddOptionListItem(preview, service, optionlist, playerOptionList, listItem);

                                    CheckForDeviceFonts(frame, listItem.Value);
                                }

                                if (playerObject is PlayerFrameLink link)
                                {
                                    var explicitLink = AddLink(service, optionlist, frame, playerFrameDefinition, content, link);

                                    CheckForDeviceFonts(frame, explicitLink);
                                }
                            }
                        }
                    }

                    else if (item is PlayerControlOption)
                    {
                        AddPlayerControlOption(service, frame, optGroup, (PlayerControlOption)item);
                    }
                }
                frame.AddOptionGroup(optGroup);
            }

            AddCcOptionsGroup(frame);
        }

        /// <summary>
        /// Rebuilds the caption options from the typed properties, so the published values are
        /// always complete even if the stored group lacks entries.
        /// </summary>
        private void AddCcOptionsGroup(bwFrame frame)
        {
            var ccOptionGroupFrame = new bwOptionGroup("ccOptions");
            ccOptionGroupFrame.AddOption(new bwOption("font", ClosedCaptionsFontName, Html5FontHelper.AnnotateHtml5FontName(ClosedCaptionsFontName)));
            ccOptionGroupFrame.AddOption("size", CaptionFontScalingPercentage.ToString());
            ccOptionGroupFrame.AddOption("placement", ClosedCaptionsPlacementHelper.GetPlayerObject(ClosedCaptionsPlacement).ToString());
            ccOptionGroupFrame.AddOption("backgroundColor", ClosedCaptionsColorHelper.ToHexString(ClosedCaptionsBackgroundColor));
            ccOptionGroupFrame.AddOption("color", ClosedCaptionsColorHelper.ToHexString(ClosedCaptionsForegroundColor));
            ccOptionGroupFrame.AddOption("textShadow", ClosedCaptionsTextShadowHelper.GetPlayerObject(ClosedCaptionsTextShadow).ToString());
            frame.AddOptionGroup(ccOptionGroupFrame);
        }

        /// <summary>
        /// Writes the alt text into the "sidebaroptions" group of the given options. If that group
        /// is missing, the alt text is not published.
        /// </summary>
        private void SetAltTextOptions(string value, bool enabled, PlayerControlOptions controlOpts)
        {
            var sidebarOptions = controlOpts.GetOptionGroupByName("sidebaroptions");
            if (sidebarOptions != null)
            {
                sidebarOptions.GetOrAddOption("logoAltText").Value = value;
                sidebarOptions.GetOrAddOption("logoAltTextEnabled").Value = BoolToString(enabled);
            }
        }

        private void AddAltText(IPlayerService service, PlayerControlOptions workingOptions)
        {
            var altText = LogoAltTextOptions.GetPublishText(service.PublishSettings.Language);
            SetAltTextOptions(altText, LogoAltTextOptions.Enabled, workingOptions);
        }

        /// <summary>
        /// Unchecked links are skipped and give an empty string. Single-language output uses the
        /// language's URL, and the unified player uppercases it. The link text is embedded, and the
        /// link's triggers are published as a custom event added to the content.
        /// </summary>
        private string AddLink(
            IPlayerService service,
            bwOptionList optionList,
            bwFrame frame,
            IPlayerFrameDefinition frameDefinition,
            bwContent content,
            PlayerFrameLink playerFrameLink)
        {
            if (!playerFrameLink.Checked)
            {
                return string.Empty;
            }

            var url = playerFrameLink.Link;
            if (service.LanguageOutputType == LanguageOutputType.SingleLanguageFolder)
            {
                url = playerFrameLink.GetLinkForLanguage(service.PublishSettings.Language);
            }

            // in the unified player the explicit links urls need to be uppercase
            url = (PlayerType == PlayerUnifiedHelper.PlayerType ? url.ToUpperInvariant() : url);

            optionList.AddListItem(CustomLinkFactory.CreateOptionListItem(playerFrameLink, url));

            EmbedTextIntoFrame(service, frameDefinition.Fonts.Links, frame, url);

            bwEvtCustomObject customObject = new bwEvtCustomObject(playerFrameLink.Id);
            playerFrameLink.Publish(customObject, service, content);
            content.AddEvent(customObject);

            return url;
        }

        /// <summary>
        /// These four scans report whether any slide in the published content uses the glossary,
        /// transcript, outline or resources. They are only used in preview, where tab visibility
        /// follows the content.
        /// </summary>
        private bool HasGlossary(IPlayerService service)
        {
            foreach (IPlayerScene scene in service.ContentProvider.PlayerContent.GetScenes(service))
            {
                foreach (IPlayerSlide slide in scene.GetSlides(service))
                {
                    if (slide is ISlide && ((ISlide)slide).HasPlayerGlossary())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        private bool HasTranscript(IPlayerService service)
        {
            foreach (IPlayerScene scene in service.ContentProvider.PlayerContent.GetScenes(service))
            {
                foreach (IPlayerSlide slide in scene.GetSlides(service))
                {
                    if (slide is ISlide && ((ISlide)slide).HasPlayerTranscript())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Besides slides included in the outline, a slide reference drawn from a slide draw also
        /// counts when it is shown in the menu.
        /// </summary>
        private bool HasOutline(IPlayerService service)
        {
            foreach (IPlayerScene scene in service.ContentProvider.PlayerContent.GetScenes(service))
            {
                foreach (IPlayerSlide slide in scene.GetSlides(service))
                {
                    if (slide.IncludeInOutline)
                    {
                        return true;
                    }
                }

                foreach (IPlayerSlideDraw draw in scene.GetSlideDraws(service))
                {
                    foreach (bwSlideRef slideRef in draw.GetSlideRefs())
                    {
                        if (slideRef.ShowInMenu)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        private bool HasResources(IPlayerService service)
        {
            foreach (IPlayerScene scene in service.ContentProvider.PlayerContent.GetScenes(service))
            {
                foreach (IPlayerSlide slide in scene.GetSlides(service))
                {
                    if (slide is ISlide && ((ISlide)slide).HasPlayerResources())
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Stored visibility comes from Convert.ToBoolean, which throws on unreadable text. In
        /// preview, the four content tabs are instead shown only if the content uses them. The
        /// "exit" item is never published. Custom items copy each property's name and description
        /// onto the output item.
        /// </summary>
        protected virtual void AddOptionListItem(
            bool preview,
            IPlayerService service,
            bwOptionList optionlist,
            PlayerOptionList playerOptionList,
            PlayerControlListItem item)
        {
            // value should be true by default
            bool add = Convert.ToBoolean(item.Value);

            if (preview && string.CompareOrdinal("glossary", item.Name) == 0)
            {
                add = HasGlossary(service);
            }
            else if (preview && string.CompareOrdinal("outline", item.Name) == 0)
            {
                add = HasOutline(service);
            }
            else if (preview && string.CompareOrdinal("resources", item.Name) == 0)
            {
                add = HasResources(service);
            }
            else if (preview && string.CompareOrdinal("transcript", item.Name) == 0)
            {
                add = HasTranscript(service);
            }
            else if (string.CompareOrdinal("exit", item.Name) == 0)
            {
                return;
            }

            bwOptionListItem optionlistItem = new bwOptionListItem(item.Name, add.ToString().ToLowerInvariant(), item.Group);
            optionlist.AddListItem(optionlistItem);

            // Add user properties to option list item.
            PlayerControlCustomListItem customItem = item as PlayerControlCustomListItem;
            if (customItem != null)
            {
                foreach (var p in customItem.Properties)
                {
                    optionlistItem.AddProperty(p.Name, p.Description);
                }
            }
        }

        private void AddPlayerControlOption(
            IPlayerService service,
            bwFrame frame,
            bwOptionGroup bwOptionGroup,
            PlayerControlOption option)
        {
            // Starts from the stored text. "time_enabled" is replaced by the project's timer value
            // for the current timer format, which uses the current project file.
            string strOptionValue = GetPlayerControlOptionValue(service, bwOptionGroup, option);
            if (string.CompareOrdinal(option.Name, "time_enabled") == 0)
            {
                strOptionValue = ((IPlayerProject)ProjectFile.Current.Project).HasPlayerTimer(service, TimerFormat);
            }

            CheckForDeviceFonts(frame, strOptionValue);

            // The published logo flag is true only when the logo is switched on and an image is
            // loaded. When it is false, the logo's child options are not published.
            bool titlenode = string.CompareOrdinal(option.Name, "logo_enabled") == 0;
            bool logoenabled = GetShowLogo() && Logo.HasImage;
            if (titlenode)
            {
                strOptionValue = BridgeWaterValueHelper.GetBooleanString(logoenabled);
            }

            bwOption bwOption = new bwOption(option.Name, strOptionValue);
            bwOptionGroup.AddOption(bwOption);

            // Creates the child list only when the stored option has children. A childless option
            // is published without a list.
            if (option.Options != null && option.Options.Count > 0 && bwOption.Options == null)
            {
                bwOption.Options = new List<bwOption>();
            }

            if (titlenode && bwOption.Value == false.ToString().ToLowerInvariant())
            {
                return;
            }

            if (option.Options != null)
            {
                foreach (PlayerControlOption value in option.Options)
                {
                    AddPlayerControlOption(service, frame, bwOption.Options, value);
                }
            }
        }

        /// <summary>
        /// Returns the stored text. The service and group are not used.
        /// </summary>
        private string GetPlayerControlOptionValue(IPlayerService service, bwOptionGroup optionGroup, PlayerControlOption option)
        {
            return option.Value;
        }

        private string ContentFolder => StockResources.GetString("PublishContent") + "_content";

        /// <summary>
        /// Publishes one nested option and its children. "time_format" takes the current timer
        /// format, and "sidebarpos" is resolved for the publishing language, or left as
        /// "bylanguage" style output for combined output through GetSidebarPosition.
        /// </summary>
        private void AddPlayerControlOption(IPlayerService playerService, bwFrame frame, List<bwOption> list,
            PlayerControlOption playerControlOption)
        {
            string strValue = playerControlOption.Value;
            switch (playerControlOption.Name)
            {
                case "time_format":
                    strValue = TimerFormat;
                    break;
                case "sidebarpos":
                    strValue = PlayerControlOptions.GetSidebarPosition(playerControlOption, playerService.PublishSettings.Language, playerService.LanguageOutputType == LanguageOutputType.CombinedIntoOneFolder);
                    break;
                case "logo_url":
                    break;
            }

            CheckForDeviceFonts(frame, strValue);

            bwOption bwOption = new bwOption(playerControlOption.Name, strValue);
            if (list != null)
                list.Add(bwOption);

            // When the frame defaults define "title_text", every nested option published here
            // takes its type, and its HTML-decoded value is what gets embedded, not only the
            // title's.
            var titleOption = FrameDefaultData.ControlOptions.GetOption("title_enabled");

            string stringValueOverride = null;

            void EmbedTitleText(FontStyle fontStyle)
            {
                playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, fontStyle, stringValueOverride ?? playerControlOption.Value, PlayerTextType.External);
                SaveEmbedText(playerControlOption.Value, fontStyle);
            }

            if (titleOption != null)
            {
                var titleTextItem = titleOption.GetOption("title_text");
                if (titleTextItem != null)
                {
                    playerControlOption.Type = titleTextItem.Type;
                    stringValueOverride = System.Web.HttpUtility.HtmlDecode(playerControlOption.Value);
                }
            }

            // String options have their text embedded in bold and regular. SaveEmbedText records
            // the raw stored value, while the service receives the decoded one.
            if (string.CompareOrdinal(playerControlOption.Type, "string") == 0)
            {
                EmbedTitleText(FontStyle.Bold);
                EmbedTitleText(FontStyle.Regular);
            }

            AddValueOptions(playerService, frame, playerControlOption, bwOption);
        }

        /// <summary>
        /// Recurses through the children, creating the output child list only when a child has
        /// children of its own.
        /// </summary>
        private void AddValueOptions(IPlayerService service, bwFrame frame, PlayerControlOption value,
            bwOption bwOption)
        {
            if (value.Options == null)
            {
                return;
            }

            foreach (PlayerControlOption player in value.Options)
            {
                if (player.Options != null && player.Options.Count > 0 && bwOption.Options == null)
                {
                    bwOption.Options = new List<bwOption>();
                }

                AddPlayerControlOption(service, frame, bwOption.Options, player);
            }
        }

        /// <summary>
        /// Bold and italic text go to their own builders. Regular and every other style go to the
        /// regular builder. Null or empty text is ignored.
        /// </summary>
        public void SaveEmbedText(string text, FontStyle style)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            switch (style)
            {
                case FontStyle.Bold:
                    embeddedtextBold.Append(text);
                    break;
                case FontStyle.Italic:
                    embeddedtextItalic.Append(text);
                    break;
                default:
                    embeddedtext.Append(text);
                    break;
            }
        }

        /// <summary>
        /// Text whose first character is an "other letter", such as CJK, always reports false.
        /// Otherwise every character must appear in the builder for that style. For example, "ab"
        /// against recorded text "bca" is true. Null or empty chars give true.
        /// </summary>
        public bool AllCharsEmbedded(string chars, FontStyle style)
        {
            if (!string.IsNullOrEmpty(chars))
            {
                if (char.GetUnicodeCategory(chars[0]) == UnicodeCategory.OtherLetter)
                {
                    return false;
                }
            }
            StringBuilder sb = null;

            switch (style)
            {
                case FontStyle.Bold:
                    sb = embeddedtextBold;
                    break;
                case FontStyle.Regular:
                    sb = embeddedtext;
                    break;
                case FontStyle.Italic:
                    sb = embeddedtextItalic;
                    break;
            }

            if (sb == null)
            {
                sb = embeddedtext;
            }

            var text = sb.ToString();
            if (chars != null)
            {
                foreach (var c in chars)
                {
                    if (text.IndexOf(c, StringComparison.Ordinal) == -1)
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        private string Escape(string value)
        {
            return XmlHelper.Encode(value);
        }

        /// <summary>
        /// Adds the per-language title, logo alt text and the URL of each checked link, keyed by
        /// the link id.
        /// </summary>
        private void AddControlStrings(bwLanguageFrame frame, ILanguage language)
        {
            frame.AddControlString("title", GetTitleForLanguage(language));
            frame.AddControlString("logoAltText", LogoAltTextOptions.GetAltTextForLanguage(language));

            foreach (var link in Links.Items.Where(link => link != null && link.Checked))
            {
                frame.AddControlString(link.Id, link.GetLinkForLanguage(language));
            }
        }

        /// <summary>
        /// Runs only when forced or when the frame has an enabled "resources" control. The
        /// description becomes an HTML paragraph aligned by the language's direction, using the
        /// player font and editor text color, and each resource item is copied into the output with
        /// a resolved URL and image.
        /// </summary>
        private void AddResourceData(bool forceGeneration, IPlayerService playerService, bwFrame playerFrame, IFrame frame, ILanguage language = null)
        {
            if (!forceGeneration && !HasControlEnabled(playerFrame, "resources"))
            {
                return;
            }

            bwResourceData resourceData = new bwResourceData();

            frame.ResourceData = resourceData;

            var promptText = Resources.Description;
            var resources = Resources.Items.ToDictionary(item => item, item => item.SanitizedTitle);

            if (language != null)
            {
                promptText = Resources.GetDescriptionForLanguage(language);
                resources = Resources.Items.ToDictionary(item => item, item => item.GetSanitizedTitleForLanguage(language));
            }

            var resourcestitlecolor = DefaultHtmlForeColor;

            var trimmed = HtmlEncode(promptText);
            SaveEmbedText(promptText, FontStyle.Bold);
            SaveEmbedText(promptText, FontStyle.Regular);

            playerService.AddTextToEmbed(FontName, FontStyle.Regular, promptText, PlayerTextType.External);
            playerService.AddTextToEmbed(FontName, FontStyle.Bold, promptText, PlayerTextType.External);
            CheckForDeviceFonts(playerFrame, promptText);
            resourceData.Text = string.Format(
                "<p align='{0}'><font face='{1}' style='font-size: 11px;' size='11' color='{2}'>{3}</font></p>",
                playerService.PlayerFrameData.GetRightToLeft(language) ? "right" : "left",
                Escape(playerService.PlayerFrameData.FontName),
                resourcestitlecolor,
                trimmed);

            playerService.AddTextToEmbed(resourceData.Text, PlayerTextType.External);
            foreach (var kvp in resources)
            {
                var item = kvp.Key;
                var text = kvp.Value;
                item.SaveToFolder(playerService.TempFolder, out var url, out var image, out var output, language);
                // For a language, web URLs are replaced by that language's URL.
                if (language != null && url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    url = item.GetUrlForLanguage(language);
                }
                
                // For local files, it prefers the language's asset copy in the temp folder, then
                // the original file, and finally the saved URL. The first one that exists is added
                // to the output.
                if (!url.StartsWith("http", StringComparison.OrdinalIgnoreCase))
                {
                    var assetGuid = item.GetAssetGuidForLanguage(language ?? ((IProjectBase)ProjectProvider.Current)?.Languages?.DisplayLanguage);
                    var originalFile = language != null ? item.GetOriginalUrlForLanguage(language) : item.OriginalUrl;
                    var languageFile = string.Empty;
                    if (assetGuid != Guid.Empty && ProjectFile.Current.Project.Assets.FindAsset(assetGuid) != null && !string.IsNullOrEmpty(originalFile))
                    {
                        languageFile = Path.Combine(playerService.TempFolder, Path.GetFileName(originalFile));
                    }
                    if (File.Exists(languageFile))
                    {
                        url = playerService.AddExternalFile(languageFile);
                    }
                    else if (File.Exists(originalFile))
                    {
                        url = playerService.AddExternalFile(originalFile);
                    }
                    else
                    {
                        url = playerService.AddExternalFile(url);
                    }
                }
                // An output image written to the temp folder is copied once into the content
                // folder, and the item then points to it by relative path.
                var file = Path.Combine(playerService.TempFolder, output);
                if (File.Exists(file))
                {
                    var content = Path.Combine(playerService.ContentFolder, output);

                    if (!File.Exists(content))
                    {
                        File.Copy(file, content, true);
                    }

                    image = Path.Combine(playerService.ContentFolderName, output);
                    playerService.AddFile(content);
                }

                // Always make sure that URLs use explicit forward-slashes.
                url = url.Replace('\\', '/');
                image = image.Replace('\\', '/');

                AddResourceData(playerService, resourceData, url, image, text, CommonUtils.GetUniqueKey(kvp.Key.Guid));
                CheckForDeviceFonts(playerFrame, text);
            }
        }

        /// <summary>
        /// Adds one resource and embeds its title in regular and bold for the player font.
        /// </summary>
        private bwResource AddResourceData(IPlayerService playerService, bwResourceData resourceData, string url, string image, string text, string translationId)
        {
            var resource = resourceData.AddResource(url, image, text, translationId);

            SaveEmbedText(text, FontStyle.Regular);
            playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, text, PlayerTextType.External);

            SaveEmbedText(text, FontStyle.Bold);
            playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Bold, text, PlayerTextType.External);
            return resource;
        }

        /// <summary>
        /// Only HTML5 output with a thumbnail image writes the file. It blocks on the asynchronous
        /// refresh, then saves the image under the current thumbnail URL's file name, and finally
        /// points the stored URL at the content folder copy.
        /// </summary>
        private void AddCourseThumbnail(IPlayerService service)
        {
            if (!service.Html5 || !CourseThumbnail.HasImage)
            {
                return;
            }

            // refresh the the course thumbnail in this scenario
            // if scene based publish is supported this method will NOT be called. see GetFrameObject() only caller
            // Previews will call this method, but it is not a performance concern in that scenario.
            RefreshCourseThumbnailIfNeededAsync().Wait();

            var fileName = Path.GetFileName(GetCourseThumbnailUrl());
            var filePath = Path.Combine(service.ContentFolder, fileName);
            SaveCourseThumbnailImage(filePath);
            if (File.Exists(filePath))
            {
                service.AddFile(filePath);
            }

            SetCourseThumbnailUrl(service.ContentFolderName + "/" + fileName);
        }

        public void SaveCourseThumbnailImage(string filePath)
        {
            SavePlayerImage(this.CourseThumbnail, filePath);
        }

        public void SaveLogoImage(string filePath)
        {
            SavePlayerImage(this.Logo, filePath);
        }

        /// <summary>
        /// SaveToFile may write elsewhere and return that path. In that case, any existing file at
        /// the target is deleted and the written file is moved there.
        /// </summary>
        private static void SavePlayerImage(PlayerImageBase image, string filePath)
        {
            if (!image.HasImage)
            {
                return;
            }
            var temporaryLocation = image.SaveToFile(filePath, true);
            if (!string.Equals(Path.GetFullPath(temporaryLocation), Path.GetFullPath(filePath), StringComparison.OrdinalIgnoreCase))
            {
                FileHelper.TryDelete(filePath);
                FileHelper.TryMove(temporaryLocation, filePath);
            }
        }

        /// <summary>
        /// Only HTML5 output is handled. When the logo is shown and has an image, a converted logo
        /// is created and registered. Otherwise the HTML5 logo option is ensured without a new
        /// path.
        /// </summary>
        private void AddHtml5Logo(IPlayerService service, bwFrame frame)
        {
            // If we're publishing HTML5, we need to create an HTML5-specific logo
            // based on whatever the personalized logo was
            if (service.Html5)
            {
                if (GetShowLogo() && Logo.HasImage)
                {
                    // Create a special logo to be used in the HTML5 output
                    string path = LogoConverter.CreateHtml5Logo(service, service.Html5Folder, Logo);
                    if (!string.IsNullOrEmpty(path))
                    {
                        AddHtmlLogoOptions(service, path);

                        service.AddFile(path);
                    }
                    else
                    {
                        AddHtmlLogoOptions(service, null);
                    }
                }
                else
                {
                    AddHtmlLogoOptions(service, null);
                }
            }
        }

        /// <summary>
        /// Creates the "html5_logo_url" option under "logo_enabled" when missing. With a null path,
        /// the existing value is left unchanged.
        /// </summary>
        private void AddHtmlLogoOptions(IPlayerService service, string logopath)
        {
            var item = ControlOptions.GetOption("logo_enabled");
            if (item != null)
            {
                var logoFileOption = item.GetOption("html5_logo_url");
                if (logoFileOption == null)
                {
                    logoFileOption = new PlayerControlOption { Options = new List<PlayerControlOption>() };
                    item.Options.Add(logoFileOption);
                }
                logoFileOption.Name = "html5_logo_url";

                if (logopath != null)
                    logoFileOption.Value = service.Html5FolderName + "/" + Path.GetFileName(logopath);
            }
        }

        /// <summary>
        /// Builds a named control layout from this player's settings, overlaid with the slide data
        /// when it is given.
        /// </summary>
        private bwControlLayout GetControlLayout(IPlayerService service, string layoutName, ISlideNavigationData data, bool defaultPrev, bool defaultNext, bool defaultSubmit, bool defaultFinish, bool defaultSubmitAll, bool lightboxCloseButton)
        {            
            bwControlLayout controlLayout = new bwControlLayout(layoutName);
            new PlayerControlsHelper(this).AddControlsToFrame(controlLayout, data, defaultPrev, defaultNext, defaultSubmit, defaultFinish, defaultSubmitAll, lightboxCloseButton);
            return controlLayout;
        }

        public string GetResourcesAlignment()
        {
            return GetTabAlignment("resources");
        }

        public string GetOutlineAlignment()
        {
            return GetTabAlignment("outline");
        }

        public string GetGlossaryAlignment()
        {
            return GetTabAlignment("glossary");
        }

        public string GetTranscriptAlignment()
        {
            return GetTabAlignment("transcript");
        }

        public string GetTabAlignment(string tabName)
        {
            var item = ControlOptions.GetTabPlayerControlListItemByName(tabName);
            if (item != null)
            {
                return item.Group; // Hack: We are using group to store the alignment
            }

            return string.Empty;
        }

        /// <summary>
        /// With no slide data, or for a control in the slide's default feature set, the player
        /// setting decides. A direct option is checked first, then a tab of that name, and if
        /// neither exists, defaultValue is returned. Any other control takes the slide data's own
        /// state.
        /// </summary>
        public virtual bool GetControlState(string controlName, ISlideNavigationData data, bool defaultValue)
        {
            bool retVal = defaultValue;
            if (data == null || (data.DefaultFeatures && SlideNavigationData.IsPartOfDefaultFeatures(controlName)))
            {
                PlayerControlOption controlOption = ControlOptions.GetOption(controlName);
                if (controlOption != null)
                {
                    retVal = Convert.ToBoolean(controlOption.Value);
                }
                else
                {
                    var tabControlItem = ControlOptions.GetTabPlayerControlListItemByName(controlName);
                    if (tabControlItem != null)
                    {
                        retVal = Convert.ToBoolean(tabControlItem.Value);
                    }
                    else
                    {
                        return defaultValue;
                    }
                }
            }
            else
            {
                return data.GetControlState(controlName);
            }

            return retVal;
        }

        /// <summary>
        /// Known strings are published separately, so GetStringTable skips ids containing this
        /// marker.
        /// </summary>
        private static bool IsKnownPlayerString(IPlayerString playerString) =>
            playerString.Id.Contains("KnownPlayerString.", StringComparison.Ordinal);

        /// <summary>
        /// Uses the display-language table, or the localized table of the given language. Each
        /// string is added with the value that the frame definition publishes. Its text is then
        /// embedded in the styles that its frame string definition asks for, uppercased first for
        /// the unified player when required.
        /// </summary>
        private bwStringTable GetStringTable(IPlayerService playerService, bwFrame playerFrame, IPlayerFrameDefinition frameDefinition, string defaultlayout, ILanguage language = null)
        {
            var output = new bwStringTable(defaultlayout);
            var table = this.StringTable;
            if (language != null)
            {
                table = LocalizedStringTableForLanguage(language);
            }

            void AddPlayerString(IPlayerString pString, string idOverride = null)
            {
                var stringValue = frameDefinition.GetPublishPlayerString(pString);
                // Adds the value before the uppercase step below, so only the embedded glyphs are
                // uppercased.
                output.AddString(idOverride ?? pString.Id, stringValue);

                bool embedded = true;
                IPlayerFrameStringDefinition stringDef = frameDefinition.FindStringDef(pString);
                
                // must add in some extra knowledge
                if (!string.IsNullOrEmpty(stringValue))
                {
                    if (stringDef != null)
                    {
                        embedded = stringDef.Regular;

                        if (stringDef.UnifiedUppercase && PlayerType == PlayerUnifiedHelper.PlayerType)
                        {
                            stringValue = stringValue.ToUpperInvariant();
                        }

                        if (stringDef.Bold)
                        {
                            playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Bold, stringValue, PlayerTextType.External);
                            SaveEmbedText(stringValue, FontStyle.Bold);
                        }

                        if (stringDef.Italic)
                        {
                            playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Italic, stringValue, PlayerTextType.External);
                            SaveEmbedText(stringValue, FontStyle.Italic);
                        }
                    }

                    if (embedded)
                    {
                        playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, stringValue, PlayerTextType.External);
                        SaveEmbedText(stringValue, FontStyle.Regular);
                    }

                    CheckForDeviceFonts(playerFrame, stringValue);
                }
            }

            foreach (IPlayerString str in table.Strings)
            {
                if (!IsKnownPlayerString(str))
                {
                    AddPlayerString(str);
                }
            }

            // The unified player also gets each prompt string under its short key from
            // promptDictionary.
            if (PlayerType == PlayerUnifiedHelper.PlayerType)
            {
                foreach (var prompt in promptDictionary)
                {
                    var pString = table.GetPlayerString(prompt.Value);
                    AddPlayerString(pString, prompt.Key);
                }
            }

            return output;
        }

        /// <summary>
        /// Converts the current scheme into bridge groups, colors and fill stops. Any
        /// "htmlpage_bg_color" is published fully opaque. MP4 output without that color gets a
        /// white page background added.
        /// </summary>
        private bwColorScheme GetColorScheme(IPlayerService playerService, bwFrame frame, string colorSchemeGuid)
        {
            var bridgeColorScheme = new bwColorScheme(colorSchemeGuid);

            bool hasMP4WhiteBG = false;
            foreach (PlayerColorSchemeGroup group in GetCurrentColorScheme().Groups)
            {
                var bridgeColorGroup = new bwColorGroup(group.Name);

                foreach (var iColor in group.Colors)
                {
                    var bridgeFill = new bwFill();

                    bridgeFill.Rotation = iColor.Fill.Rotation;

                    foreach (var fillStop in iColor.Fill.Colors)
                    {
                        var fillColor = fillStop.RGB;
                        var alpha = fillStop.Alpha;
                        if (iColor.Name == "htmlpage_bg_color")
                        {
                            alpha = 100;
                            hasMP4WhiteBG = true;
                        }
                        bridgeFill.AddColorStop(fillColor, alpha, fillStop.Stop);
                    }

                    var bridgeColor = new bwColor(iColor.Name, bridgeFill);

                    bridgeColorGroup.AddColor(bridgeColor);
                }

                bridgeColorScheme.AddColorGroup(bridgeColorGroup);
            }

            if (!hasMP4WhiteBG && playerService.MP4)
            {
                AddWhiteBackground(bridgeColorScheme);
            }

            return bridgeColorScheme;
        }

        /// <summary>
        /// Adds the white background to the "HTML" group, creating that group when missing.
        /// </summary>
        private void AddWhiteBackground(bwColorScheme bwColorScheme)
        {
            var htmlColorGroup = bwColorScheme.ColorGroups.FirstOrDefault(colorGroup => colorGroup.Name == "HTML");
            if (htmlColorGroup == null)
            {
                htmlColorGroup = new bwColorGroup("HTML");
                bwColorScheme.AddColorGroup(htmlColorGroup);
            }

            htmlColorGroup.AddColor(new bwColor("htmlpage_bg_color", new bwFill(Color.White, 90, eFillType.linear)));
        }

        /// <summary>
        /// Runs only when forced or when the "glossary" control is enabled. Terms are ordered by
        /// their raw text, optionally for one language, then reduced to plain text and embedded.
        /// The classic player also embeds terms in regular style.
        /// </summary>
        private void AddGlossaryData(
            bool forceGeneration,
            IPlayerService playerService,
            bwFrame playerFrame,
            IFrame frame,
            ILanguage language = null)
        {
            if (!forceGeneration && !HasControlEnabled(playerFrame, "glossary"))
            {
                return;
            }

            bwGlossaryData glossaryData = new bwGlossaryData();
            frame.GlossaryData = glossaryData;

            var items = Glossary.Terms.ToArray();

            var terms = items.Select(item => (term: item.Term, definition: item.Definition, item.TranslationId));
            if (language != null)
            {
                terms = items.Select(item => (
                    term: item.GetTermForLanguage(language),
                    definition: item.GetDefinitionForLanguage(language),
                    item.TranslationId));
            }

            foreach (var term in terms
                .OrderBy(term => term.term))
            {
                var sanitizedTerm = TextEditor.GetPlainText(term.term);
                var sanitizedDefinition = TextEditor.GetPlainText(term.definition);

                SaveEmbedText(sanitizedDefinition, FontStyle.Bold);
                SaveEmbedText(sanitizedTerm, FontStyle.Bold);

                glossaryData.AddTerm(sanitizedTerm, sanitizedDefinition, term.TranslationId);

                if (PlayerType == PlayerClassicHelper.PlayerType)
                {
                    SaveEmbedText(sanitizedTerm, FontStyle.Regular);
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, sanitizedTerm, PlayerTextType.External);
                }

                playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Bold, sanitizedTerm, PlayerTextType.External);
                playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, sanitizedDefinition, PlayerTextType.External);

                playerService.AddTextToEmbed(Escape(sanitizedDefinition), PlayerTextType.External);
                CheckForDeviceFonts(playerFrame, sanitizedTerm);
                CheckForDeviceFonts(playerFrame, sanitizedDefinition);
            }
        }

        private void AddOutlineData(IPlayerService playerService, bwFrame playerFrame, IPlayerFrameDefinition frameDefinition, bwContent content, IPlayerContent publishContent, IFrame bwFrame, ILanguage language = null)
        {
            // Publishing content from a scene still needs the master content's outline and search
            // data for navigation. When a master provider exists and differs, both are taken from
            // it.
            var playerOutline = publishContent.Outline;
            IList<IPlayerSearch> searchData = publishContent.SearchData;
            {
                // Reset template outline data
                Outline?.Clear();
                // fill template outline data
                foreach (IPlayerOutlineItem item in playerOutline.GetItems(playerService, false, null))
                {
                    Outline.AddItem(item);
                }

                // Scene based publish must use the master frame output for the navigation data
                // since the scene based frame output has mostly empty data
                if (PublishContentProvider != null && PublishContentProvider.PlayerContent != null)
                {
                    if (PublishContentProvider.PlayerContent != publishContent)
                    {
                        playerOutline = PublishContentProvider.PlayerContent.Outline;
                        searchData = PublishContentProvider.PlayerContent.SearchData;
                    }
                }

                var navData = new bwNavData();
                var outline = new bwNavOutlineData();
                navData.OutlineData = outline;
                bwFrame.NavData = navData;

                // Fills the outline tree before adding search data, which needs the enabled
                // outline and search controls.
                AddOutlineData(playerService, frameDefinition, playerFrame, playerOutline, outline, content, language);

                string trimmed = string.Empty;
                // A period is always embedded in the regular player font.
                playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, ".", PlayerTextType.External);

                if (!string.IsNullOrEmpty(trimmed))
                {
                    EmbedTextIntoFrame(playerService, frameDefinition.Fonts.ProjectTitle, playerFrame, trimmed);
                }

                if (ShouldAddSearchData(playerFrame))
                {
                    AddSearchData(playerService, playerFrame, frameDefinition, searchData, navData, language);
                }
            }
        }

        /// <summary>
        /// True when a layout has an enabled control with this name. A disabled match stops the
        /// search of that layout only, and the next layout is still checked.
        /// </summary>
        private static bool HasControlEnabled(bwFrame frame, string controlName)
        {
            if (frame.Controls != null)
            {
                foreach (var layout in frame.Controls)
                {
                    if (layout.Controls != null)
                    {
                        foreach (var control in layout.Controls)
                        {
                            if (control.Name == controlName)
                            {
                                if (!control.Enabled)
                                {
                                    break;
                                }
                                else
                                {
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True only when some layout's enabled "outline" control contains an enabled "search"
        /// child.
        /// </summary>
        private static bool ShouldAddSearchData(bwFrame frame)
        {
            if (frame.Controls != null)
            {
                foreach (var layout in frame.Controls)
                {
                    if (layout.Controls != null)
                    {
                        foreach (var control in layout.Controls)
                        {
                            if (control.Name == "outline")
                            {
                                if (!control.Enabled)
                                {
                                    break;
                                }

                                if (control.Controls == null)
                                {
                                    break;
                                }

                                foreach (var tabControl in control.Controls)
                                {
                                    if (tabControl.Name == "search")
                                    {
                                        if (!tabControl.Enabled)
                                        {
                                            break;
                                        }
                                        else
                                        {
                                            return true;
                                        }
                                    }
                                }

                                break;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Search text is lowercased before it is stored. Items with empty text are skipped, and
        /// each title is embedded in the link and slide title fonts.
        /// </summary>
        private void AddSearchData(IPlayerService playerService,
            bwFrame frame,
            IPlayerFrameDefinition frameDefinition,
            IList<IPlayerSearch> searchData, bwNavData navData,
            ILanguage language = null)
        {
            if (searchData != null)
            {
                foreach (IPlayerSearch item in searchData)
                {
                    string searchString;
                    if (language != null)
                    {
                        searchString = item.SearchStringForLanguage(language);
                    }
                    else
                    {
                        searchString = item.SearchString;
                    }

                    if (!string.IsNullOrEmpty(searchString))
                    {
                        searchString = searchString.ToLowerInvariant();

                        navData.AddSlideText(item.Id, searchString, item.SlideBank,
                            PlayerLinkTypeAttribute.GetLinkType(item.PlayerLinkType));

                        CheckForDeviceFonts(frame, searchString);
                        CheckForDeviceFonts(frame, item.Title);
                        EmbedTextIntoFrame(playerService, frameDefinition.Fonts.Links, frame, item.Title);
                        EmbedSlideTitles(playerService, frameDefinition, frame, item.Title);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one link per outline item, recursing into groups. A scene entry with no child
        /// entries moves its id into groupAnchorId and gets an empty story id. Scene publish
        /// prefixes the id with the first scene that is neither a message scene nor a prompt scene.
        /// Slide publish with several scenes links to that scene's starting slide.
        /// </summary>
        private void AddOutlineData(IPlayerService service, IPlayerFrameDefinition frameDefinition, bwFrame frame, IPlayerOutline playerOutline, IOutlineLink outlineLink, bwContent content, ILanguage language)
        {
            if (playerOutline != null)
            {
                foreach (IPlayerOutlineItem item in playerOutline.GetItems(service, false, GetConstraintIds(service)))
                {
                    string title = language != null ? Escape(item.TextForLanguage(language)) : Escape(item.Text);

                    bool slideDrawContent = false;
                    var slideDrawOutlineItem = item as IPlayerOutlineSlideDrawItem;
                    if (slideDrawOutlineItem != null)
                    {
                        slideDrawContent = slideDrawOutlineItem.ShowSlideDrawContent;
                    }

                    string storyId = item.Id;
                    string groupAnchorId = null;

                    if (item is ITocSceneEntry)
                    {
                        ITocEntry entry = item as ITocEntry;
                        if (entry != null && entry.Entries != null && entry.Entries.Count == 0)
                        {
                            groupAnchorId = storyId;
                            storyId = "";
                        }
                    }

                    if ((service.PublishType & PlayerWriterType.Scene) > 0)
                    {
                        bwScene firstScene = content.Scenes.FirstOrDefault(s => !s.Id.Contains("MsgScene", StringComparison.Ordinal) && !s.Id.Contains("PromptScene", StringComparison.Ordinal));
                        if (firstScene != null)
                        {
                            storyId = firstScene.AbsoluteId + "." + item.Id;
                        }
                    }

                    if ((service.PublishType & PlayerWriterType.Slide) > 0 && content.Scenes != null && content.Scenes.Count > 1)
                    {
                        foreach (bwScene scene in content.Scenes)
                        {
                            if (!scene.Id.Contains("MsgScene", StringComparison.Ordinal) && !scene.Id.Contains("PromptScene", StringComparison.Ordinal))
                            {
                                storyId = scene.StartingSlideId;
                                break;
                            }
                        }
                    }

                    CheckForDeviceFonts(frame, title);

                    // Slide entries carry the slide name, in the given language when one is given.
                    // Other entries have an empty note.
                    string note = language != null && item is ITocSlideEntry
                        ? ((ITocSlideEntry)item).Slide.GetNameForLanguage(language)
                        : item is ITocSlideEntry
                            ? ((ITocSlideEntry)item).Slide.Name
                            : string.Empty;

                    var outLink = outlineLink.AddLink(storyId, title, note, item.Expand, slideDrawContent, (item as ITocEntry)?.CorrelationGuid.GetUniqueKey(), groupAnchorId);
                    if (slideDrawContent && slideDrawOutlineItem is ITocSlideDrawEntry slideDrawEntry)
                    {
                        var additionalEmbedChars = slideDrawEntry.GetAdditionalEmbedChars();
                        if (additionalEmbedChars != null && additionalEmbedChars.Count > 0)
                        {
                            foreach (string embedChar in additionalEmbedChars)
                            {
                                EmbedSlideTitles(
                                    service,
                                    frameDefinition,
                                    frame,
                                    embedChar);
                            }
                        }
                    }

                    EmbedSlideTitles(service, frameDefinition, frame, title);

                    if (outLink is ITypedOutlineLink typedOutlineLink)
                    {
                        typedOutlineLink.Type = PlayerLinkTypeAttribute.GetLinkType(item.PlayerLinkType);
                    }

                    IPlayerOutline subItems = item.SubItems;
                    if (item.IsGroup && subItems != null)
                    {
                        if (outLink is IOutlineLink customOutLink)
                        {
                            AddOutlineData(service, frameDefinition, frame, subItems, customOutLink, content, language);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Without a font style, text is embedded in regular only. With one, bold and italic are
        /// added as flagged, and regular only when the style asks for it.
        /// </summary>
        public void EmbedTextIntoFrame(IPlayerService playerService, IPlayerFrameFontStyle frameFontStyle, bwFrame frame, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            bool embed = true;
            if (frameFontStyle != null)
            {
                embed = frameFontStyle.Regular;
                if (frameFontStyle.Bold)
                {
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Bold, text, PlayerTextType.External);
                    SaveEmbedText(text, FontStyle.Bold);
                }
                if (frameFontStyle.Italic)
                {
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Italic, text, PlayerTextType.External);
                    SaveEmbedText(text, FontStyle.Italic);
                }
            }

            if (embed)
            {
                playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, text, PlayerTextType.External);
                SaveEmbedText(text, FontStyle.Regular);
            }

            CheckForDeviceFonts(frame, text);
        }

        private void AddOrientations(bwFrame frame)
        {
            frame.Orientations = new bwOrientations(Browsersettings.ResponsivePhoneOrientation.GetOrientationStrings(),
                Browsersettings.ResponsiveTabletOrientation.GetOrientationStrings());
        }

        private void EmbedSlideTitles(IPlayerService service, IPlayerFrameDefinition frameDefinition, bwFrame frame, string slideTitle)
        {
            EmbedTextIntoFrame(service, frameDefinition.Fonts.SlideTitles, frame, slideTitle);
        }

        /// <summary>
        /// A scene limits the outline to itself and its slides, and a slide to itself alone. Any
        /// other provider gives null, meaning no limit.
        /// </summary>
        private List<Guid> GetConstraintIds(IPlayerService service)
        {
            List<Guid> constraintIds = null;

            IScene scene = service.ContentProvider as IScene;
            if (scene != null)
            {
                constraintIds = new List<Guid> { scene.Guid };
                foreach (ISlide slide in scene.Slides)
                {
                    constraintIds.Add(slide.Guid);
                }
            }

            ISlide slideContent = service.ContentProvider as ISlide;
            if (slideContent != null)
            {
                constraintIds = new List<Guid> { slideContent.Guid };
            }

            return constraintIds;
        }

        /// <summary>
        /// Transcripts are needed when the transcript tab is enabled or search is enabled, since
        /// search may index them.
        /// </summary>
        private bool ShouldAddTranscriptData(bwFrame frame)
        {
            return HasControlEnabled(frame, "transcript") ||
                   ShouldAddSearchData(frame);
        }

        /// <summary>
        /// Resolved once from the Autofac container and reused.
        /// </summary>
        private JoinableTaskFactory JoinableTaskFactory =>
            joinableTaskFactory ?? (joinableTaskFactory = Autofac.ResolutionExtensions.Resolve<JoinableTaskFactory>(ContainerFactoryBase.Container));

        /// <summary>
        /// Builds, for every language, its name as shown in every language. For a language whose
        /// neutral culture matches the UI, culture display names are used. A language names itself
        /// by its title-cased native name, and other names come from the project's translations or
        /// stay null. Language codes must be unique, because ToDictionary throws on duplicates.
        /// </summary>
        private void AddLocalizationData(IPlayerService service, bwFrame frame)
        {
            var value = new bwLocalizationData();
            
            var bwLanguages = service.ContentProvider.PlayerContent.GetLanguages(service).OfType<bwLanguage>().ToList();
            var allDisplayNames = bwLanguages.ToDictionary(lang => lang.LanguageCode,
                lang => CultureInfoFactory.GetCultureInfo(lang.LanguageCode, true).DisplayName);

            value.Default = bwLanguages.FirstOrDefault(lang => lang.IsDefault)?.LanguageCode;

            var displayNames = new Dictionary<string, Dictionary<string, string>>();
            var uiNeutralCulture = CultureInfo.CurrentUICulture.NeutralCulture();
            
            foreach (bwLanguage lang in bwLanguages)
            {
                var languageDictionary = new Dictionary<string, string>();
                this.Project.PlayerLanguages.TryGetValue(lang.LanguageCode, out var translations);
                
                var langNeutralCulture = CultureInfoFactory.GetCultureInfo(lang.LanguageCode, true).NeutralCulture();
                
                foreach (bwLanguage englishName in bwLanguages)
                {
                    var englishNameNeutralCulture = CultureInfoFactory.GetCultureInfo(englishName.LanguageCode, true).NeutralCulture();                    
                    if (Equals(langNeutralCulture, uiNeutralCulture))
                    {
                        languageDictionary[englishName.LanguageCode] = CultureInfoFactory.GetCultureInfo(englishName.LanguageCode, true).DisplayName;
                    }
                    else if (Equals(langNeutralCulture, englishNameNeutralCulture))
                    {
                        var culture = CultureInfoFactory.GetCultureInfo(englishName.LanguageCode, true);
                        languageDictionary[englishName.LanguageCode] = culture.TextInfo.ToTitleCase(culture.NativeName);
                    }
                    else if (translations != null && translations.Contains(englishName))
                    {
                        languageDictionary[englishName.LanguageCode] = translations[englishName];
                    }
                    else
                    {
                        languageDictionary[englishName.LanguageCode] = null;
                    }
                }
                
                displayNames[lang.LanguageCode] = languageDictionary;
            }
            
            // Reads the name of each language out of every language's dictionary, so each entry
            // lists this language as written in the others.
            foreach (bwLanguage lang in bwLanguages)
            {
                var dataList = new List<bwLanguageDisplayName>();
                foreach (var kvp in displayNames)
                {
                    dataList.Add(new bwLanguageDisplayName(){ LanguageCode = kvp.Key, Name = kvp.Value[lang.LanguageCode] });
                }
                
                value.Languages.Add(new bwLanguageData(lang.LanguageCode, dataList, lang.TextDirection));
            }

            frame.Localization = value;
        }

        /// <summary>
        /// Runs only when there are transcripts and the frame needs them. Entries whose text is
        /// empty once reduced to plain text are skipped, but their titles are still embedded.
        /// </summary>
        private void AddTranscriptData(IPlayerService service, bwFrame playerFrame, IPlayerFrameDefinition frameDefinition, IEnumerable<IPlayerTranscript> transcripts, bwContent content, IFrame frame, ILanguage language = null)
        {
            if (transcripts == null || !ShouldAddTranscriptData(playerFrame))
            {
                return;
            }
            var transcriptData = new bwTranscriptData();
            frame.TranscriptData = transcriptData;
            ITranscriptPublisher transcriptPublisher = GetTranscriptPublisher(service);
            CheckForDeviceFonts(playerFrame, transcriptPublisher.Text);
            foreach (IPlayerTranscript transcript in transcripts)
            {
                if (language != null)
                {
                    var title = transcript.TitleForLanguage(language);
                    CheckForDeviceFonts(playerFrame, title);
                    EmbedSlideTitles(service, frameDefinition, playerFrame, title);
                    var text = transcript.TranscriptForLanguage(language);
                    if (!string.IsNullOrEmpty(text) && !string.IsNullOrEmpty(TextEditor.GetPlainText(text).Trim()))
                    {
                        text = transcriptPublisher.Write(transcript, service, content, transcriptData, language);
                        SaveEmbedText(text, FontStyle.Regular);
                    }

                    continue;
                }

                CheckForDeviceFonts(playerFrame, transcript.Title);
                EmbedSlideTitles(service, frameDefinition, playerFrame, transcript.Title);
                string trimmed = transcript.Transcript;
                if (!string.IsNullOrEmpty(trimmed) && !string.IsNullOrEmpty(TextEditor.GetPlainText(trimmed).Trim()))
                {
                    CheckForDeviceFonts(playerFrame, transcriptPublisher.Text);
                    trimmed = transcriptPublisher.Write(transcript, service, content, transcriptData, null);
                    SaveEmbedText(trimmed, FontStyle.Regular);
                }
            }
        }

        /// <summary>
        /// Embeds the fixed character sets that the frame definition lists for each style, so the
        /// player's own glyphs are always available.
        /// </summary>
        private void AddChars(IPlayerService playerService, IPlayerFrameDefinition frameDefinition, bwFrame frame)
        {
            if (frameDefinition.Chars == null)
                return;

            if (frameDefinition.Chars.Regular != null)
            {
                string chars = frameDefinition.Chars.Regular.Chars;
                if (!string.IsNullOrEmpty(chars))
                {
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Regular, chars, PlayerTextType.External);
                    SaveEmbedText(chars, FontStyle.Regular);

                    CheckForDeviceFonts(frame, chars);
                }
            }

            if (frameDefinition.Chars.Bold != null)
            {
                string chars = frameDefinition.Chars.Bold.Chars;
                if (!string.IsNullOrEmpty(chars))
                {
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Bold, chars, PlayerTextType.External);
                    SaveEmbedText(chars, FontStyle.Bold);

                    CheckForDeviceFonts(frame, chars);
                }
            }

            if (frameDefinition.Chars.Italic != null)
            {
                string chars = frameDefinition.Chars.Italic.Chars;
                if (!string.IsNullOrEmpty(chars))
                {
                    playerService.AddTextToEmbed(playerService.PlayerFrameData.FontName, FontStyle.Italic, chars, PlayerTextType.External);
                    SaveEmbedText(chars, FontStyle.Italic);

                    CheckForDeviceFonts(frame, chars);
                }
            }
        }

        /// <summary>
        /// Uses the first fill stop of the "html_text" color in the "editor" group, matched without
        /// regard to case. It returns "#444444" when the scheme has no such color.
        /// </summary>
        public string DefaultHtmlForeColor
        {
            get
            {
                IPlayerColorScheme scheme = GetCurrentColorScheme();
                if (scheme != null)
                {
                    foreach (var group in scheme.ColorGroups)
                    {
                        if (group != null && group.Name.ToLowerInvariant() == "editor")
                        {
                            foreach (var color in group.Colors)
                            {
                                if (color != null && color.Name.ToLowerInvariant() == "html_text")
                                {
                                    return ColorTranslator.ToHtml(color.Fill.Colors[0].RGB);
                                }
                            }
                        }
                    }
                }

                return "#444444";
            }
        }

        #region IDeserializationCallback Members

        /// <summary>
        /// Replaces any sub-object missing after binary deserialization with a new empty one, then
        /// applies EnsureConsistency.
        /// </summary>
        void IDeserializationCallback.OnDeserialization(object sender)
        {
            if (navigationsettings == null) navigationsettings = new NavigationSettings();
            if (glossary == null) glossary = new PlayerGlossary();
            if (resources == null) resources = new PlayerResources();
            if (logo == null) Logo = new PlayerLogo();
            if (links == null) links = new PlayerLinks();
            if (controloptions == null) controloptions = new PlayerControlOptions();
            if (accessibilitySettings == null) accessibilitySettings = new PlayerAccessibilitySettings();

            EnsureConsistency();
        }

        #endregion IDeserializationCallback Members

        /// <summary>
        /// Subclasses can return their own publisher for transcript text.
        /// </summary>
        public virtual ITranscriptPublisher GetTranscriptPublisher(IPlayerService service)
        {
            return new TranscriptPublisher(service,  this);
        }

        protected virtual void EnsureConsistency()
        {
            if (ShowSeekBar)
            {
                // they MUST be the same because if you disable the slider
                // it only disables scrubbing, the play/pause button must
                // continue to work as the replay button will not appear.
                if (!PlayPause || !Replay)
                {
                    PlayPause = Replay = true;
                }
            }
        }
        /// <summary>
        /// Both Clone methods give a deep copy with a new guid that inherits from this player's
        /// file name, keeps the file name, project and product code, and starts unmodified.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
        public IPlayerData Clone()
        {
            var playerData = ObjectCloner.Clone(this, null, CopyOptions.DeepCopy);
            playerData.Guid = Guid.NewGuid();
            playerData.FileName = FileName;
            playerData.InheritedFrom = Path.GetFileNameWithoutExtension(FileName);
            playerData.Project = Project;
            playerData.ProductCode = ProductCode;
            playerData.Modified = false;
            playerData.Chromeless = Chromeless;
            return playerData;
        }

        [XmlIgnore]
        public IPlayerContentProvider PublishContentProvider { get; set; }

        /// <summary>
        /// Disposing only resets the embedded text builders.
        /// </summary>
        public void Dispose()
        {
            ClearEmbeddedText();
        }

        // Make sure that upgrades happen in the correct order
        private void ApplyVersionChangeAddSlideBgColor()
        {
            // Runs for versions below 1 except -1, which marks newly built data. So 0 and -2
            // upgrade while -1 does not. The current scheme and every built-in scheme are
            // upgraded.
            if (playerversion < 1 && playerversion != -1)
            {
                var scheme = GetCurrentColorScheme();
                if (scheme != null)
                {
                    // we need to upgrade to the new item version. new items: slide_title_color/slide_bg_color
                    PlayerColorSchemeUpgrader.Upgrade(scheme);
                }

                var schemes = ColorSchemes;
                if (schemes != null)
                {
                    foreach (PlayerColorScheme builtInScheme in schemes.Schemes)
                    {
                        PlayerColorSchemeUpgrader.Upgrade(builtInScheme);
                    }
                }
            }
        }

        private void ApplyVersionChangeUpdateNavigationSettings()
        {
            // Maps the old resume choices onto the new values, using the same version rule as the
            // color upgrade.
            if (playerversion < 1 && playerversion != -1)
            {
                if (navigationsettings != null && navigationsettings.ResumeSettings != null)
                {
                    switch (navigationsettings.ResumeSettings.RestartResume)
                    {
                        case RestartResume.AlwaysLaunchFirstSlide:
                            navigationsettings.ResumeSettings.RestartResume = RestartResume.Always;
                            break;

                        case RestartResume.AlwaysShowResumeDialog:
                            navigationsettings.ResumeSettings.RestartResume = RestartResume.Never;
                            break;

                        case RestartResume.ShowDialogUnlessAllQuizzesPassed:
                            navigationsettings.ResumeSettings.RestartResume = RestartResume.Prompt;
                            break;
                    }
                }
            }
        }

        private void ApplyVersionChangeAddTimerFormat()
        {
            // Any version below 2, including -1, gets a timer option with a format child added to
            // "sidebaroptions" if none exists.
            if (playerversion < 2)
            {
                if (this.ControlOptions != null)
                {
                    var item = ControlOptions.GetOption("time_enabled");
                    if (item == null)
                    {
                        item = new PlayerControlOption
                        {
                            Name = "time_enabled",
                            Description = "Display Timer",
                            Type = "boolean",
                            Default = true.ToString().ToLowerInvariant(),
                            Options = new List<PlayerControlOption>
                            {
                                new PlayerControlOption
                                {
                                    Name = "time_format",
                                    Description = "Time Format",
                                    Type = "time_format",
                                    Default = ""
                                }
                            }
                        };

                        var group = ControlOptions.GetOptionGroupByName("sidebaroptions");
                        if (group != null)
                        {
                            group.Options.Add(item);
                        }
                    }
                }
            }
        }

        private void ApplyVersionChangeAddVideoEnabled()
        {
            // Versions below 3 get a video option, hidden by default with a height of 135, in
            // "sidebaroptions".
            if (playerversion < 3)
            {
                if (this.ControlOptions != null)
                {
                    var item = ControlOptions.GetOption("video_enabled");
                    if (item == null)
                    {
                        item = new PlayerControlOption
                        {
                            Name = "video_enabled",
                            Description = "Video",
                            Type = "boolean",
                            Default = false.ToString().ToLowerInvariant(),
                            Options = new List<PlayerControlOption>
                            {
                                new PlayerControlOption
                                {
                                    Name = "height",
                                    Type = "integer",
                                    Value = "135"
                                }
                            }
                        };

                        var group = ControlOptions.GetOptionGroupByName("sidebaroptions");
                        if (group != null)
                        {
                            group.Options.Add(item);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Runs the table's deserialization callback before appending the known strings, and needs
        /// a table with a string list.
        /// </summary>
        private void ApplyVersionChangeAppendKnownStrings()
        {
            if (stringtable != null)
            {
                stringtable.OnDeserialization(this);
                if (stringtable.Strings != null)
                {
                    stringtable.AppendKnownStrings();
                }
            }
        }
        
        /// <summary>
        /// Adds every frame definition string missing from the stored table, except known strings.
        /// </summary>
        private void ApplyVersionChangeAddMissingFrameDefinitionStrings()
        {
            if (stringtable == null || stringtable.Strings == null)
            {
                return;
            }
            
            var defaultStringTable = this.CreatePlayerStringTable(stringtable.LanguageCode);
            foreach (var frameDataString in defaultStringTable.Strings.Where(frameDataString => 
                !IsKnownPlayerString(frameDataString) && !stringtable.HasPlayerString(frameDataString)))
            {
                stringtable.AddString(frameDataString);
            }
        }

        /// <summary>
        /// Needs a current project. The upgrader starts from the project's recorded string version
        /// and writes back the highest version it reached.
        /// </summary>
        private void ApplyVersionChangePlayerStringUpgrades()
        {
            if (ProjectProvider.Current == null)
                return;

            if (stringtable == null)
            {
                stringtable = CreatePlayerStringTable(DefaultStringsTableLanguageId);
            }
            
            var maxVersion = PlayerStringUpgrader.Upgrade(stringtable, defaultStringValues, ProjectProvider.Current.PlayerStringsUpgradeVersion);
            ProjectProvider.Current.PlayerStringsUpgradeVersion = maxVersion;
        }

        /// <summary>
        /// The string table steps run first, then the version-gated steps, and the project's string
        /// upgrades last. After that, the data is marked with CurrentPlayerVersion, so the gated
        /// steps do not run again.
        /// </summary>
        public void ApplyVersionChanges()
        {
            ApplyVersionChangeAppendKnownStrings();
            ApplyVersionChangeAddMissingFrameDefinitionStrings();

            ApplyVersionChangeAddSlideBgColor();
            ApplyVersionChangeUpdateNavigationSettings();
            ApplyVersionChangeAddTimerFormat();
            ApplyVersionChangeAddVideoEnabled();
            ApplyVersionChangePlayerStringUpgrades();
            // Update the most recent player version
            playerversion = CurrentPlayerVersion;
        }

        /// <summary>
        /// Switches only between the default fonts, so user-chosen fonts are kept. A Chinese string
        /// table gets the Chinese font in place of each default, and any other language gets the
        /// defaults back.
        /// </summary>
        public void ApplyDefaultFontChanges()
        {
            // These are defaults, so check the defaults to avoid
            // changing any user-specified custom font names
            if (StringTable.LanguageCode.Equals(ChineseCultureInfoName, StringComparison.OrdinalIgnoreCase))
            {
                ApplyDefaultChineseFontChanges();
            }
            else
            {
                ApplyDefaultWesternFontChanges();
            }
        }
        
        private void ApplyDefaultChineseFontChanges()
        {
            if (UnifiedFontName == ZaldarenFontNames.Lato)
            {
                UnifiedFontName = ChineseFontName;
            }

            if (LegacyFontName == ZaldarenFontNames.OpenSans)
            {
                LegacyFontName = ChineseFontName;
            }

            if (UnifiedClosedCaptionsFontName == ZaldarenFontNames.Lato)
            {
                UnifiedClosedCaptionsFontName = ChineseFontName;
            }

            if (LegacyClosedCaptionsFontName == ZaldarenFontNames.OpenSans)
            {
                LegacyClosedCaptionsFontName = ChineseFontName;
            }
        }
        
        private void ApplyDefaultWesternFontChanges()
        {
            if (UnifiedFontName == ChineseFontName)
            {
                UnifiedFontName = ZaldarenFontNames.Lato;
            }

            if (LegacyFontName == ChineseFontName)
            {
                LegacyFontName = ZaldarenFontNames.OpenSans;
            }

            if (UnifiedClosedCaptionsFontName == ChineseFontName)
            {
                UnifiedClosedCaptionsFontName = ZaldarenFontNames.Lato;
            }

            if (LegacyClosedCaptionsFontName == ChineseFontName)
            {
                LegacyClosedCaptionsFontName = ZaldarenFontNames.OpenSans;
            }
        }

        public IEnumerable<IProjectNode> GetNodes()
        {
            // Every translatable string is reported as a project node of this player.
            return ((ITranslationItemsProvider) this).GetTranslationTextItemsForTarget(TranslationTarget.HumanTranslations, null).OfType<IProjectNode>();
        }

        public Guid TranslationNodeGuid => Guid;

        public string TranslationSectionHeader => Design.Properties.Resources.PlayerProperties;

        /// <summary>
        /// Yields the title, logo alt text, each checked link, the resource description, each
        /// resource title, and each glossary term and definition, all in the primary language.
        /// ApplyTranslation recognizes them by the prefixes used here.
        /// </summary>
        IEnumerable<ITranslationTextUnit> ITranslationItemsProvider.GetTranslationTextItemsForTarget(TranslationTarget target, ILanguage language)
        {
            var primaryLang = ((IPlayerProject)ProjectProvider.Current).PrimaryLanguage;

            yield return new TitleTranslatableString(
                this,
                "ProjectTitle",
                "Title",
                this.GetTitle(),
                Design.Properties.Resources.ProjectTitle,
                string.Empty,
                false,
                new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.ProjectTitle,
                    JumpToContextId = "project",
                    Id = "project",
                    PropertyName = "Title"
                },
                null);

            yield return TranslatableStringFactory.Create(
                this,
                "LogoAltTextOptions",
                "LogoAltText",
                this.LogoAltTextOptions.GetAltTextForLanguage(primaryLang),
                Design.Properties.Resources.AlternateText,
                string.Empty,
                target,
                this.LogoAltTextOptions.LocalizedAltText,
                false,
                new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.AltText,
                    JumpToContextId = "course",
                    Id = "logoAltText",
                    PropertyName = "AltText"
                },
                null);

            foreach (var link in Links.Items.Where(link => link != null && link.Checked))
            {
                yield return TranslatableStringFactory.Create(
                    this,
                    "FrameLink." + link.Id,
                    "Link",
                    link.GetLinkForLanguage(primaryLang),
                    Design.Properties.Resources.FrameLink,
                    string.Empty,
                    target,
                    link.LocalizedLinkString,
                    false,
                    new TranslationsPath
                    {
                        PlayerObjectType = PlayerObjectType.FrameLink,
                        JumpToContextId = "topBar",
                        Id = link.Id,
                        PropertyName = "Link"
                    },
                    null);
            }
            
            yield return TranslatableStringFactory.Create(
                this,
                "Resources",
                nameof(Resources.Description),
                this.Resources.GetDescriptionForLanguage(primaryLang),
                Design.Properties.Resources.ResourcesPrompt,
                string.Empty,
                target,
                this.Resources.LocalizedDescriptionString,
                false,
                new TranslationsPath
                {
                    PlayerObjectType = PlayerObjectType.Resource,
                    JumpToContextId = "resources",
                    Id = "resources",
                    PropertyName = "Description"
                },
                null);

            foreach (var resourceItem in this.Resources.Items)
            {
                yield return TranslatableStringFactory.Create(
                    this,
                    $"ResourceItem.{resourceItem.Guid.GetUniqueKey()}",
                    nameof(PlayerResourceItem.Title),
                    resourceItem.GetSanitizedTitleForLanguage(primaryLang),
                    Design.Properties.Resources.ResourceItem,
                    string.Empty,
                    target,
                    resourceItem.LocalizedTitleString,
                    false,
                    new TranslationsPath
                    {
                        PlayerObjectType = PlayerObjectType.ResourceItem,
                        JumpToContextId = "resources",
                        Id = resourceItem.Guid.GetUniqueKey(),
                        PropertyName = "Title"
                    },
                    null);
            }

            foreach (var term in this.Glossary.Terms)
            {
                yield return TranslatableStringFactory.Create(
                    this,
                    $"GlossaryItem.{term.TranslationGuid.GetUniqueKey()}",
                    nameof(PlayerGlossaryTerm.Term),
                    term.GetTermForLanguage(primaryLang),
                    Design.Properties.Resources.GlossaryItem,
                    Design.Properties.Resources.Term,
                    target,
                    term.LocalizedTermString,
                    false,
                    new TranslationsPath
                    {
                        PlayerObjectType = PlayerObjectType.GlossaryItem,
                        JumpToContextId = "glossary",
                        Id = term.TranslationGuid.GetUniqueKey(),
                        PropertyName = nameof(PlayerGlossaryTerm.Term)
                    },
                    null);

                yield return TranslatableStringFactory.Create(
                    this,
                    $"GlossaryItem.{term.TranslationGuid.GetUniqueKey()}",
                    nameof(PlayerGlossaryTerm.Definition),
                    term.GetDefinitionForLanguage(primaryLang),
                    Design.Properties.Resources.GlossaryItem,
                    Design.Properties.Resources.Definition,
                    target,
                    term.LocalizedDefinitionString,
                    false,
                    new TranslationsPath
                    {
                        PlayerObjectType = PlayerObjectType.GlossaryItem,
                        JumpToContextId = "glossary",
                        Id = term.TranslationGuid.GetUniqueKey(),
                        PropertyName = nameof(PlayerGlossaryTerm.Definition)
                    },
                    null);
            }
        }

        /// <summary>
        /// The project title goes through the per-language title without raising the user-defined
        /// flag. Its checksum is then stored for ShouldBeTranslatedForLanguage.
        /// </summary>
        private bool ApplyProjectTitleTranslation(ILanguage language, string value, string sourceCheckSum)
        {
            SetTitleForLanguage(language, value, false);
            SetTitleCheckSumForLanguage(language, sourceCheckSum);
            return true;
        }

        private bool ApplyLogoAltTextTranslation(ILanguage language, string value, string sourceCheckSum)
        {
            // Multi-language projects store the alt text per language with its checksum. Otherwise
            // the single alt text is replaced.
            if (language != null && ((IProjectBase)ProjectProvider.Current)?.IsMultiLanguageProject == true)
            {
                LogoAltTextOptions.SetAltTextForLanguage(language, value, sourceCheckSum);
            }
            else
            {
                LogoAltTextOptions.AltText = value;
            }

            return true;
        }

        /// <summary>
        /// The link, resource and glossary handlers find their item by rebuilding each id and
        /// comparing. If nothing matches, they return false.
        /// </summary>
        private bool ApplyFrameLinkTranslation(string id, string value)
        {
            var item = Links.Items.FirstOrDefault(l => id == $"FrameLink.{l.Id}.Link");
            if (item == null)
            {
                return false;
            }

            item.Link = value;
            return true;
        }

        private bool ApplyResourceItemTranslation(string id, string value)
        {
            var item = this.Resources.Items.FirstOrDefault(ri =>
                id == $"ResourceItem.{ri.Guid.GetUniqueKey()}.{nameof(PlayerResourceItem.Title)}");
            if (item == null)
            {
                return false;
            }

            item.Title = value;
            return true;
        }

        private bool ApplyGlossaryItemTranslation(string id, string value)
        {
            foreach (var term in this.Glossary.Terms)
            {
                var prefix = $"GlossaryItem.{term.TranslationGuid.GetUniqueKey()}";
                var termPropertyId = prefix + $".{nameof(PlayerGlossaryTerm.Term)}";
                var definitionPropertyId = prefix + $".{nameof(PlayerGlossaryTerm.Definition)}";

                if (id == termPropertyId)
                {
                    term.Term = value;
                    return true;
                }
                else if (id == definitionPropertyId)
                {
                    term.Definition = value;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Routes by the substring found in the id, checked in this order. Ids of none of these
        /// kinds return false.
        /// </summary>
        bool ITranslatableStringParent.ApplyTranslation(string id, string propertyname, string value, ILanguage language, string sourceCheckSum)
        {
            if(id.Contains("ProjectTitle", StringComparison.Ordinal))
            {
                return ApplyProjectTitleTranslation(language, value, sourceCheckSum);
            }

            if (id.Contains("LogoAltText", StringComparison.Ordinal))
            {
                return ApplyLogoAltTextTranslation(language, value, sourceCheckSum);
            }

            if (id.Contains("FrameLink", StringComparison.Ordinal))
            {
                return ApplyFrameLinkTranslation(id, value);
            }

            if (id.Contains("ResourceItem", StringComparison.Ordinal))
            {
                return ApplyResourceItemTranslation(id, value);
            }

            return id.Contains("GlossaryItem", StringComparison.Ordinal) && ApplyGlossaryItemTranslation(id, value);
        }

        /// <summary>
        /// The title compares against its stored checksum, and the alt text asks its own localized
        /// store. Any other id always needs translating.
        /// </summary>
        bool ITranslatableStringParent.ShouldBeTranslatedForLanguage(string id, ILanguage language, string sourceCheckSum)
        {
            if (id.Contains("ProjectTitle", StringComparison.Ordinal))
            {
                return this.GetTitleCheckSumForLanguage(language) != sourceCheckSum;
            }

            return !id.Contains("LogoAltText", StringComparison.Ordinal) || LogoAltTextOptions.LocalizedAltText.ShouldBeTranslatedForLanguage(language, sourceCheckSum);
        }

        /// <summary>
        /// Sets the checksum on every language title that already has one. The alt text updates all
        /// of its languages.
        /// </summary>
        void ITranslatableStringParent.SetSourceCheckSumForAllLanguages(string id, string propertyName, string sourceCheckSum)
        {
            if (id.Contains("ProjectTitle", StringComparison.Ordinal))
            {
                var option = ControlOptions.GetOption("title_enabled")?.GetOption("title_text")?.GetOption("languages");
                if (option == null)
                {
                    return;
                }

                foreach (var languageChecksumMap in option.Options.Select(o => o.GetProperty("checksum")).Where(m => m != null))
                {
                    languageChecksumMap.Value = sourceCheckSum;
                }
            }
            else if (id.Contains("LogoAltText", StringComparison.Ordinal))
            {
                LogoAltTextOptions.LocalizedAltText.SetSourceCheckSumForAllLanguages(sourceCheckSum);
            }
        }

        /// <summary>
        /// Builds CSS from the current color scheme for the player type and sends it to the
        /// preview. A null preview is ignored.
        /// </summary>
        public async Task UpdatePreviewAsync(IPlayerPreview playerPreview)
        {

            if (playerPreview == null)
            {
                return;
            }

            var css = GetCurrentColorScheme().AsPreviewCss(PlayerType == PlayerUnifiedHelper.PlayerType);
            await playerPreview.AddColorSchemeAsync(css).ConfigureAwait(true);
        }

        IPlayerStringTable IPlayerData.StringTable
        {
            get => StringTable;
            // A table that is not a PlayerStringTable reaches the setter as null and is replaced
            // by a new default table.
            set => StringTable = value as PlayerStringTable;
        }

        /// <summary>
        /// Classic players with a scaled size get the locked fit modern size, and upscaling is
        /// allowed again.
        /// </summary>
        public void UpgradePlayerSizeOption()
        {
            if (PlayerType == PlayerClassicHelper.PlayerType)
            {
                if (Browsersettings.PlayerSize == PlayerSize.Scaled)
                {
                    Browsersettings.ModernPlayerSize = PlayerSize.LockedFit;
                }
                Browsersettings.PreventUpscale = false;
            }
        }

        #endregion
    }
}
