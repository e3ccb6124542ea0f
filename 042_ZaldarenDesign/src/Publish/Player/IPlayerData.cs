using System.Collections;
using System.Drawing;
using System.Threading.Tasks;
using Zaldaren.Bridgewater.Frame;
using Zaldaren.Bridgewater.Player;
using Zaldaren.Design.Localization.Properties;
using Zaldaren.Design.UI.PlayerProperties;
using Zaldaren.Design.UI.PlayerTemplate;
using Zaldaren.Globalization;
using Zaldaren.Model;
using Zaldaren.Model.Player;
using Zaldaren.Player;
using Zaldaren.ProjectVisitor;
using Zaldaren.Runtime.Serialization;
using Zaldaren.Translation;
using Zaldaren.Utility;
using Zaldaren.Windows.Forms.Spelling;
using Microsoft.VisualStudio.Threading;
using System;
using System.IO;

namespace Zaldaren.Design.Publish.Player;

/// <summary>
/// Player data holds every setting for one player: frame, colours, navigation, languages, logo,
/// glossary and captions. It takes part in serialization, history, translation and asset tracking,
/// so a new setting has to be handled in each of these.
/// </summary>
public interface IPlayerData : IPlayerFrameData, INavigationRestrictionRules, ITranslationItemsProvider, IHistoryData, System.Runtime.Serialization.ISerializable, IAssetUser, IAssetConsumer, IDisplayedTranslationNode, ITranslationNode, IProjectNode
{
    bool ShowVolumeControl { get; set; }
    bool ShowSeekBar { get; set; }
    bool EnableKeyboardShortcuts { get; set; }
    bool Chromeless { get; set; }

    Guid Guid { get; set; }

    string Name { get; set; }
    IPlayerProject Project { get; set; }
    FrameDefaultData FrameDefaultData { get; }

    bool Modified { get; set; }
    string FileName { get; set; }
    string InheritsFrom { get; set; }
    /// <summary>
    /// A master player cannot be deleted, and other players can name it in InheritsFrom.
    /// </summary>
    bool IsMaster { get; }
    bool CanDelete { get; }
    string FontName { get; set; }
    string ClosedCaptionsFontName { get; set; }
    /// <summary>
    /// This is a percentage, so 100 means the frame's own font size.
    /// </summary>
    int FontScalingPercentage { get; set; }
    int CaptionFontScalingPercentage { get; set; }
    PlayerBrowserSettings Browsersettings { get; set; }
    PlayerLogo Logo { get; }
    TemplatePlayerOutline Outline { get; }
    NavigationSettings NavigationSettings { get; }
    PlayerAccessibilitySettings AccessibilitySettings { get; }
    PlayerColorScheme ColorScheme { get; }
    PlayerLinks Links { get; set; }
    PlayerControlOptions ControlOptions { get; }
    bool IsUserDefinedTitle { get; set; }
    IPlayerContentProvider PublishContentProvider { get; set; }
    string DefaultHtmlForeColor { get; }
    string TimerFormat { get; set; }
    PlayerResources Resources { get; set; }
    PlayerGlossary Glossary { get; set; }
    PlayerStringLocalization LocalizedTextLabels { get; set; }
    LocalizedString LocalizedTextLabelTables { get; set; }
    bool PlayPause { get; set; }
    bool Replay { get; set; }
    bool SearchBoxInMenuTab { get; set; }
    bool LoopPresentation { get; set; }
    bool ShowPresenter { get; set; }
    bool RestrictPlayerButtons { get; set; }

    bool EnableResultsIcons { get; set; }
    ButtonType PreviousButtonType { get; set; }
    ButtonType NextButtonType { get; set; }

    ButtonType SubmitButtonType { get; set; }
    CourseThumbnailImage CourseThumbnail { get; set; }
    PlayerStringTables StringTables { get; }

    eProductCode ProductCode { get; set; }
    /// <summary>
    /// A null ThemeKind means no theme kind has been chosen yet.
    /// </summary>
    PlayerThemeKind? ThemeKind { get; set; }

    public AltTextOptions LogoAltTextOptions { get; set; }
    string InheritedFrom { get; set; }

    bool GetShowTitle();
    void SetShowTitle(bool value);
    void SetShowLogo(bool value);
    bool HasTopBarLinks();
    bool HasSideBarLinks();
    PlayerCustomColors CustomColors { get; set; }
    /// <summary>
    /// The unified scheme is built from the legacy scheme and custom colours by
    /// GenerateUnifiedColorScheme.
    /// </summary>
    PlayerColorScheme UnifiedColorScheme { get; set; }
    PlayerColorSchemes ColorSchemes { get; }
    PlayerColorScheme LegacyColorScheme { get; set; }
    string PlayerLayoutName { get; }

    PlayerColorScheme GenerateUnifiedColorScheme();


    event EventHandler<TypedEventArgs<bool>> OnPlayerModified;
    void OnLoaded();
    /// <summary>
    /// This returns the scheme for the current player kind, unified or legacy.
    /// </summary>
    PlayerColorScheme GetCurrentColorScheme();
    Color BaseColor(int index);
    bool SaveToFile(string fileName);
    string GetLayoutNameForSlideType(string slidetype);
    bool GetShowLogo();
    void SaveCourseThumbnailImage(string filePath);
    void SetCourseThumbnailAltText(string altText);
    string GetCourseThumbnailAltText();
    void SetCourseThumbnailAltTextEnabled(bool enabled);
    bool GetCourseThumbnailAltTextEnabled();
    void SetCourseThumbnailDisplayName(string displayName);
    string GetCourseThumbnailDisplayName();
    void SetCourseThumbnailUrl(string url);
    string GetCourseThumbnailUrl();
    void SetCourseThumbnailEnabled(bool value);
    bool GetCourseThumbnailEnabled();
    void SetCourseThumbnailFillFrame(bool value);
    bool GetCourseThumbnailFillFrame();
    Task RefreshCourseThumbnailIfNeededAsync();
    void Load(IPlayerData data);
    /// <summary>
    /// The check is per font style because the embedded character sets are kept separately for
    /// bold, italic and regular.
    /// </summary>
    bool AllCharsEmbedded(string chars, FontStyle style);
    /// <summary>
    /// Save the text that will be rendered so its characters are embedded before publishing;
    /// otherwise AllCharsEmbedded reports false.
    /// </summary>
    void SaveEmbedText(string text, FontStyle fontStyle);
    bool GetMenuWrap();
    void SetMenuWrap(bool wrap);
    bool GetMenuToolTips();
    void SetMenuToolTips(bool tooltips);
    bool GetMenuAutoCollapse();
    void SetMenuAutoCollapse(bool autocollapse);
    bool GetMenuAutoNumber();
    void SetMenuAutoNumber(bool autonumber);
    bwFrame GetFrameObject(IPlayerService service, IPlayerContent playerContent, bwContent content);
    bwLanguageFrame GetLanguageFrameObject(IPlayerService service, IPlayerContent playerContent, bwContent content, bwFrame frame, ILanguage language);
    LocalizedLanguages GetLanguages(IPlayerService service);
    bool GetShowBottomBar();
    bool GetShowSideBar();
    bool HasPlayerTitleLinks();
    void SetShowBottomBar(bool value);
    /// <summary>
    /// The margins grow with each bar that is shown, so pass the real layout or the content area
    /// will be the wrong size.
    /// </summary>
    IMargins Margins(bool havebottombarbuttons, bool hasplayersidebar, bool hasplayertitlebarlinks, bool hasplayertimer);
    IMargins GetLightBoxMargins(bool usecontrols);
    float GetLightBoxScale(bool usecontrols);
#pragma warning disable HAA0401 // Possible allocation of reference type enumerator
    string GetLayoutNameFromNavData(string slidetype, ISlideNavigationData data);
#pragma warning restore HAA0401 // Possible allocation of reference type enumerator
    bool LayoutsEqual(string slidetype, ISlideNavigationData data);
    /// <summary>
    /// The ref flags are updated only for the controls that this slide type's layout defines, so
    /// callers set the defaults first.
    /// </summary>
    void GetButtonStateFromSlideType(ref bool previousbutton, ref bool nextbutton, ref bool submitbutton, ref bool finishbutton, ref bool submitall, ref bool lightboxCloseButton, string slidetype);
    /// <summary>
    /// defaultvalue is returned when the slide's navigation data does not name the control.
    /// </summary>
    bool GetControlState(string controlName, ISlideNavigationData data, bool defaultValue);

    void UpdatePlayerTabData(bool value, string tabname);
    Task UpdatePreviewAsync(IPlayerPreview playerPreview);
    PlayerControlOptionGroup GetBottomBarGroup();
    bool GetSidebarClosed();
    string GetSidebarLocation();
    void SaveLogoImage(string filePath);
    string GetTitle(bool includeFilename = true);
    void SetTitle(string value);
    string GetTitleForLanguage(ILanguage language, bool includeFilename = true);
    /// <summary>
    /// By default, setting a title marks it as user-defined, so the automatic project title no
    /// longer replaces it.
    /// </summary>
    void SetTitleForLanguage(ILanguage language, string value, bool updateUserDefinedTitle = true);
    void SaveToStream(IXWriter writer, Stream stream);
    void AddMediaReference(IXWriter writer);
    void AddFeatureReference(IXWriter writer);
    /// <summary>
    /// Apply this once after loading an older file, before the data is edited or published.
    /// </summary>
    void ApplyVersionChanges();
    void ApplyDefaultFontChanges();
    bool IsLeftOrRightAligned(string align);
    string GetGlossaryAlignment();
    string GetOutlineAlignment();
    string GetResourcesAlignment();
    string GetTranscriptAlignment();

    void SetShowSideBar(bool value);
    void SetSidebarClosed(bool value);
    void SetSidebarLocation(string value);
    void SetLogoInfo(string flashUrl, string html5Url, Size size);
    void AddBlocksToSpellCheck(BlockCollection blocks);
    Hashtable GetPlayerTimerFormats();
    void UpgradePlayerSizeOption();
    IPlayerData Clone();
    IPlayerStringTable StringTable { get; set; }
    PlayerStringTable LocalizedStringTable { get; }
    /// <summary>
    /// The table for a language is resolved through the project's languages, so ILanguages is
    /// needed as well as the single language.
    /// </summary>
    PlayerStringTable StringTableForLanguage(ILanguages languages, ILanguage language);
    void SetLocalizedTextLabel(ILanguages languages, ILanguage language, string id, string value);
    void ImportLocalizedTextLabels(ILanguages languages, ILanguage language, PlayerStringTable table);
    eProductCode OutputType { get; }
    
    bool ShowClosedCaptionsControl { get; set; }
    ClosedCaptionsPlacement ClosedCaptionsPlacement { get; set; }
    ClosedCaptionsTextShadow ClosedCaptionsTextShadow { get; set; }
    Color ClosedCaptionsBackgroundColor { get; set; } 
    Color ClosedCaptionsForegroundColor { get; set; }
    
    bool ShowSettingsControl { get; set; }
    bool ShowFullscreenControl { get; set; }
    bool ShowPlaybackSpeedControl { get; set; }

    /// <summary>
    /// SeekBarReadonlyOnce makes the seek bar read-only only until the media has been played
    /// through once, while SeekBarReadonly keeps it read-only throughout.
    /// </summary>
    bool SeekBarReadonlyOnce { get; set; }
    bool SeekBarReadonly { get; set; }
}
