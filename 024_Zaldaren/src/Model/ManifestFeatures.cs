using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Zaldaren.Configuration;
namespace Zaldaren.Model;

using Resources = Zaldaren.Properties.Resources;

/// <summary>
/// The features a project file's manifest names. A feature that needs a product feature (the
/// multi-language ones need Localization) is available only while that feature is, and counts as
/// fixable: a file that needs it opens once the product feature is had.
/// </summary>
public static class ManifestFeatures
{
    private static readonly HashSet<string> gatedFeatureNames = new();

    /// <summary>
    /// The description keys of the features whose key is not their field's name plus "Feature".
    /// </summary>
    private static readonly Dictionary<string, string> descriptionKeys = new()
    {
        [nameof(AiAvatars)] = nameof(Resources.AiAvatarFeature),
        [nameof(MathExpressions)] = nameof(Resources.MathExpressionFeature),
        [nameof(UseStreamingVideo)] = nameof(Resources.StreamingVideoFeature),
        [nameof(XSocialIcon)] = nameof(Resources.XIconFeature),
    };

    public static readonly ManifestFeature AccessibilityVariables = new("AccessibilityVariables");
    public static readonly ManifestFeature AiAudio = new("AiAudio");
    public static readonly ManifestFeature AiAvatars = new("AiAvatars");
    public static readonly ManifestFeature AiReferences = new("AiReferences");
    public static readonly ManifestFeature BackgroundAudio = new("BackgroundAudio");
    public static readonly ManifestFeature BackgroundAudioVolumeVariable = new("BackgroundAudioVolumeVariable");
    public static readonly ManifestFeature CharacterAsset = new("CharacterAsset");
    public static readonly ManifestFeature ChevronIcons = new("ChevronIcons");
    public static readonly ManifestFeature ClosedCaptions = new("ClosedCaptions");
    public static readonly ManifestFeature ClosedCaptionsVariable = new("ClosedCaptionsVariable");
    public static readonly ManifestFeature CombinedResultVariables = new("CombinedResultVariables2");
    public static readonly ManifestFeature ConnectivityCheckSettings = new("ConnectivityCheckSettings");
    public static readonly ManifestFeature CustomFeedbackColors = new("CustomFeedbackColors");
    public static readonly ManifestFeature CustomShapeName = new("CustomShapeName");
    public static readonly ManifestFeature CustomTextStyles = new("CustomTextStyles");
    public static readonly ManifestFeature DirectWrite = new("Directwrite");
    public static readonly ManifestFeature DisableSkipNavigation = new("DisableSkipNavigation");
    public static readonly ManifestFeature EmphasisAnimations = new("EmphasisAnimations");
    public static readonly ManifestFeature FeedbackMasterProperties = new("FeedbackMasterProperties");
    public static readonly ManifestFeature FullScreenModeVariable = new("FullScreenModeVariable");
    public static readonly ManifestFeature InsertSvgPicture = new("InsertSvgPicture2");
    public static readonly ManifestFeature LanguageIsRightToLeftVariable = new("LanguageIsRightToLeftVariable");
    public static readonly ManifestFeature LayerPresentAsDialog = new("LayerPresentAsDialog");
    public static readonly ManifestFeature LocalizationPlayerStrings = new("LocalizationPlayerStrings");
    public static readonly ManifestFeature LrsSupport = new("LrsSupport");
    public static readonly ManifestFeature MarkerScaling = new("MarkerScaling");
    public static readonly ManifestFeature MathExpressions = new("MathExpressions");
    public static readonly ManifestFeature MediaLibraryCharacterMap = new("MediaLibraryCharacterMap");
    public static readonly ManifestFeature MergedShapes = new("MergedShapes");
    public static readonly ManifestFeature ModernPlayer = new("ModernPlayer");
    public static readonly ManifestFeature MultiGlossarySupport = new("MultiGlossarySupport");
    public static readonly ManifestFeature MultiLanguageMediaSupport = Gated("MultiLanguageMediaSupport", Features.Localization);
    public static readonly ManifestFeature MultiLanguageParagraphSupport = Gated("MultiLanguageParagraphSupport", Features.Localization);
    public static readonly ManifestFeature MultiLanguageResourceSupport = Gated("MultiLanguageResourceSupport", Features.Localization);
    public static readonly ManifestFeature MultiLanguageSupport = Gated("MultiLanguageSupport", Features.Localization);
    public static readonly ManifestFeature MultiLanguageTimelineSupport = Gated("MultiLanguageTimelineSupport", Features.Localization);
    public static readonly ManifestFeature MultiLanguageVideoDubbingSupport = Gated("MultiLanguageVideoDubbingSupport", Features.Localization);
    public static readonly ManifestFeature MultiLanguageVideoSupport = Gated("MultiLanguageVideoSupport", Features.Localization);
    public static readonly ManifestFeature MultipleQuizTracking = new("MultipleQuizTracking");
    public static readonly ManifestFeature NewEmphasisAnimations = new("NewEmphasisAnimations");
    public static readonly ManifestFeature NotesTextStyles = new("NotesTextStyles");
    public static readonly ManifestFeature Object3d = new("Object3d");
    public static readonly ManifestFeature PlaceholderParagraphFormatting = new("PlaceholderParagraphFormatting");
    public static readonly ManifestFeature PlayerSizeOption = new("PlayerSizeOption");
    public static readonly ManifestFeature PrintSlideTrigger = new("PrintSlideTrigger");
    public static readonly ManifestFeature QuestionCorrectVariable = new("QuestionCorrectVariable");
    public static readonly ManifestFeature QuizReviewIcons = new("QuizReviewIcons");
    public static readonly ManifestFeature ReviewIncorrectOnly = new("ReviewIncorrectOnly");
    public static readonly ManifestFeature RevisitQuestionNavigationOption = new("RevisitQuestionNavigationOption");
    public static readonly ManifestFeature RoundUpScorePercent = new("RoundUpScorePercent");
    public static readonly ManifestFeature RoundedCorners = new("RoundedCorners");
    public static readonly ManifestFeature SidebarPositionByLanguage = new("SidebarPositionByLanguage");
    public static readonly ManifestFeature SuppressedAccessibilityIssues = new("SuppressedAccessibilityIssues");
    public static readonly ManifestFeature Tables = new("Tables");
    public static readonly ManifestFeature TextDirectionByLanguage = new("TextDirectionByLanguage");
    public static readonly ManifestFeature TextScrolling = new("TextScrolling2");
    public static readonly ManifestFeature TextStyles = new("TextStyles");
    public static readonly ManifestFeature TextToSpeech = new("TextToSpeech");
    public static readonly ManifestFeature ThreeSixtyDegreeImage = new("ThreeSixtyDegreeImage");
    public static readonly ManifestFeature ToggleableTextScrolling = new("TextScrolling3");
    public static readonly ManifestFeature TriggersSeekTimeline = new("TriggersSeekTimeline");
    public static readonly ManifestFeature UseNewFontScaling = new("UseNewFontScaling");
    public static readonly ManifestFeature UseStreamingVideo = new("UseStreamingVideo");
    public static readonly ManifestFeature VideoPlayerControlTheme = new("VideoPlayerControlTheme");
    public static readonly ManifestFeature VideoPlayerPauseOnClickSetting = new("VideoPlayerPauseOnClickSetting");
    public static readonly ManifestFeature WebMSupport = new("WebMSupport");
    public static readonly ManifestFeature XApiActorSupport = new("XApiActorSupport");
    public static readonly ManifestFeature XSocialIcon = new("XSocialIcon");

    private static IReadOnlyList<string>? availableFeatureNames;

    /// <summary>
    /// The names of the features available now; kept until ClearAvailableFeatureNamesCache.
    /// </summary>
    public static IEnumerable<string> AvailableFeatureNames =>
        availableFeatureNames ??= All.Where(entry => entry.Feature.IsAvailable).Select(entry => entry.Feature.FeatureName).ToList();

    public static void ClearAvailableFeatureNamesCache() => availableFeatureNames = null;

    /// <summary>
    /// The feature's localized description; a name with no description gives the name itself.
    /// </summary>
    public static string GetDescription(string featureName, CultureInfo culture)
    {
        var fieldName = All.FirstOrDefault(entry => entry.Feature.FeatureName == featureName).Field ?? featureName;
        var key = descriptionKeys.TryGetValue(fieldName, out var named) ? named : fieldName + "Feature";
        return Resources.ResourceManager.GetString(key, culture) ?? featureName;
    }

    public static bool IsFixable(string featureName) => gatedFeatureNames.Contains(featureName);

    private static IEnumerable<(string Field, ManifestFeature Feature)> All =>
        typeof(ManifestFeatures).GetFields(BindingFlags.Public | BindingFlags.Static)
            .Where(info => info.FieldType == typeof(ManifestFeature))
            .Select(info => (info.Name, (ManifestFeature)info.GetValue(null)));

    private static ManifestFeature Gated(string featureName, IFeature requiredFeature)
    {
        gatedFeatureNames.Add(featureName);
        return new ManifestFeature(featureName, requiredFeature);
    }
}
