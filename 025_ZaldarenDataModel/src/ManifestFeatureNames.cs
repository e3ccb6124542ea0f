/*
 * String constants naming manifest features. As const fields, their values are copied into each
 * referencing assembly at compile time, so a changed value reaches those assemblies only after
 * they are rebuilt. Renaming a constant is harmless, but changing its string changes every
 * comparison made with it. Several constant names differ from their strings, and some features
 * have a series of strings told apart by a numeric suffix.
 */
namespace Zaldaren.DataModel
{
    public static class ManifestFeatureNames
    {
        /// <summary>
        /// The 2 suffix sits only in the value. This unsuffixed constant holds
        /// CombinedResultVariables2, while CombinedResultVariablesBeta holds the bare name.
        /// </summary>
        public const string CombinedResultVariables = "CombinedResultVariables2"; // New feature name after legacy variations
        public const string CombinedResultVariablesBeta = "CombinedResultVariables"; // The original feature name that is now legacy
        public const string AccessibilityVariables = "AccessibilityVariables";
        public const string SoundCompressionOption = "SoundCompressionOption";

        /// <summary>
        /// As with CombinedResultVariables, the unsuffixed constant name InsertSvgPicture maps to
        /// the suffixed string, and the bare string sits under this longer name.
        /// </summary>
        public const string InsertSvgPictureFromBeforeU53 = "InsertSvgPicture"; //Feature name pre-closed beta for U53
        public const string InsertSvgPicture = "InsertSvgPicture2"; // New feature name after closed beta for U53
        public const string CharacterAsset = "CharacterAsset";
        public const string Tables = "Tables";
        public const string RoundedCorners = "RoundedCorners";
        public const string CustomTextStyles = "CustomTextStyles";
        public const string TextStyles = "TextStyles";
        public const string PlaceholderParagraphFormatting = "PlaceholderParagraphFormatting";
        public const string TextStyleHyperlinks = "TextStyleHyperlinks";
        public const string ModernButtonStyle = "ModernButtonStyle";
        /// <summary>
        /// Three text scrolling strings exist side by side. This constant holds the bare
        /// TextScrolling, the next holds TextScrolling2, and ToggleableTextScrolling below holds
        /// TextScrolling3. They are three distinct strings.
        /// </summary>
        public const string TextScrollingHotfix = "TextScrolling";
        public const string TextScrolling = "TextScrolling2";
        public const string ClosedCaptions = "ClosedCaptions";
        public const string ClosedCaptionsVariable = "ClosedCaptionsVariable";
        public const string ChevronIcons = "ChevronIcons";
        public const string NotesTextStyles = "NotesTextStyles";
        public const string VideoPlayerControlTheme = "VideoPlayerControlTheme";
        /// <summary>
        /// The constant name and its string differ: RandomNumberVariable holds RandomVariables, so
        /// match stored data by the string.
        /// </summary>
        public const string RandomNumberVariable = "RandomVariables";
        public const string BackgroundAudioTriggers = "BackgroundAudioTriggers";
        public const string BackgroundAudio = "BackgroundAudio";
        public const string UseNewFontScaling = "UseNewFontScaling";
        public const string FullScreenModeVariable = "FullScreenModeVariable";
        public const string SidebarPositionByLanguage = "SidebarPositionByLanguage";
        /// <summary>
        /// MediaLibrary and MediaLibraryCharacterMap are separate features even though one string
        /// begins with the other, so exact-match lookups keep them apart.
        /// </summary>
        public const string MediaLibrary = "MediaLibrary";
        public const string MediaLibraryCharacterMap = "MediaLibraryCharacterMap";
        public const string AiAudio = "AiAudio";
        /// <summary>
        /// These two translation constants hold MultiLanguageSupport and MultiLanguageMediaSupport,
        /// strings that share no words with their constant names.
        /// </summary>
        public const string AiCourseTranslation = "MultiLanguageSupport";
        public const string AiCourseTranslationMedia = "MultiLanguageMediaSupport";
        public const string CustomShapeName = "CustomShapeName";
        public const string DisabledTriggers = "DisabledTriggers";
        public const string MorphTransition = "MorphTransition";
        public const string TextDirectionByLanguage = "TextDirectionByLanguage";
        public const string LanguageIsRightToLeftVariable = "LanguageIsRightToLeftVariable";
        public const string TextToSpeech = "TextToSpeech";
        public const string XApiSupport = "XApiSupport";
        public const string XApiActorSupport = "XApiActorSupport";
        public const string UseStreamingVideo = "UseStreamingVideo";
        public const string MediaLibraryAccessibility = "MediaLibraryAccessibility";
        public const string MediaLibraryAssetNotes = "MediaLibraryAssetNotes";
        public const string PlayerSizeOption = "PlayerSizeOption";
        public const string BackgroundAudioVolumeVariable = "BackgroundAudioVolumeVariable";
        public const string SuppressedAccessibilityIssues = "SuppressedAccessibilityIssues";
        public const string MultipleQuizTracking = "MultipleQuizTracking";
        public const string ReviewIncorrectOnly = "ReviewIncorrectOnly";
        public const string QuestionCorrectVariable = "QuestionCorrectVariable";
        /// <summary>
        /// The three ThreeSixtyDegree strings are distinct features, and each is recorded on its
        /// own.
        /// </summary>
        public const string ThreeSixtyDegreeImage = "ThreeSixtyDegreeImage";
        public const string ThreeSixtyDegreeLabelButton = "ThreeSixtyDegreeLabelButton";
        public const string ThreeSixtyDegreeProgressExclusion = "ThreeSixtyDegreeProgressExclusion";
        public const string MathExpressions = "MathExpressions";
        public const string UseAlwaysOnReviewLayers = "UseAlwaysOnReviewLayers";
        public const string DisablingLigatures = "DisablingLigatures";
        public const string CompleteCourseTrigger = "CompleteCourseTrigger";
        public const string MarkerScaling = "MarkerScaling";
        public const string WebMSupport = "WebMSupport";
        public const string ToggleStateTrigger = "ToggleStateTrigger";
        public const string SetFocusTriggerAction = "SetFocusTriggerAction";
        public const string QuizReviewIcons = "QuizReviewIcons";
        /// <summary>
        /// Third text scrolling string, after TextScrollingHotfix and TextScrolling above.
        /// </summary>
        public const string ToggleableTextScrolling = "TextScrolling3";
        public const string TriggersSeekTimeline = "TriggersSeekTimeline";
        public const string PrintSlideTrigger = "PrintSlideTrigger";
        public const string ConnectivityCheckSettings = "ConnectivityCheckSettings";
        public const string LayerPresentAsDialog = "LayerPresentAsDialog";
        public const string CustomFeedbackColors = "CustomFeedbackColors";
        public const string FeedbackMasterProperties = "FeedbackMasterProperties";
        public const string ElseTrigger = "ElseTrigger";
        public const string WebObjectScaling = "WebObjectScaling";
        public const string EmphasisAnimations = "EmphasisAnimations";
        public const string ModernPlayer = "ModernPlayer";
        public const string SlideNumbers = "SlideNumbers";
        public const string DisableSkipNavigation = "DisableSkipNavigation";
        /// <summary>
        /// The string keeps a lowercase w, Directwrite, unlike the constant name. Comparisons treat
        /// the two spellings as different unless a case-insensitive comparer is used.
        /// </summary>
        public const string DirectWrite = "Directwrite";
        public const string LrsSupport = "LrsSupport";
        public const string RevisitQuestionNavigationOption = "RevisitQuestionNavigationOption";
    }
}
