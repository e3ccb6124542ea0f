namespace ElbeLia.Properties;

/// <summary>
///   A strongly-typed resource class, for looking up localized strings, etc.
/// </summary>
public partial class Resources
{

    public static string TranslationToastUpdatesLayoutIssues
    {
        get
        {
            return ResourceManager.GetString("TranslationToastUpdatesLayoutIssues", resourceCulture);
        }
    }

    public static string TranslationToastUpdatesPartial
    {
        get
        {
            return ResourceManager.GetString("TranslationToastUpdatesPartial", resourceCulture);
        }
    }

    public static string TranslationToastViewSummary
    {
        get
        {
            return ResourceManager.GetString("TranslationToastViewSummary", resourceCulture);
        }
    }

    public static string Trigger
    {
        get
        {
            return ResourceManager.GetString("Trigger", resourceCulture);
        }
    }

    public static string TriggerChange
    {
        get
        {
            return ResourceManager.GetString("TriggerChange", resourceCulture);
        }
    }

    public static string Triggers
    {
        get
        {
            return ResourceManager.GetString("Triggers", resourceCulture);
        }
    }

    public static string True
    {
        get
        {
            return ResourceManager.GetString("True", resourceCulture);
        }
    }

    public static string TrueFalse
    {
        get
        {
            return ResourceManager.GetString("TrueFalse", resourceCulture);
        }
    }

    public static string TrueFalseQuestion
    {
        get
        {
            return ResourceManager.GetString("TrueFalseQuestion", resourceCulture);
        }
    }

    public static string TrueFalseQuestionMustHaveTwoAnswersSpecified
    {
        get
        {
            return ResourceManager.GetString("TrueFalseQuestionMustHaveTwoAnswersSpecified", resourceCulture);
        }
    }

    public static string TruncatedFormatString
    {
        get
        {
            return ResourceManager.GetString("TruncatedFormatString", resourceCulture);
        }
    }

    public static string TryModeOptions
    {
        get
        {
            return ResourceManager.GetString("TryModeOptions", resourceCulture);
        }
    }

    public static string TryModeSteps
    {
        get
        {
            return ResourceManager.GetString("TryModeSteps", resourceCulture);
        }
    }

    public static string TryScene
    {
        get
        {
            return ResourceManager.GetString("TryScene", resourceCulture);
        }
    }

    public static string TrySlideOptions
    {
        get
        {
            return ResourceManager.GetString("TrySlideOptions", resourceCulture);
        }
    }

    public static string Unassigned
    {
        get
        {
            return ResourceManager.GetString("Unassigned", resourceCulture);
        }
    }

    public static string Undo
    {
        get
        {
            return ResourceManager.GetString("Undo", resourceCulture);
        }
    }

    public static string UndoLast
    {
        get
        {
            return ResourceManager.GetString("UndoLast", resourceCulture);
        }
    }

    public static string UndoToolTip
    {
        get
        {
            return ResourceManager.GetString("UndoToolTip", resourceCulture);
        }
    }

    public static string UndoX
    {
        get
        {
            return ResourceManager.GetString("UndoX", resourceCulture);
        }
    }

    public static string UnexpectedErrorPublishingToMp4
    {
        get
        {
            return ResourceManager.GetString("UnexpectedErrorPublishingToMp4", resourceCulture);
        }
    }

    public static string UnexpectedErrorWhileImportingQuestions
    {
        get
        {
            return ResourceManager.GetString("UnexpectedErrorWhileImportingQuestions", resourceCulture);
        }
    }

    public static string UnknownAuthor
    {
        get
        {
            return ResourceManager.GetString("UnknownAuthor", resourceCulture);
        }
    }

    public static string UnknownInput
    {
        get
        {
            return ResourceManager.GetString("UnknownInput", resourceCulture);
        }
    }

    public static string UnknownQuestionType
    {
        get
        {
            return ResourceManager.GetString("UnknownQuestionType", resourceCulture);
        }
    }

    public static string UnlimitedAttemptsPermitted
    {
        get
        {
            return ResourceManager.GetString("UnlimitedAttemptsPermitted", resourceCulture);
        }
    }

    public static string UnlinkAudio
    {
        get
        {
            return ResourceManager.GetString("UnlinkAudio", resourceCulture);
        }
    }

    public static string UnsupportedSourceLanguageTooltip
    {
        get
        {
            return ResourceManager.GetString("UnsupportedSourceLanguageTooltip", resourceCulture);
        }
    }

    public static string UpdateAvailablePersistentNotificationText
    {
        get
        {
            return ResourceManager.GetString("UpdateAvailablePersistentNotificationText", resourceCulture);
        }
    }

    public static string UpdateAvailableToastActionText
    {
        get
        {
            return ResourceManager.GetString("UpdateAvailableToastActionText", resourceCulture);
        }
    }

    public static string UpdateAvailableToastNotificationText
    {
        get
        {
            return ResourceManager.GetString("UpdateAvailableToastNotificationText", resourceCulture);
        }
    }

    public static string UpdateColon
    {
        get
        {
            return ResourceManager.GetString("UpdateColon", resourceCulture);
        }
    }

    public static string UpdateNow
    {
        get
        {
            return ResourceManager.GetString("UpdateNow", resourceCulture);
        }
    }

    public static string UpdateOnClose
    {
        get
        {
            return ResourceManager.GetString("UpdateOnClose", resourceCulture);
        }
    }

    public static string UpdateRequiredForLinkMessage
    {
        get
        {
            return ResourceManager.GetString("UpdateRequiredForLinkMessage", resourceCulture);
        }
    }

    public static string UpdateResultSlideOptions
    {
        get
        {
            return ResourceManager.GetString("UpdateResultSlideOptions", resourceCulture);
        }
    }

    public static string UpdateScale
    {
        get
        {
            return ResourceManager.GetString("UpdateScale", resourceCulture);
        }
    }

    public static string UpdateSlideLayerPropertiesHistoryTransactionName
    {
        get
        {
            return ResourceManager.GetString("UpdateSlideLayerPropertiesHistoryTransactionName", resourceCulture);
        }
    }

    public static string UpdateTranslations
    {
        get
        {
            return ResourceManager.GetString("UpdateTranslations", resourceCulture);
        }
    }

    public static string UpdateTranslationsSourceContentRequiredMessage
    {
        get
        {
            return ResourceManager.GetString("UpdateTranslationsSourceContentRequiredMessage", resourceCulture);
        }
    }

    public static string UpgradingQuiz
    {
        get
        {
            return ResourceManager.GetString("UpgradingQuiz", resourceCulture);
        }
    }

    public static string UploadingDotDotDot
    {
        get
        {
            return ResourceManager.GetString("UploadingDotDotDot", resourceCulture);
        }
    }

    public static string UploadingYourNewTeamSlides
    {
        get
        {
            return ResourceManager.GetString("UploadingYourNewTeamSlides", resourceCulture);
        }
    }

    public static string UserMaySkip
    {
        get
        {
            return ResourceManager.GetString("UserMaySkip", resourceCulture);
        }
    }

    public static string UserMaySkipToolTip
    {
        get
        {
            return ResourceManager.GetString("UserMaySkipToolTip", resourceCulture);
        }
    }

    public static string UserMustAnswer
    {
        get
        {
            return ResourceManager.GetString("UserMustAnswer", resourceCulture);
        }
    }

    public static string UserPoints
    {
        get
        {
            return ResourceManager.GetString("UserPoints", resourceCulture);
        }
    }

    public static string UserPointsToolTip
    {
        get
        {
            return ResourceManager.GetString("UserPointsToolTip", resourceCulture);
        }
    }

    public static string UserScorePercent
    {
        get
        {
            return ResourceManager.GetString("UserScorePercent", resourceCulture);
        }
    }

    public static string UserScorePercentToolTip
    {
        get
        {
            return ResourceManager.GetString("UserScorePercentToolTip", resourceCulture);
        }
    }

    public static string ValidateSlideTitles
    {
        get
        {
            return ResourceManager.GetString("ValidateSlideTitles", resourceCulture);
        }
    }

    public static string ValidatingDotDotDot
    {
        get
        {
            return ResourceManager.GetString("ValidatingDotDotDot", resourceCulture);
        }
    }

    public static string ValidationCorrectChoiceMessage
    {
        get
        {
            return ResourceManager.GetString("ValidationCorrectChoiceMessage", resourceCulture);
        }
    }

    public static string ValidationFailureSlideCountMismatch
    {
        get
        {
            return ResourceManager.GetString("ValidationFailureSlideCountMismatch", resourceCulture);
        }
    }

    public static string ValidationFailureSlideTitlesInconsistent
    {
        get
        {
            return ResourceManager.GetString("ValidationFailureSlideTitlesInconsistent", resourceCulture);
        }
    }

    public static string ValidQuestionMustHaveATitle
    {
        get
        {
            return ResourceManager.GetString("ValidQuestionMustHaveATitle", resourceCulture);
        }
    }

    public static string VariableColon
    {
        get
        {
            return ResourceManager.GetString("VariableColon", resourceCulture);
        }
    }

    public static string Variables
    {
        get
        {
            return ResourceManager.GetString("Variables", resourceCulture);
        }
    }

    public static string VeryFast
    {
        get
        {
            return ResourceManager.GetString("VeryFast", resourceCulture);
        }
    }

    public static string VerySlow
    {
        get
        {
            return ResourceManager.GetString("VerySlow", resourceCulture);
        }
    }

    public static string VideoConverterConversion
    {
        get
        {
            return ResourceManager.GetString("VideoConverterConversion", resourceCulture);
        }
    }

    public static string VideoFromAndFileDotDotDot
    {
        get
        {
            return ResourceManager.GetString("VideoFromAndFileDotDotDot", resourceCulture);
        }
    }

    public static string VideoFromAndWebsiteDotDotDot
    {
        get
        {
            return ResourceManager.GetString("VideoFromAndWebsiteDotDotDot", resourceCulture);
        }
    }

    public static string VideoFromFileToolTip
    {
        get
        {
            return ResourceManager.GetString("VideoFromFileToolTip", resourceCulture);
        }
    }

    public static string VideoFromWebsiteToolTip
    {
        get
        {
            return ResourceManager.GetString("VideoFromWebsiteToolTip", resourceCulture);
        }
    }

    public static string VideoPropertiesToolTip
    {
        get
        {
            return ResourceManager.GetString("VideoPropertiesToolTip", resourceCulture);
        }
    }

    public static string VideoScene
    {
        get
        {
            return ResourceManager.GetString("VideoScene", resourceCulture);
        }
    }

    public static string View
    {
        get
        {
            return ResourceManager.GetString("View", resourceCulture);
        }
    }

    public static string ViewCaptureLog
    {
        get
        {
            return ResourceManager.GetString("ViewCaptureLog", resourceCulture);
        }
    }

    public static string ViewDetails
    {
        get
        {
            return ResourceManager.GetString("ViewDetails", resourceCulture);
        }
    }

    /// <summary>
    ///   Looks up a localized resource of type System.Drawing.Bitmap.
    /// </summary>
    public static System.Drawing.Bitmap ViewedSlides16x16
    {
        get
        {
            object obj = ResourceManager.GetObject("ViewedSlides16x16", resourceCulture);
            return ((global::System.Drawing.Bitmap)(obj));
        }
    }

    public static string ViewLayoutIssues
    {
        get
        {
            return ResourceManager.GetString("ViewLayoutIssues", resourceCulture);
        }
    }

    public static string ViewModeOptions
    {
        get
        {
            return ResourceManager.GetString("ViewModeOptions", resourceCulture);
        }
    }

    public static string ViewModeSteps
    {
        get
        {
            return ResourceManager.GetString("ViewModeSteps", resourceCulture);
        }
    }

    public static string ViewNewLineCaptureLog
    {
        get
        {
            return ResourceManager.GetString("ViewNewLineCaptureLog", resourceCulture);
        }
    }

    public static string ViewProjectLanguages
    {
        get
        {
            return ResourceManager.GetString("ViewProjectLanguages", resourceCulture);
        }
    }

    public static string ViewPublishedContent
    {
        get
        {
            return ResourceManager.GetString("ViewPublishedContent", resourceCulture);
        }
    }

    public static string ViewScene
    {
        get
        {
            return ResourceManager.GetString("ViewScene", resourceCulture);
        }
    }

    public static string ViewSlideOptions
    {
        get
        {
            return ResourceManager.GetString("ViewSlideOptions", resourceCulture);
        }
    }

    public static string WarningSlideNotIncludedInCountsAndMenuTooltip
    {
        get
        {
            return ResourceManager.GetString("WarningSlideNotIncludedInCountsAndMenuTooltip", resourceCulture);
        }
    }

    public static string WarningSlideNotIncludedInCountsToolTip
    {
        get
        {
            return ResourceManager.GetString("WarningSlideNotIncludedInCountsToolTip", resourceCulture);
        }
    }

    public static string WeCouldNotConnect
    {
        get
        {
            return ResourceManager.GetString("WeCouldNotConnect", resourceCulture);
        }
    }

    public static string WhenHovered
    {
        get
        {
            return ResourceManager.GetString("WhenHovered", resourceCulture);
        }
    }

    public static string WhichWord
    {
        get
        {
            return ResourceManager.GetString("WhichWord", resourceCulture);
        }
    }

    public static string WhichWordQuestion
    {
        get
        {
            return ResourceManager.GetString("WhichWordQuestion", resourceCulture);
        }
    }

    public static string Width_colon_
    {
        get
        {
            return ResourceManager.GetString("Width(colon)", resourceCulture);
        }
    }

    public static string WordBank
    {
        get
        {
            return ResourceManager.GetString("WordBank", resourceCulture);
        }
    }

    public static string WordBankQuestion
    {
        get
        {
            return ResourceManager.GetString("WordBankQuestion", resourceCulture);
        }
    }

    public static string WordIncludeAll
    {
        get
        {
            return ResourceManager.GetString("WordIncludeAll", resourceCulture);
        }
    }

    public static string WordIncludeInOrder
    {
        get
        {
            return ResourceManager.GetString("WordIncludeInOrder", resourceCulture);
        }
    }

    public static string WordIncludeRandomly
    {
        get
        {
            return ResourceManager.GetString("WordIncludeRandomly", resourceCulture);
        }
    }

    public static string WordXSlideLayer
    {
        get
        {
            return ResourceManager.GetString("WordXSlideLayer", resourceCulture);
        }
    }

    public static string WpfLayoutIssuesDetectedPlural
    {
        get
        {
            return ResourceManager.GetString("WpfLayoutIssuesDetectedPlural", resourceCulture);
        }
    }

    public static string WpfLayoutIssuesDetectedSingular
    {
        get
        {
            return ResourceManager.GetString("WpfLayoutIssuesDetectedSingular", resourceCulture);
        }
    }

    public static string WpfLayoutIssuesSearching
    {
        get
        {
            return ResourceManager.GetString("WpfLayoutIssuesSearching", resourceCulture);
        }
    }

    public static string WpfTranslationResultPluralSuccessDetail
    {
        get
        {
            return ResourceManager.GetString("WpfTranslationResultPluralSuccessDetail", resourceCulture);
        }
    }

    public static string WpfTranslationResultPluralUpdateDetail
    {
        get
        {
            return ResourceManager.GetString("WpfTranslationResultPluralUpdateDetail", resourceCulture);
        }
    }

    public static string WpfTranslationResultSingularSuccessDetail
    {
        get
        {
            return ResourceManager.GetString("WpfTranslationResultSingularSuccessDetail", resourceCulture);
        }
    }

    public static string WpfTranslationResultSingularUpdateDetail
    {
        get
        {
            return ResourceManager.GetString("WpfTranslationResultSingularUpdateDetail", resourceCulture);
        }
    }

    public static string XAndY
    {
        get
        {
            return ResourceManager.GetString("XAndY", resourceCulture);
        }
    }

    public static string XAttemptsPermitted
    {
        get
        {
            return ResourceManager.GetString("XAttemptsPermitted", resourceCulture);
        }
    }

    public static string XMinutes
    {
        get
        {
            return ResourceManager.GetString("XMinutes", resourceCulture);
        }
    }

    public static string XPercent
    {
        get
        {
            return ResourceManager.GetString("XPercent", resourceCulture);
        }
    }

    public static string You
    {
        get
        {
            return ResourceManager.GetString("You", resourceCulture);
        }
    }

    public static string YouFailed
    {
        get
        {
            return ResourceManager.GetString("YouFailed", resourceCulture);
        }
    }

    public static string YouPassed
    {
        get
        {
            return ResourceManager.GetString("YouPassed", resourceCulture);
        }
    }

    public static string YourPoints
    {
        get
        {
            return ResourceManager.GetString("YourPoints", resourceCulture);
        }
    }

    public static string YourScoreColon
    {
        get
        {
            return ResourceManager.GetString("YourScoreColon", resourceCulture);
        }
    }

    public static string Zoom
    {
        get
        {
            return ResourceManager.GetString("Zoom", resourceCulture);
        }
    }

    public static string ZoomAndPan
    {
        get
        {
            return ResourceManager.GetString("ZoomAndPan", resourceCulture);
        }
    }

    public static string ZoomLocation
    {
        get
        {
            return ResourceManager.GetString("ZoomLocation", resourceCulture);
        }
    }

    public static string ZoomLocationTransactionName
    {
        get
        {
            return ResourceManager.GetString("ZoomLocationTransactionName", resourceCulture);
        }
    }

    public static string ZoomNewLineRegion
    {
        get
        {
            return ResourceManager.GetString("ZoomNewLineRegion", resourceCulture);
        }
    }

    public static string ZoomPanViewLightBox
    {
        get
        {
            return ResourceManager.GetString("ZoomPanViewLightBox", resourceCulture);
        }
    }

    public static string ZoomPanViewWysiwyg
    {
        get
        {
            return ResourceManager.GetString("ZoomPanViewWysiwyg", resourceCulture);
        }
    }

    public static string ZoomTransitionSpeed
    {
        get
        {
            return ResourceManager.GetString("ZoomTransitionSpeed", resourceCulture);
        }
    }
}
