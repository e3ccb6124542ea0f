/*
 * Gathers the enums and string constants that name player data: image source kinds, product bit
 * flags, button configuration names, color scheme groups with their property keys, size, timer,
 * resume and theme modes, control and option names, navigation defaults, and glossary import modes
 * and results. Nothing here runs logic, so its contract is the values themselves. XmlEnum strings
 * are what XmlSerializer writes and reads, and enum members without explicit numbers count from 0
 * in declaration order, so editing those strings or reordering members changes the meaning of
 * stored names or numbers. Const values are copied into calling assemblies at compile time, so a
 * changed value reaches those assemblies only when they are rebuilt.
 */
using System.IO;

using Zaldaren.Globalization;

namespace Zaldaren.Design.Publish.Player
{
    /// <summary>
    /// Indicates the type of source of the image.
    /// </summary>
    public enum ImageSourceType
    {
        /// <summary>
        /// The source is not known.
        /// </summary>
        [System.Xml.Serialization.XmlEnum( "" )]
        Unknown = 0,

        /// <summary>
        /// The source is an image file, e.g. a jpg file on disk.
        /// </summary>
        [System.Xml.Serialization.XmlEnum( "image" )]
        ImageFile = 1,

        /// <summary>
        /// The source is the first slide within a project.
        /// </summary>
        [System.Xml.Serialization.XmlEnum( "firstSlide" )]
        FirstSlide = 2,

        /// <summary>
        /// The source is an image in the media library.
        /// </summary>
        [System.Xml.Serialization.XmlEnum( "mediaLibrary" )]
        MediaLibrary = 3,

        /// <summary>
        /// The source is an image in the content library.
        /// </summary>
        [System.Xml.Serialization.XmlEnum( "contentLibrary" )]
        ContentLibrary = 4
    }

    /// <summary>
    /// Lists products that can publish to the attached player.
    /// </summary>
    [System.Flags]
    public enum KnownProducts : uint
    {
        /// <summary>
        /// Unknown is 0 and has no bits set, so with [Flags] value.HasFlag(Unknown) is true for
        /// every value; test for a product with a nonzero flag, as in (value &amp;
        /// KnownProducts.Storyline) != 0.
        /// </summary>
        [System.ComponentModel.Description( "Unknown" )]
        Unknown = 0,
        /// <summary>
        /// Each product is one bit: Storyline 1, Engage 2, Presenter 4 and Quizmaker 8. Storyline |
        /// Quizmaker is therefore 9, and its ToString gives the member names "Storyline, Quizmaker"
        /// rather than the Description codes.
        /// </summary>
        [System.ComponentModel.Description( "sl" )]
        Storyline = 1,
        [System.ComponentModel.Description( "en" )]
        Engage = 1 << 1, //2
        [System.ComponentModel.Description( "pr" )]
        Presenter = 1 << 2, //4
        [System.ComponentModel.Description( "qm" )]
        Quizmaker = 1 << 3, //8
        /// <summary>
        /// All is 0xFF (255), the low eight bits. The four product bits OR together to 15, so a
        /// value built by combining every product still never equals All, while All &amp; Presenter
        /// is nonzero as for any product.
        /// </summary>
        [System.ComponentModel.Description( "" )]
        All = 0xFF,
    }


    /// <summary>
    /// Button configuration names come in ten pairs, each a plain name followed by its lightbox
    /// variant.
    /// </summary>
    public static class PlayerButtonConfigurationTypes
    {
        public const string Content = "Content";
        /// <summary>
        /// The lightbox suffix is spelled "with Lightbox" here but "With LightBoxButton" in every
        /// other pair, so use the constants themselves rather than building a name by appending a
        /// suffix, above all in case-sensitive comparisons.
        /// </summary>
        public const string ContentLightBox = "Content Slides with LightboxButton";
        public const string QuizQuestion = "Quiz Questions";
        public const string QuizQuestionLightBox = "Quiz Questions With LightBoxButton";
        public const string QuizQuestionSubmitAll = "Quiz Questions Submit All";
        public const string QuizQuestionSubmitAllLightBox = "Quiz Questions Submit All With LightBoxButton";
        public const string QuizQuestionAnswered = "Quiz Questions Answered";
        public const string QuizQuestionAnsweredLightBox = "Quiz Questions Answered With LightBoxButton";
        public const string SurveyQuestion = "Survey Questions";
        public const string SurveyQuestionLightBox = "Survey Questions With LightBoxButton";
        public const string SurveyQuestionAnswered = "Survey Questions Answered";
        public const string SurveyQuestionAnsweredLightBox = "Survey Questions Answered With LightBoxButton";
        public const string QuizComplete = "Quiz Complete";
        public const string QuizCompleteLightBox = "Quiz Complete With LightBoxButton";
        public const string QuizReview = "Quiz Review";
        public const string QuizReviewLightBox = "Quiz Review With LightBoxButton";
        public const string TestSlide = "Test Slides";
        public const string TestSlideLightBox = "Test Slides With LightBoxButton";
        public const string ResultSlide = "Result Slides";
        public const string ResultSlideLightBox = "Result Slides With LightBoxButton";
    }

    /// <summary>
    /// Group names come first, then the property keys of each group. A key is unique only within
    /// its group: bg, text, shadow, border, hover and others recur across groups, so a color is
    /// found by group and key together.
    /// </summary>
    public static class PlayerColorSchemeProperties
    {
        /// <summary>
        /// The value is uppercase HTML, while every other group name here is lowercase.
        /// </summary>
        public const string Group_Html = "HTML";
        public const string Group_Timer = "timer";
        public const string Group_Window = "window";
        public const string Group_Editor = "editor";
        public const string Group_ListItem = "listitem";
        public const string Group_Base = "base";
        public const string Group_Button = "button";
        public const string Group_Checkbox = "checkbox";
        public const string Group_Logo = "logo";
        public const string Group_Menu = "menu";
        public const string Group_ScrollArea = "scrollarea";
        public const string Group_SearchInput = "searchinput";
        public const string Group_SeekControl = "seekcontrol";
        public const string Group_Tabs = "tabs";
        public const string Group_Transcript = "transcript";
        public const string Group_Outline = "outline";
        public const string Group_Resource = "resource";
        public const string Group_Notes = "notes";
        public const string Group_Glossary = "glossary";
        public const string Group_Volume = "volume";
        public const string Group_InfoPanelPopup = "infopanelpopup";
        public const string Group_InfoPanel = "infopanel";
        public const string Group_Accessibility = "accessibility";
        public const string Group_Settings = "settings";

        // Settings group (flat properties).
        public const string Settings_PanelBg = "panel_bg";
        public const string Settings_PanelShadowColor = "panel_shadow";
        public const string Settings_ToggleBorderColor = "toggle_border";
        public const string Settings_ToggleThumbOff = "toggle_thumb_off";
        public const string Settings_ToggleTrackOn = "toggle_track_on";
        public const string Settings_ToggleTrackOff = "toggle_track_off";
        public const string Settings_ToggleLabel = "toggle_label";
        /// <summary>
        /// Unlike its neighbours, this key repeats the group name in its value.
        /// </summary>
        public const string Settings_BorderColor = "settings_border_color";

        // HTML group (flat properties).
        public const string Html_PageBgColor = "htmlpage_bg_color";
        public const string Html_Preloader = "preloader";

        // Accessibility group (flat properties).
        public const string Accessibility_FocusRect = "focus_rect";
        /// <summary>
        /// Differs from Accessibility_FocusRect only by the _secondary suffix, so a prefix match on
        /// focus_rect finds both.
        /// </summary>
        public const string Accessibility_FocusRectSecondary = "focus_rect_secondary";

        // Timer group properties.
        public const string Timer_Duration = "duration";
        public const string Timer_Elapsed = "elapsed";
        public const string Timer_Stroke = "stroke";
        public const string Timer_Inner = "inner";
        /// <summary>
        /// Shares the value text with Window_Text, ListItem_Text, Base_Text, Checkbox_Text,
        /// Tabs_Text, Glossary_Text and Notes_Text.
        /// </summary>
        public const string Timer_Text = "text";

        // Window group properties.
        public const string Window_Text = "text";
        /// <summary>
        /// Equals Editor_ButtonText and Button_Text, and Window_Inner equals Timer_Inner. C#
        /// rejects two case labels with the same constant value, so one switch statement cannot
        /// list such constants as separate cases.
        /// </summary>
        public const string Window_ButtonText = "btn_text";
        public const string Window_Inner = "inner";
        public const string Window_BG = "bg";
        public const string Window_DivA = "diva";
        public const string Window_DivB = "divb";
        public const string Window_Shadow = "shadow";
        public const string Window_Border = "border";

        public const string Dialog_Separator = "separator";
        /// <summary>
        /// Dialog_ButtonBorder holds the same key as Base_SelectedBorder, and Dialog_Separator the
        /// same as Base_Separator and Resource_Separator.
        /// </summary>
        public const string Dialog_ButtonBorder = "selected_border";

        // Editor group properties.
        public const string Editor_SlideText = "slide_text";
        public const string Editor_HtmlText = "html_text";
        /// <summary>
        /// All six editor button keys, btn_bg through btn_text_shadow, have the same values as the
        /// matching Button group keys, so only the group tells them apart.
        /// </summary>
        public const string Editor_ButtonBG = "btn_bg";
        public const string Editor_ButtonHover = "btn_hover";
        public const string Editor_ButtonDown = "btn_down";
        public const string Editor_ButtonBorder = "btn_border";
        public const string Editor_ButtonText = "btn_text";
        public const string Editor_ButtonTextShadow = "btn_text_shadow";

        // Listitem group properties.
        public const string ListItem_SceneText = "scene_text";
        public const string ListItem_SelectedText = "selected_text";
        public const string ListItem_Lines = "lines";
        public const string ListItem_Hover = "hover";
        public const string ListItem_Viewed = "viewed";
        public const string ListItem_Text = "text";
        public const string ListItem_Selected = "selected";
        public const string ListItem_Shadow = "shadow";
        /// <summary>
        /// Only key in the listitem group combining selected and hover; ListItem_Selected and
        /// ListItem_Hover stay separate keys.
        /// </summary>
        public const string ListItem_SelectedHoverBorder = "selected_hover_border";

        // Base group properties.
        public const string Base_Text = "text";
        public const string Base_TextHover = "text_hover";
        public const string Base_TextSelected = "text_selected";
        public const string Base_DivA = "diva";
        public const string Base_DivB = "divb";
        public const string Base_BG = "bg";
        public const string Base_Border = "border";
        public const string Base_MenuShade = "menu_shade";
        public const string Base_SlideBG = "slide_bg";
        public const string Base_BrandHighlight = "brandhighlight";
        /// <summary>
        /// The constant name drops the brand part that the key keeps.
        /// </summary>
        public const string Base_SecondaryHighlight = "brandhighlight_secondary";
        public const string Base_OverlayMessage = "overlay_message";

        public const string Base_SelectedBG = "selected_bg";
        public const string Base_SelectedBorder = "selected_border";
        public const string Base_Separator = "separator";
        public const string Base_ControlBorder = "control_border";

        // Button group properties.
        public const string Button_BG = "btn_bg";
        public const string Button_Hover = "btn_hover";
        public const string Button_Down = "btn_down";
        public const string Button_Border = "btn_border";
        public const string Button_Text = "btn_text";
        public const string Button_TextShadow = "btn_text_shadow";
        public const string Button_IconColor = "btn_icon_color";
        public const string Button_Glow = "btn_glow";
        public const string Button_OnDarkBackground = "btn_on_dark_background";
        public const string Button_OnDarkBackgroundHover = "btn_on_dark_background_hover";

        // Checkbox group properties.
        public const string Checkbox_Border = "border";
        public const string Checkbox_BG = "bg";
        public const string Checkbox_Check = "check";
        public const string Checkbox_Text = "text";
        public const string Checkbox_Hover = "hover";

        // Logo group properties.
        public const string Logo_BG = "bg";
        public const string Logo_Shadow = "shadow";

        // Menu group properties.
        public const string Menu_BG = "bg";
        public const string Menu_Shadow = "shadow";
        public const string Menu_GenericShadow = "generic_shadow";
        public const string Menu_RightShadow = "right_shadow";
        public const string Menu_Border = "border";

        // Scroll area group properties.
        public const string ScrollArea_BG = "bg";
        public const string ScrollArea_Border = "border";
        /// <summary>
        /// Scroll area button keys use a button_ prefix, not the btn_ prefix of the Button group,
        /// so the two sets are not interchangeable.
        /// </summary>
        public const string ScrollArea_ButtonBG = "button_bg";
        public const string ScrollArea_ButtonBGHover = "button_bg_hover";
        public const string ScrollArea_ButtonInner = "button_inner";
        public const string ScrollArea_ButtonBorder = "button_border";
        public const string ScrollArea_Icons = "icons";
        public const string ScrollArea_Shadow = "shadow";
        public const string ScrollArea_DetailA = "detaila";
        public const string ScrollArea_DetailB = "detailb";

        // Search input group properties.
        public const string SearchInput_BG = "bg";
        public const string SearchInput_BGInTab = "bg_in_tab";
        public const string SearchInput_Border = "border";
        public const string SearchInput_OuterBorder = "outer_border";
        public const string SearchInput_Icon = "icon";
        public const string SearchInput_ButtonHover = "button_hover";
        public const string SearchInput_HoverGlow = "hover_glow";
        public const string SearchInput_SearchText = "search_text";
        public const string SearchInput_BGActive = "bg_active";
        public const string SearchInput_TextActive = "text_active";

        // Seek control group properties.
        public const string SeekControl_BG = "bg";
        public const string SeekControl_Border = "border";
        public const string SeekControl_TextColor = "text_color";
        public const string SeekControl_SeekBorder = "seek_border";
        public const string SeekControl_SeekBG = "seek_bg";
        public const string SeekControl_SeekPosition = "seek_position";
        /// <summary>
        /// Same key as Button_IconColor.
        /// </summary>
        public const string SeekControl_ButtonIconColor = "btn_icon_color";
        public const string SeekControl_ButtonIconHover = "btn_icon_hover";
        public const string SeekControl_ButtonIconShadow = "btn_icon_shadow";

        // Tabs group properties.
        public const string Tabs_BG = "bg";
        /// <summary>
        /// Same key as Settings_PanelBg and Volume_PanelBG.
        /// </summary>
        public const string Tabs_PanelBG = "panel_bg";
        public const string Tabs_BottomBorder = "bottom_border";
        public const string Tabs_Text = "text";
        public const string Tabs_Selected = "selected";
        public const string Tabs_Hover = "hover";
        public const string Tabs_Shadow = "shadow";

        // Transcript group properties.
        public const string Transcript_Div = "div";
        /// <summary>
        /// Same key as Glossary_HeadingText.
        /// </summary>
        public const string Transcript_HeadingText = "heading_text";

        // Outline group properties.
        public const string Outline_DivA = "diva";
        public const string Outline_DivB = "divb";
        public const string Outline_DivC = "divc";
        public const string Outline_IconColor = "icon_color";
        public const string Outline_SearchText = "search_text";
        public const string Outline_SearchHover = "search_hover";

        // Resource group properties.
        public const string Resource_Separator = "separator";
        public const string Resource_Hover = "hover";

        // Glossary group properties.
        public const string Glossary_SelectedText = "selected_text";
        public const string Glossary_Selected = "selected";
        public const string Glossary_Text = "text";
        public const string Glossary_Hover = "hover";
        public const string Glossary_DivA = "diva";
        public const string Glossary_DivB = "divb";
        public const string Glossary_DivC = "divc";
        public const string Glossary_BG = "bg";
        public const string Glossary_HeadingText = "heading_text";

        // Notes group properties.
        public const string Notes_Text = "text";

        // Volume group properties.
        public const string Volume_ThumbBorder = "thumb_border";
        public const string Volume_ThumbInner = "thumb_inner";
        public const string Volume_ThumbBG = "thumb_bg";
        public const string Volume_SliderBorder = "slider_border";
        public const string Volume_SliderShadow = "slider_shadow";
        public const string Volume_SliderBG = "slider_bg";
        public const string Volume_PanelBG = "panel_bg";
        /// <summary>
        /// Like Settings_BorderColor, this key carries a group word in its value.
        /// </summary>
        public const string Volume_PanelBorder = "volume_border_color";

        // InfoPanelPopup group properties.
        public const string InfoPanelPopup_TextLink = "link_text";
        public const string InfoPanelPopup_TextLinkHover = "link_hover";
        public const string InfoPanelPopup_WindowBackground = "bg";
        public const string InfoPanelPopup_WindowShadow = "shadow";
        public const string InfoPanelPopup_NameText = "name_text";
        /// <summary>
        /// The popup and panel groups share five keys (link_text, link_hover, bg, shadow,
        /// name_text) and differ only in the last: bio_text here, title_text for InfoPanel.
        /// </summary>
        public const string InfoPanelPopup_BioText = "bio_text";

        // InfoPanel group properties.
        public const string InfoPanel_TextLink = "link_text";
        public const string InfoPanel_TextLinkHover = "link_hover";
        public const string InfoPanel_WindowBackground = "bg";
        public const string InfoPanel_WindowShadow = "shadow";
        public const string InfoPanel_NameText = "name_text";
        public const string InfoPanel_TitleText = "title_text";

        /// <summary>
        /// Belongs to none of the groups above.
        /// </summary>
        public const string General_Fill_Type_Linear = "linear";
    }

    /// <summary>
    /// Defines different color scheme types.
    /// </summary>
    public enum PlayerColorSchemeType
    {
        /// <summary>
        /// BuiltIn is 0, Custom 1 and Internal 2, so default(PlayerColorSchemeType) is BuiltIn.
        /// </summary>
        BuiltIn,
        Custom,
        Internal,
    };

    public enum TranscriptPublishType
    {
        /// <summary>
        /// Swf is 0, Html 1 and Png 2, so the default is Swf.
        /// </summary>
        Swf, Html, Png
    }

    /// <summary>
    /// Defines different player size modes.
    /// </summary>
    [Zaldaren.Attributes.LocalizableDescription( typeof( PlayerSizeInfo ) )]
    public enum PlayerSize
    {
        /// <summary>
        /// Scaled is 0 and so the default; Video169 is 3.
        /// </summary>
        Scaled,
        Locked, //size the application to same size as player
        LockedFit, //fits the outline of the content. the application is sized based on initialzed contentSize
        Video169,

    };

    /// <summary>
    /// Defines timer format codes.
    /// </summary>
    [Zaldaren.Attributes.LocalizableDescription( typeof( PlayerTimerFormatInfo ) )]
    public enum PlayerTimerFormat
    {
        /// <summary>
        /// None is 0, so default(PlayerTimerFormat) is None.
        /// </summary>
        None,
        Remaining,
        TotalElapsed,
        Elapsed
    };

    [Zaldaren.Attributes.LocalizableDescription( typeof( RestartResumeInfo ) )]
    public enum RestartResume
    {
        /// <summary>
        /// Prompt is 0, Always 1 and Never 2, and the hidden members follow as 3 to 5; adding
        /// members after ShowDialogUnlessAllQuizzesPassed keeps every existing number.
        /// </summary>
        Prompt,
        Always,
        Never,

        /// <summary>
        /// The names players before version 1 stored; reading such a player upgrades them to
        /// Always, Never and Prompt (PlayerData), and nothing sets them.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        AlwaysLaunchFirstSlide,
        /// <summary>
        /// Browsable(false) hides the member from property grids, but Enum.GetValues and Enum.Parse
        /// still return it, so lists built from GetValues include it unless filtered.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        AlwaysShowResumeDialog,
        [System.ComponentModel.Browsable(false)]
        ShowDialogUnlessAllQuizzesPassed
    }

    /// <summary>
    /// XML stores the lowercase names dark, light and custom; the numeric values are 0, 1 and 2.
    /// </summary>
    public enum PlayerThemeKind
    {
        [System.Xml.Serialization.XmlEnum( "dark" )]
        Dark,
        [System.Xml.Serialization.XmlEnum( "light" )]
        Light,
        [System.Xml.Serialization.XmlEnum( "custom" )]
        Custom,
    }
    /// <summary>
    /// Mixes public and internal constants. Internal ones can be named only within this assembly
    /// and any friend assemblies.
    /// </summary>
    public static class PlayerDataConstants
    {
        /// <summary>
        /// Includes the leading dot, the same form Path.GetExtension returns, so the two can be
        /// compared directly apart from case.
        /// </summary>
        public const string DefaultPlayerExtension = ".xml";
        public const string ControlNameExitTab = "exit";

        public const string ControlNameLogoEnabled = "logo_enabled";
        public const string ControlNameInfoEnabled = "info_enabled";


        public const string ControlNameSideBarOptions = "sidebaroptions";

        public const string ControlNameDefault = "default";

        public const string ControlNameTimeEnabled = "time_enabled";
        //track the only built-in unified themes.
        public const string UnifiedDarkScheme = "Unified Dark";
        public const string UnifiedLightScheme = "Unified Light";
        /// <summary>
        /// Same text as UnifiedDarkScheme, so the default is the dark scheme. Both are separate
        /// literals, so changing one does not change the other.
        /// </summary>
        public const string UnifiedDefaultScheme = "Unified Dark";
        /// <summary>
        /// Kept as a string with a 0x prefix and six hex digits, not as a numeric constant.
        /// </summary>
        public const string UnifiedDefaultAccentRgb = "0xffffff";


        public const string StoryFrame = "StoryFrame";

        /// <summary>
        /// AlignLeft and AlignRight equal SideBarPositionLeft and SideBarPositionRight.
        /// </summary>
        internal const string AlignLeft = "left";
        internal const string AlignRight = "right";
        internal const string ControlNameBottomBarEnabled = "bottombar_enabled";
        internal const string ControlNameLogoUrl = "logo_url";
        internal const string ControlNameHtml5LogoUrl = "html5_logo_url";
        /// <summary>
        /// Values mix snake_case (logo_url), camelCase (logoPlaceholderText, ccOptions,
        /// fullScreenToggle) and run-together lowercase (sidebaroptions), so copy each value
        /// exactly.
        /// </summary>
        internal const string ControlNameLogoPlaceholderText = "logoPlaceholderText";

        public const string LinkLeft = "linkleft";
        public const string LinkRight = "linkright";
        internal const string MenuWrapListItemsOptionName = "wraplistitems";
        internal const string MenuAutoCollapseOptionName = "autocollapse";
        internal const string MenuAutoNumberOptionName = "autonumber";
        internal const string NextButtonTypeOptionName = "next";
        internal const string PreviousButtonTypeOptionName = "previous";
        internal const string SubmitButtonTypeOptionName = "submit";

        /// <summary>
        /// Same value as PlayerColorSchemeProperties.Group_Tabs, just as Settings equals
        /// Group_Settings.
        /// </summary>
        public const string GroupTabs = "tabs";
        internal const string GroupButtonOptions = "buttonoptions";
        internal const string GroupControls = "controls";
        internal const string GroupMenuOptions = "menuoptions";
        internal const string GroupBottomBarOptions = "bottombaroptions";
        /// <summary>
        /// The closed caption option group is ccOptions, a different key from ClosedCaptions
        /// (closed_captions).
        /// </summary>
        internal const string GroupClosedCaptions = "ccOptions";


        //closed captions
        internal const string ClosedCaptions = "closed_captions";
        internal const string Settings = "settings";
        internal const string FullscreenToggle = "fullScreenToggle";
        internal const string PlaybackSpeedControl = "playbackSpeedControl";

        internal const string CourseOptions = "courseOptions";
        /// <summary>
        /// The thumbnail values drop the Course part of the constant names.
        /// </summary>
        internal const string CourseThumbnailEnabled = "thumbnailEnabled";
        internal const string CourseThumbnailDisplayName = "thumbnailDisplayName";
        internal const string CourseThumbnailUrl = "thumbnailUrl";
        internal const string CourseThumbnailFillFrame = "thumbnailFillFrame";

        /// <summary>
        /// Mirror logoAltText and logoAltTextEnabled below, with a thumbnail prefix.
        /// </summary>
        internal const string CourseThumbnailAltText = "thumbnailAltText";
        internal const string CourseThumbnailAltTextEnabled = "thumbnailAltTextEnabled";

        public const string LogoSwfFileName = "logo.swf";
        public const string ControlNameTitleEnabled = "title_enabled";
        public const string ControlNameTitleText = "title_text";
        /// <summary>
        /// The title's localized key is plain "languages", while the logo alt text uses a prefixed
        /// form below.
        /// </summary>
        public const string ControlNameTitleLocalized = "languages";
        public const string ControlNameSideBarEnabled = "sidebar_enabled";
        public const string ControlNameVideoEnabled = "video_enabled";

        public const string ControlNameTimerFormat = "time_format";
        public const string ControlNameElapsedAndTotalTime = "elapsedandtotaltime";
        public const string ControlNameAltText = "logoAltText";
        public const string ControlNameLogoAltTextEnabled = "logoAltTextEnabled";

        /// <summary>
        /// Both values are ControlNameAltText with a suffix: "logoAltText" + "_value" gives
        /// logoAltText_value, and "logoAltText" + "_languages" gives logoAltText_languages.
        /// </summary>
        public const string ControlNameAltTextValue = "logoAltText_value";
        public const string ControlNameAltTextLocalized = "logoAltText_languages";

        /// <summary>
        /// Same values as PlayerProperties.Shape_Width and Shape_Height.
        /// </summary>
        public const string PropertyNameWidth = "width";
        public const string PropertyNameHeight = "height";
        public const string PropertyCheckSum = "checksum";

        public const string MenuFlowOptionName = "flow";
        public const string MenuEnableResultsIconsOptionName = "enableresultsicons";

        /// <summary>
        /// The menu enable results icons default value
        /// </summary>
        public const bool MenuEnableResultsIconsDefaultValue = false;

        /// <summary>
        /// True if the sidebar is wrap the list items by default
        /// </summary>
        public const bool MenuWrapListItemsDefaultValue = false;

        public const string MenuShowToolTipsOptionName = "tooltips";

        /// <summary>
        /// The default for show tool tips
        /// </summary>
        public const bool MenuShowToolTipsDefaultValue = false;

        /// <summary>
        /// True if the sidebar auto collapses by default
        /// </summary>
        public const bool MenuAutoCollapseDefaultValue = false;

        /// <summary>
        /// True to auto number the menu items.
        /// </summary>
        public const bool MenuAutoNumberDefaultValue = false;

        public const string StoryPopupControls = "StoryPopupControls";
        /// <summary>
        /// StoryPopup is a prefix of StoryPopupControls, so a StartsWith test on StoryPopup also
        /// matches the controls name; compare whole names.
        /// </summary>
        public const string StoryPopup = "StoryPopup";
        /// <summary>
        /// Contains a space, unlike the other identifiers here.
        /// </summary>
        public const string DefaultPlayer = "Default Player";

        public const string SideBarClosedOption = "closed";
        public const string SideBarPositionOption = "sidebarpos";
        public const string SideBarPositionByLanguage = "bylanguage";
        public const string SideBarPositionLeft = "left";
        public const string SideBarPositionRight = "right";

        public const string ClosedCaptionsFont = "font";
        public const string ClosedCaptionsSize = "size";
        public const string ClosedCaptionsPlacement = "placement";
        public const string ClosedCaptionsBackgroundColor = "backgroundColor";
        /// <summary>
        /// Foreground colour is stored under plain "color", while background keeps the full
        /// backgroundColor.
        /// </summary>
        public const string ClosedCaptionsForegroundColor = "color";
        public const string ClosedCaptionsText = "text";
        public const string ClosedCaptionsTextShadow = "textShadow";

        public const string SearchOption = "search";
        public const string VolumeOption = "volume";

        public const string OpenSansFontName = "Open Sans";

        public const string LatoFontName = "Lato";



        /// <summary>
        /// These names are capitalized, unlike the lowercase control and option names.
        /// </summary>
        public const string GlossaryTerm = "Term";
        public const string GlossaryDefinition = "Definition";
        public const string PlayerFrameLink = "Link";

        public const string ResourceDescription = "Description";
        public const string ResourceTitle = "Title";

        public const string TextBlockValue = "Value";

        public const string FrameDotSwf = "frame.swf";

        public const string ExitTrigger = "ExitTrigger";

        /// <summary>
        /// "readonly" is a prefix of "readonlyOnce", so StartsWith or Contains on readonly matches
        /// both options.
        /// </summary>
        public const string ControlOptionSeekbarReadonly = "readonly";
        public const string ControlOptionSeekbarReadonlyOnce = "readonlyOnce";

        /// <summary>
        /// loopPresentation is camelCase, while the two level options are all lowercase.
        /// </summary>
        public const string MenuOptionLoopPresentation = "loopPresentation";
        public const string MenuOptionLevelBehavior = "levelbehavior";
        public const string MenuOptionLevelRestriction = "levelrestriction";

        public const string BooleanType = "boolean";
    }

    /// <summary>
    /// Default on/off states for navigation controls. Seven are true (logo, outline, resources,
    /// features, volume, accessibility settings, closed captions) and the other nine are false.
    /// </summary>
    public static class SlideNavigationDataConstants
    {
        public const string FeaturesControlName = "features";
        public const bool ControlNameSeekbarDefault = false;
        public const bool ControlNameLogoDefault = true;
        public const bool ControlNameReplayDefault = false;
        public const bool ControlNamePlayPauseDefault = false;
        public const bool ControlNameOutlineDefault = true;
        public const bool ControlNameResourcesDefault = true;
        public const bool ControlNameGlossaryDefault = false;
        public const bool ControlNameTranscriptDefault = false;
        public const bool ControlNameFeaturesDefault = true;
        public const bool ControlNameVolumeDefault = true;
        public const bool ControlNameAccessibilitySettingsDefault = true;
        public const bool ControlNameClosedCaptionsDefault = true;
        public const bool ControlNameSearchDefault = false;
        public const bool ControlNameLightboxCloseButtonDefault = false;
        public const bool ControlNameFullscreenToggleButtonDefault = false;
        public const bool ControlNamePlaybackSpeedButtonDefault = false;
    }

    /// <summary>
    /// Entire contents of glossary being imported.
    /// </summary>
    internal enum PlayerGlossaryTermMergeReplaceMode
    {
        /// <summary>
        /// Append is 0 and so the default mode; ReplaceAll is 1.
        /// </summary>
        Append,
        ReplaceAll
    }

    internal enum PlayerGlossaryImportStatusCode
    {
        /// <summary>
        /// Success is 0, so a field of this type that is never assigned reads as Success.
        /// </summary>
        Success,
        BadData,
        ImportFailed
    }
}
