namespace ElbeLia.AI.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElbeLia.AI.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AdditionalDirectionsInputWatermark {
            get {
                return ResourceManager.GetString("AdditionalDirectionsInputWatermark", resourceCulture);
            }
        }
        
        internal static string AfterSummaryText {
            get {
                return ResourceManager.GetString("AfterSummaryText", resourceCulture);
            }
        }
        
        internal static string AiAudioCcGeneratedToolTip {
            get {
                return ResourceManager.GetString("AiAudioCcGeneratedToolTip", resourceCulture);
            }
        }
        
        internal static string AiAudioInsertButtonText {
            get {
                return ResourceManager.GetString("AiAudioInsertButtonText", resourceCulture);
            }
        }
        
        internal static string AiAudioNewTextToSpeechButtonText {
            get {
                return ResourceManager.GetString("AiAudioNewTextToSpeechButtonText", resourceCulture);
            }
        }
        
        internal static string AiAudioPropertyValuePairFormat {
            get {
                return ResourceManager.GetString("AiAudioPropertyValuePairFormat", resourceCulture);
            }
        }
        
        internal static string AiAudioStopGenerating {
            get {
                return ResourceManager.GetString("AiAudioStopGenerating", resourceCulture);
            }
        }
        
        internal static string AiAudioTextToSpeechHeader {
            get {
                return ResourceManager.GetString("AiAudioTextToSpeechHeader", resourceCulture);
            }
        }
        
        internal static string AiAudioTtsPlaceholderText {
            get {
                return ResourceManager.GetString("AiAudioTtsPlaceholderText", resourceCulture);
            }
        }
        
        internal static string AiAudioUnsavedTtsChangesMessage {
            get {
                return ResourceManager.GetString("AiAudioUnsavedTtsChangesMessage", resourceCulture);
            }
        }
        
        internal static string AiAudioUpdateButtonText {
            get {
                return ResourceManager.GetString("AiAudioUpdateButtonText", resourceCulture);
            }
        }
        
        internal static string AiAudioVoicePartlyUnlocalizedWarning {
            get {
                return ResourceManager.GetString("AiAudioVoicePartlyUnlocalizedWarning", resourceCulture);
            }
        }
        
        internal static string AiAudioVoices {
            get {
                return ResourceManager.GetString("AiAudioVoices", resourceCulture);
            }
        }
        
        internal static string AiChatActivityAnalyzingSourceMaterial {
            get {
                return ResourceManager.GetString("AiChatActivityAnalyzingSourceMaterial", resourceCulture);
            }
        }
        
        internal static string AiChatActivityGeneratingQuizQuestions {
            get {
                return ResourceManager.GetString("AiChatActivityGeneratingQuizQuestions", resourceCulture);
            }
        }
        
        internal static string AiChatActivityInsertingAudio {
            get {
                return ResourceManager.GetString("AiChatActivityInsertingAudio", resourceCulture);
            }
        }
        
        internal static string AiChatActivitySearchingDocumentation {
            get {
                return ResourceManager.GetString("AiChatActivitySearchingDocumentation", resourceCulture);
            }
        }
        
        internal static string AiChatActivityThinking {
            get {
                return ResourceManager.GetString("AiChatActivityThinking", resourceCulture);
            }
        }
        
        internal static string AiChatDisabledMessage {
            get {
                return ResourceManager.GetString("AiChatDisabledMessage", resourceCulture);
            }
        }
        
        internal static string AiChatActivityWorking {
            get {
                return ResourceManager.GetString("AiChatActivityWorking", resourceCulture);
            }
        }
        
        internal static string AiChatClearCommands {
            get {
                return ResourceManager.GetString("AiChatClearCommands", resourceCulture);
            }
        }
        
        internal static string AiChatContentFilterError {
            get {
                return ResourceManager.GetString("AiChatContentFilterError", resourceCulture);
            }
        }
        
        internal static string AiChatGenericError {
            get {
                return ResourceManager.GetString("AiChatGenericError", resourceCulture);
            }
        }
        
        internal static string AiChatLengthLimitError {
            get {
                return ResourceManager.GetString("AiChatLengthLimitError", resourceCulture);
            }
        }
        
        internal static string AiChatNavigateLinkTargetNotFound {
            get {
                return ResourceManager.GetString("AiChatNavigateLinkTargetNotFound", resourceCulture);
            }
        }
        
        internal static string AiChatNetworkError {
            get {
                return ResourceManager.GetString("AiChatNetworkError", resourceCulture);
            }
        }
        
        internal static string AiChatPermissionsError {
            get {
                return ResourceManager.GetString("AiChatPermissionsError", resourceCulture);
            }
        }
        
        internal static string AiChatRetriageLimitError {
            get {
                return ResourceManager.GetString("AiChatRetriageLimitError", resourceCulture);
            }
        }
        
        internal static string AiChatRetriageRoutingError {
            get {
                return ResourceManager.GetString("AiChatRetriageRoutingError", resourceCulture);
            }
        }
        
        internal static string AiChatSlidePropertiesLinkTargetNotFound {
            get {
                return ResourceManager.GetString("AiChatSlidePropertiesLinkTargetNotFound", resourceCulture);
            }
        }
        
        internal static string AiChatUnauthorizedError {
            get {
                return ResourceManager.GetString("AiChatUnauthorizedError", resourceCulture);
            }
        }
        
        internal static string AiChatWriterUndoAction {
            get {
                return ResourceManager.GetString("AiChatWriterUndoAction", resourceCulture);
            }
        }
        
        internal static string AiQuizSceneName {
            get {
                return ResourceManager.GetString("AiQuizSceneName", resourceCulture);
            }
        }
        
        internal static string AiSfxSettingsLengthSecond {
            get {
                return ResourceManager.GetString("AiSfxSettingsLengthSecond", resourceCulture);
            }
        }
        
        internal static string AiSfxSettingsLengthSeconds {
            get {
                return ResourceManager.GetString("AiSfxSettingsLengthSeconds", resourceCulture);
            }
        }
        
        internal static string AiTranscriptionBackgroundJobBusyMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobBusyMessage", resourceCulture);
            }
        }
        
        internal static string AiTranscriptionBackgroundJobCancelledMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobCancelledMessage", resourceCulture);
            }
        }
        
        internal static string AiTranscriptionBackgroundJobTimeoutMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobTimeoutMessage", resourceCulture);
            }
        }
        
        internal static string AiTtsEmptyProjectAudiosMessage {
            get {
                return ResourceManager.GetString("AiTtsEmptyProjectAudiosMessage", resourceCulture);
            }
        }
        
        internal static string AiTtsGenerateVoiceover {
            get {
                return ResourceManager.GetString("AiTtsGenerateVoiceover", resourceCulture);
            }
        }
        
        internal static string AiTtsGeneratingButtonText {
            get {
                return ResourceManager.GetString("AiTtsGeneratingButtonText", resourceCulture);
            }
        }
        
        internal static string AiTtsInThisProject {
            get {
                return ResourceManager.GetString("AiTtsInThisProject", resourceCulture);
            }
        }
        
        internal static string AiTtsSimilarityLabel {
            get {
                return ResourceManager.GetString("AiTtsSimilarityLabel", resourceCulture);
            }
        }
        
        internal static string AiTtsSpeakerBoostDisabled {
            get {
                return ResourceManager.GetString("AiTtsSpeakerBoostDisabled", resourceCulture);
            }
        }
        
        internal static string AiTtsSpeakerBoostEnabled {
            get {
                return ResourceManager.GetString("AiTtsSpeakerBoostEnabled", resourceCulture);
            }
        }
        
        internal static string AiTtsSpeakerBoostLabel {
            get {
                return ResourceManager.GetString("AiTtsSpeakerBoostLabel", resourceCulture);
            }
        }
        
        internal static string AiTtsSpeedLabel {
            get {
                return ResourceManager.GetString("AiTtsSpeedLabel", resourceCulture);
            }
        }
        
        internal static string AiTtsStabilityLabel {
            get {
                return ResourceManager.GetString("AiTtsStabilityLabel", resourceCulture);
            }
        }
        
        internal static string AiTtsStyleLabel {
            get {
                return ResourceManager.GetString("AiTtsStyleLabel", resourceCulture);
            }
        }
        
        internal static string AiTtsTextPlaceholder {
            get {
                return ResourceManager.GetString("AiTtsTextPlaceholder", resourceCulture);
            }
        }
        
        internal static string AiTtsUnsupportedLanguage {
            get {
                return ResourceManager.GetString("AiTtsUnsupportedLanguage", resourceCulture);
            }
        }
        
        internal static string AiTtsUnsupportedLanguageTooltip {
            get {
                return ResourceManager.GetString("AiTtsUnsupportedLanguageTooltip", resourceCulture);
            }
        }
        
        internal static string AiVoiceAccentLabel {
            get {
                return ResourceManager.GetString("AiVoiceAccentLabel", resourceCulture);
            }
        }
        
        internal static string AiVoiceAddedByUsersFormat {
            get {
                return ResourceManager.GetString("AiVoiceAddedByUsersFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceAgeFilterAdult {
            get {
                return ResourceManager.GetString("AiVoiceAgeFilterAdult", resourceCulture);
            }
        }
        
        internal static string AiVoiceAgeFilterOlderAdult {
            get {
                return ResourceManager.GetString("AiVoiceAgeFilterOlderAdult", resourceCulture);
            }
        }
        
        internal static string AiVoiceAgeFilterYoungAdult {
            get {
                return ResourceManager.GetString("AiVoiceAgeFilterYoungAdult", resourceCulture);
            }
        }
        
        internal static string AiVoiceAgeLabel {
            get {
                return ResourceManager.GetString("AiVoiceAgeLabel", resourceCulture);
            }
        }
        
        internal static string AiVoiceCategoryPremade {
            get {
                return ResourceManager.GetString("AiVoiceCategoryPremade", resourceCulture);
            }
        }
        
        internal static string AiVoiceCharactersGeneratedFormat {
            get {
                return ResourceManager.GetString("AiVoiceCharactersGeneratedFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceCountBillionsFormat {
            get {
                return ResourceManager.GetString("AiVoiceCountBillionsFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceCountMillionsFormat {
            get {
                return ResourceManager.GetString("AiVoiceCountMillionsFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceCountThousandsFormat {
            get {
                return ResourceManager.GetString("AiVoiceCountThousandsFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceDateAddedFormat {
            get {
                return ResourceManager.GetString("AiVoiceDateAddedFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceGenderFemale {
            get {
                return ResourceManager.GetString("AiVoiceGenderFemale", resourceCulture);
            }
        }
        
        internal static string AiVoiceGenderLabel {
            get {
                return ResourceManager.GetString("AiVoiceGenderLabel", resourceCulture);
            }
        }
        
        internal static string AiVoiceGenderMale {
            get {
                return ResourceManager.GetString("AiVoiceGenderMale", resourceCulture);
            }
        }
        
        internal static string AiVoiceGenderNeutral {
            get {
                return ResourceManager.GetString("AiVoiceGenderNeutral", resourceCulture);
            }
        }
        
        internal static string AiVoiceLanguageLabel {
            get {
                return ResourceManager.GetString("AiVoiceLanguageLabel", resourceCulture);
            }
        }
        
        internal static string AiVoiceFilterAll {
            get {
                return ResourceManager.GetString("AiVoiceFilterAll", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodOver {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodOver", resourceCulture);
            }
        }
        
        internal static string AiTtsModelElevenV4Display {
            get {
                return ResourceManager.GetString("AiTtsModelElevenV4Display", resourceCulture);
            }
        }
        
        internal static string AiTtsModelElevenV4Description {
            get {
                return ResourceManager.GetString("AiTtsModelElevenV4Description", resourceCulture);
            }
        }
        
        internal static string AiTtsModelElevenV3Display {
            get {
                return ResourceManager.GetString("AiTtsModelElevenV3Display", resourceCulture);
            }
        }
        
        internal static string AiTtsModelElevenV3Description {
            get {
                return ResourceManager.GetString("AiTtsModelElevenV3Description", resourceCulture);
            }
        }
        
        internal static string AiTtsModelMultilingualV2Display {
            get {
                return ResourceManager.GetString("AiTtsModelMultilingualV2Display", resourceCulture);
            }
        }
        
        internal static string AiTtsModelMultilingualV2Description {
            get {
                return ResourceManager.GetString("AiTtsModelMultilingualV2Description", resourceCulture);
            }
        }
        
        internal static string AiTtsModelFlashV25Display {
            get {
                return ResourceManager.GetString("AiTtsModelFlashV25Display", resourceCulture);
            }
        }
        
        internal static string AiTtsModelFlashV25Description {
            get {
                return ResourceManager.GetString("AiTtsModelFlashV25Description", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoExpiration {
            get {
                return ResourceManager.GetString("AiVoiceNoExpiration", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoNoticePeriodToolTip {
            get {
                return ResourceManager.GetString("AiVoiceNoNoticePeriodToolTip", resourceCulture);
            }
        }
        
        internal static string AiVoiceNotFoundWarning {
            get {
                return ResourceManager.GetString("AiVoiceNotFoundWarning", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodDescriptionFormat {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodDescriptionFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodInfinityDescription {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodInfinityDescription", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodLabel {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodLabel", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodOneHyphenYear {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodOneHyphenYear", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodOneYear {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodOneYear", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodOneYearDisplay {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodOneYearDisplay", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodToolTipFormat {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodToolTipFormat", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodTwoHyphenYear {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodTwoHyphenYear", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodTwoYears {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodTwoYears", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodTwoYearsDisplay {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodTwoYearsDisplay", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodXDays {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodXDays", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodXDaysDisplay {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodXDaysDisplay", resourceCulture);
            }
        }
        
        internal static string AiVoiceNoticePeriodXHyphenDay {
            get {
                return ResourceManager.GetString("AiVoiceNoticePeriodXHyphenDay", resourceCulture);
            }
        }
        
        internal static string AiVoiceSortLatest {
            get {
                return ResourceManager.GetString("AiVoiceSortLatest", resourceCulture);
            }
        }
        
        internal static string AiVoiceSortMostCharactersGenerated {
            get {
                return ResourceManager.GetString("AiVoiceSortMostCharactersGenerated", resourceCulture);
            }
        }
        
        internal static string AiVoiceSortMostUsed {
            get {
                return ResourceManager.GetString("AiVoiceSortMostUsed", resourceCulture);
            }
        }
        
        internal static string AiVoiceSortTrending {
            get {
                return ResourceManager.GetString("AiVoiceSortTrending", resourceCulture);
            }
        }
        
        internal static string AiVoiceSourceToolTipVoiceLibrary {
            get {
                return ResourceManager.GetString("AiVoiceSourceToolTipVoiceLibrary", resourceCulture);
            }
        }
        
        internal static string AiVoiceTabCommunity {
            get {
                return ResourceManager.GetString("AiVoiceTabCommunity", resourceCulture);
            }
        }
        
        internal static string AiVoiceTabFavorites {
            get {
                return ResourceManager.GetString("AiVoiceTabFavorites", resourceCulture);
            }
        }
        
        internal static string AiVoiceTabLegacy {
            get {
                return ResourceManager.GetString("AiVoiceTabLegacy", resourceCulture);
            }
        }
        
        internal static string AiVoiceTabZaldaren {
            get {
                return ResourceManager.GetString("AiVoiceTabZaldaren", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseAdvertisement {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseAdvertisement", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseCharactersAnimation {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseCharactersAnimation", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseConversational {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseConversational", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseEntertainmentTv {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseEntertainmentTv", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseFilterLabel {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseFilterLabel", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseInformativeEducational {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseInformativeEducational", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseNarrativeStory {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseNarrativeStory", resourceCulture);
            }
        }
        
        internal static string AiVoiceUseCaseSocialMedia {
            get {
                return ResourceManager.GetString("AiVoiceUseCaseSocialMedia", resourceCulture);
            }
        }
        
        internal static string AiVoiceViewFavorites {
            get {
                return ResourceManager.GetString("AiVoiceViewFavorites", resourceCulture);
            }
        }
        
        internal static string AiVoiceViewRecent {
            get {
                return ResourceManager.GetString("AiVoiceViewRecent", resourceCulture);
            }
        }
        
        internal static string AiVoiceViewUsedInThisProject {
            get {
                return ResourceManager.GetString("AiVoiceViewUsedInThisProject", resourceCulture);
            }
        }
        
        internal static string AiVoiceZaldarenAutomationNameFormat {
            get {
                return ResourceManager.GetString("AiVoiceZaldarenAutomationNameFormat", resourceCulture);
            }
        }
        
        internal static string Answers {
            get {
                return ResourceManager.GetString("Answers", resourceCulture);
            }
        }
        
        internal static string AppliedLayoutSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("AppliedLayoutSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string BaseLayer {
            get {
                return ResourceManager.GetString("BaseLayer", resourceCulture);
            }
        }
        
        internal static string BeforeSummaryText {
            get {
                return ResourceManager.GetString("BeforeSummaryText", resourceCulture);
            }
        }
        
        internal static string BeveledMatteWhite {
            get {
                return ResourceManager.GetString("BeveledMatteWhite", resourceCulture);
            }
        }
        
        internal static string CenterShadowRectangle {
            get {
                return ResourceManager.GetString("CenterShadowRectangle", resourceCulture);
            }
        }
        
        internal static string ChangePictureTransactionName {
            get {
                return ResourceManager.GetString("ChangePictureTransactionName", resourceCulture);
            }
        }
        
        internal static string ChatModeContent {
            get {
                return ResourceManager.GetString("ChatModeContent", resourceCulture);
            }
        }
        
        internal static string ChatModeHelp {
            get {
                return ResourceManager.GetString("ChatModeHelp", resourceCulture);
            }
        }
        
        internal static string ChatModeJavaScript {
            get {
                return ResourceManager.GetString("ChatModeJavaScript", resourceCulture);
            }
        }
        
        internal static string ChatModeMedia {
            get {
                return ResourceManager.GetString("ChatModeMedia", resourceCulture);
            }
        }
        
        internal static string ChatModeNormal {
            get {
                return ResourceManager.GetString("ChatModeNormal", resourceCulture);
            }
        }
        
        internal static string ChatModeQuizAndSummary {
            get {
                return ResourceManager.GetString("ChatModeQuizAndSummary", resourceCulture);
            }
        }
        
        internal static string ChatPreviewSlideToolTipFormatString {
            get {
                return ResourceManager.GetString("ChatPreviewSlideToolTipFormatString", resourceCulture);
            }
        }
        
        internal static string ChooseContentDisplayPromptPluralFormatString {
            get {
                return ResourceManager.GetString("ChooseContentDisplayPromptPluralFormatString", resourceCulture);
            }
        }
        
        internal static string ChooseContentDisplayPromptSingle {
            get {
                return ResourceManager.GetString("ChooseContentDisplayPromptSingle", resourceCulture);
            }
        }
        
        internal static string ChooseContentHiddenPromptFormatString {
            get {
                return ResourceManager.GetString("ChooseContentHiddenPromptFormatString", resourceCulture);
            }
        }
        
        internal static string ChooseContentInputWatermark {
            get {
                return ResourceManager.GetString("ChooseContentInputWatermark", resourceCulture);
            }
        }
        
        internal static string ContentGenerationFailed {
            get {
                return ResourceManager.GetString("ContentGenerationFailed", resourceCulture);
            }
        }
        
        internal static string CopiedMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("CopiedMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string CopiedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("CopiedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string CopyLayoutSuccessFormat {
            get {
                return ResourceManager.GetString("CopyLayoutSuccessFormat", resourceCulture);
            }
        }
        
        internal static string CreateLayoutSuccessFormat {
            get {
                return ResourceManager.GetString("CreateLayoutSuccessFormat", resourceCulture);
            }
        }
        
        internal static string CreateMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("CreateMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string CreateMasterSuccessFormat {
            get {
                return ResourceManager.GetString("CreateMasterSuccessFormat", resourceCulture);
            }
        }
        
        internal static string CreateOrUpdateTextToolUndoAction {
            get {
                return ResourceManager.GetString("CreateOrUpdateTextToolUndoAction", resourceCulture);
            }
        }
        
        internal static string CreateScenesGroupedResultTitle {
            get {
                return ResourceManager.GetString("CreateScenesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string CreateSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("CreateSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string CreatingShapeTitle {
            get {
                return ResourceManager.GetString("CreatingShapeTitle", resourceCulture);
            }
        }
        
        internal static string CreatingShapesTitle {
            get {
                return ResourceManager.GetString("CreatingShapesTitle", resourceCulture);
            }
        }
        
        internal static string CreatingTriggerTitle {
            get {
                return ResourceManager.GetString("CreatingTriggerTitle", resourceCulture);
            }
        }
        
        internal static string CreatingTriggersTitle {
            get {
                return ResourceManager.GetString("CreatingTriggersTitle", resourceCulture);
            }
        }
        
        internal static string CustomDesign {
            get {
                return ResourceManager.GetString("CustomDesign", resourceCulture);
            }
        }
        
        internal static string DeleteLayoutSuccessFormat {
            get {
                return ResourceManager.GetString("DeleteLayoutSuccessFormat", resourceCulture);
            }
        }
        
        internal static string DeleteMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("DeleteMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string DeleteMasterSuccessFormat {
            get {
                return ResourceManager.GetString("DeleteMasterSuccessFormat", resourceCulture);
            }
        }
        
        internal static string DeleteScenesGroupedResultTitle {
            get {
                return ResourceManager.GetString("DeleteScenesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string DeleteShapeToolUndoAction {
            get {
                return ResourceManager.GetString("DeleteShapeToolUndoAction", resourceCulture);
            }
        }
        
        internal static string DeletedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("DeletedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string DuplicateLayoutSuccessFormat {
            get {
                return ResourceManager.GetString("DuplicateLayoutSuccessFormat", resourceCulture);
            }
        }
        
        internal static string DuplicateMasterSuccessFormat {
            get {
                return ResourceManager.GetString("DuplicateMasterSuccessFormat", resourceCulture);
            }
        }
        
        internal static string DuplicatedMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("DuplicatedMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string DuplicatedScenesGroupedResultTitle {
            get {
                return ResourceManager.GetString("DuplicatedScenesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string DuplicatedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("DuplicatedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string EditImageErrorNoAttachment {
            get {
                return ResourceManager.GetString("EditImageErrorNoAttachment", resourceCulture);
            }
        }
        
        internal static string EditImageErrorNoPreviousiteration {
            get {
                return ResourceManager.GetString("EditImageErrorNoPreviousiteration", resourceCulture);
            }
        }
        
        internal static string EditImageErrorNoShape {
            get {
                return ResourceManager.GetString("EditImageErrorNoShape", resourceCulture);
            }
        }
        
        internal static string EditThemeColorsButtonText {
            get {
                return ResourceManager.GetString("EditThemeColorsButtonText", resourceCulture);
            }
        }
        
        internal static string EditThemeColorsButtonToolTip {
            get {
                return ResourceManager.GetString("EditThemeColorsButtonToolTip", resourceCulture);
            }
        }
        
        internal static string EditTriggerToolCreatedTitle {
            get {
                return ResourceManager.GetString("EditTriggerToolCreatedTitle", resourceCulture);
            }
        }
        
        internal static string EditTriggerToolDeletedTitle {
            get {
                return ResourceManager.GetString("EditTriggerToolDeletedTitle", resourceCulture);
            }
        }
        
        internal static string EditTriggerToolUndoAction {
            get {
                return ResourceManager.GetString("EditTriggerToolUndoAction", resourceCulture);
            }
        }
        
        internal static string EditTriggerToolUpdatedTitle {
            get {
                return ResourceManager.GetString("EditTriggerToolUpdatedTitle", resourceCulture);
            }
        }
        
        internal static string EditingTriggerTitle {
            get {
                return ResourceManager.GetString("EditingTriggerTitle", resourceCulture);
            }
        }
        
        internal static string EditingTriggersTitle {
            get {
                return ResourceManager.GetString("EditingTriggersTitle", resourceCulture);
            }
        }
        
        internal static string ExamplePromptSomeIdeasButtonText {
            get {
                return ResourceManager.GetString("ExamplePromptSomeIdeasButtonText", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsMoreIdeasButtonText {
            get {
                return ResourceManager.GetString("ExamplePromptsMoreIdeasButtonText", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsMoreIdeasDisplayPrompt {
            get {
                return ResourceManager.GetString("ExamplePromptsMoreIdeasDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsMoreIdeasHiddenPrompt {
            get {
                return ResourceManager.GetString("ExamplePromptsMoreIdeasHiddenPrompt", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsSomeIdeasDisplayPrompt {
            get {
                return ResourceManager.GetString("ExamplePromptsSomeIdeasDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsSomeIdeasHiddenPrompt {
            get {
                return ResourceManager.GetString("ExamplePromptsSomeIdeasHiddenPrompt", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsWhatsNewDisplayPrompt {
            get {
                return ResourceManager.GetString("ExamplePromptsWhatsNewDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string ExamplePromptsWhatsNewHiddenPrompt {
            get {
                return ResourceManager.GetString("ExamplePromptsWhatsNewHiddenPrompt", resourceCulture);
            }
        }
        
        internal static string FeedbackCorrect {
            get {
                return ResourceManager.GetString("FeedbackCorrect", resourceCulture);
            }
        }
        
        internal static string FeedbackInorrect {
            get {
                return ResourceManager.GetString("FeedbackInorrect", resourceCulture);
            }
        }
        
        internal static string FindReferencesDetailFormat {
            get {
                return ResourceManager.GetString("FindReferencesDetailFormat", resourceCulture);
            }
        }
        
        internal static string FindReferencesLayerNameTitle {
            get {
                return ResourceManager.GetString("FindReferencesLayerNameTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesLayoutNameTitle {
            get {
                return ResourceManager.GetString("FindReferencesLayoutNameTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesMasterNameTitle {
            get {
                return ResourceManager.GetString("FindReferencesMasterNameTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesNoMatches {
            get {
                return ResourceManager.GetString("FindReferencesNoMatches", resourceCulture);
            }
        }
        
        internal static string FindReferencesPlaceMatchCountFormat {
            get {
                return ResourceManager.GetString("FindReferencesPlaceMatchCountFormat", resourceCulture);
            }
        }
        
        internal static string FindReferencesRelatedOnlySummaryFormat {
            get {
                return ResourceManager.GetString("FindReferencesRelatedOnlySummaryFormat", resourceCulture);
            }
        }
        
        internal static string FindReferencesSceneNameTitle {
            get {
                return ResourceManager.GetString("FindReferencesSceneNameTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesSlideNameTitle {
            get {
                return ResourceManager.GetString("FindReferencesSlideNameTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesSlideNotesTitle {
            get {
                return ResourceManager.GetString("FindReferencesSlideNotesTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesStateTextLabelFormat {
            get {
                return ResourceManager.GetString("FindReferencesStateTextLabelFormat", resourceCulture);
            }
        }
        
        internal static string FindReferencesSummaryFormat {
            get {
                return ResourceManager.GetString("FindReferencesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string FindReferencesToolViewTitle {
            get {
                return ResourceManager.GetString("FindReferencesToolViewTitle", resourceCulture);
            }
        }
        
        internal static string FindReferencesTruncatedSummaryFormat {
            get {
                return ResourceManager.GetString("FindReferencesTruncatedSummaryFormat", resourceCulture);
            }
        }
        
        internal static string GenerateAiQuestionButtonText {
            get {
                return ResourceManager.GetString("GenerateAiQuestionButtonText", resourceCulture);
            }
        }
        
        internal static string GenerateAiQuizButtonText {
            get {
                return ResourceManager.GetString("GenerateAiQuizButtonText", resourceCulture);
            }
        }
        
        internal static string GenerateAiSummaryButtonText {
            get {
                return ResourceManager.GetString("GenerateAiSummaryButtonText", resourceCulture);
            }
        }
        
        internal static string GenerateAndReplaceQuestionDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateAndReplaceQuestionDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateAndReplaceQuestionHiddenPromptFormatString {
            get {
                return ResourceManager.GetString("GenerateAndReplaceQuestionHiddenPromptFormatString", resourceCulture);
            }
        }
        
        internal static string GenerateImageToolReplaceImageButtonText {
            get {
                return ResourceManager.GetString("GenerateImageToolReplaceImageButtonText", resourceCulture);
            }
        }
        
        internal static string AiImageGenerateError {
            get {
                return ResourceManager.GetString("AiImageGenerateError", resourceCulture);
            }
        }
        
        internal static string GenerateImageToolInsertButtonText {
            get {
                return ResourceManager.GetString("GenerateImageToolInsertButtonText", resourceCulture);
            }
        }
        
        internal static string GenerateImageToolReplaceImageButtonToolTip {
            get {
                return ResourceManager.GetString("GenerateImageToolReplaceImageButtonToolTip", resourceCulture);
            }
        }
        
        internal static string GenerateImageToolInsertButtonToolTip {
            get {
                return ResourceManager.GetString("GenerateImageToolInsertButtonToolTip", resourceCulture);
            }
        }
        
        internal static string GenerateImageDialogAddToMediaLibrary {
            get {
                return ResourceManager.GetString("GenerateImageDialogAddToMediaLibrary", resourceCulture);
            }
        }
        
        internal static string GenerateImageDialogAddedToMediaLibrary {
            get {
                return ResourceManager.GetString("GenerateImageDialogAddedToMediaLibrary", resourceCulture);
            }
        }
        
        internal static string EditImageReplaceSplitMenuOpenButtonToolTip {
            get {
                return ResourceManager.GetString("EditImageReplaceSplitMenuOpenButtonToolTip", resourceCulture);
            }
        }
        
        internal static string AiImageAddedToMediaLibraryToolTip {
            get {
                return ResourceManager.GetString("AiImageAddedToMediaLibraryToolTip", resourceCulture);
            }
        }
        
        internal static string GenerateImageToolDetailsHeader {
            get {
                return ResourceManager.GetString("GenerateImageToolDetailsHeader", resourceCulture);
            }
        }
        
        internal static string GenerateInsertAfterQuestionHiddenPromptFormatString {
            get {
                return ResourceManager.GetString("GenerateInsertAfterQuestionHiddenPromptFormatString", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionAdditionalDirectionsDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateQuestionAdditionalDirectionsDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionAdditionalDirectionsFullMessage {
            get {
                return ResourceManager.GetString("GenerateQuestionAdditionalDirectionsFullMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionAdditionalDirectionsHiddenPrompt {
            get {
                return ResourceManager.GetString("GenerateQuestionAdditionalDirectionsHiddenPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionAdditionalDirectionsShortMessage {
            get {
                return ResourceManager.GetString("GenerateQuestionAdditionalDirectionsShortMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionChooseLayoutFullMessage {
            get {
                return ResourceManager.GetString("GenerateQuestionChooseLayoutFullMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionChooseLayoutFullMessageAfterSlideFormat {
            get {
                return ResourceManager.GetString("GenerateQuestionChooseLayoutFullMessageAfterSlideFormat", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionChooseLayoutQuestionSlideButton {
            get {
                return ResourceManager.GetString("GenerateQuestionChooseLayoutQuestionSlideButton", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionChooseLayoutShortMessage {
            get {
                return ResourceManager.GetString("GenerateQuestionChooseLayoutShortMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateQuestionDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionHiddenPromptFormatString {
            get {
                return ResourceManager.GetString("GenerateQuestionHiddenPromptFormatString", resourceCulture);
            }
        }
        
        internal static string GenerateQuestionyEnterTopicInputWatermark {
            get {
                return ResourceManager.GetString("GenerateQuestionyEnterTopicInputWatermark", resourceCulture);
            }
        }
        
        internal static string GenerateQuizAdditionalDirectionsDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateQuizAdditionalDirectionsDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateQuizAdditionalDirectionsFullMessage {
            get {
                return ResourceManager.GetString("GenerateQuizAdditionalDirectionsFullMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuizAdditionalDirectionsHiddenPrompt {
            get {
                return ResourceManager.GetString("GenerateQuizAdditionalDirectionsHiddenPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateQuizAdditionalDirectionsShortMessage {
            get {
                return ResourceManager.GetString("GenerateQuizAdditionalDirectionsShortMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuizChooseLayoutFullMessage {
            get {
                return ResourceManager.GetString("GenerateQuizChooseLayoutFullMessage", resourceCulture);
            }
        }
        
        internal static string GenerateQuizChooseLayoutHiddenPromptFormatString {
            get {
                return ResourceManager.GetString("GenerateQuizChooseLayoutHiddenPromptFormatString", resourceCulture);
            }
        }
        
        internal static string GenerateQuizChooseLayoutInputWatermark {
            get {
                return ResourceManager.GetString("GenerateQuizChooseLayoutInputWatermark", resourceCulture);
            }
        }
        
        internal static string GenerateQuizChooseLayoutQuestionBankButton {
            get {
                return ResourceManager.GetString("GenerateQuizChooseLayoutQuestionBankButton", resourceCulture);
            }
        }
        
        internal static string GenerateQuizChooseLayoutQuestionSlidesButton {
            get {
                return ResourceManager.GetString("GenerateQuizChooseLayoutQuestionSlidesButton", resourceCulture);
            }
        }
        
        internal static string GenerateQuizChooseLayoutShortMessage {
            get {
                return ResourceManager.GetString("GenerateQuizChooseLayoutShortMessage", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryAdditionalDirectionsDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateSummaryAdditionalDirectionsDisplayPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryAdditionalDirectionsFullMessage {
            get {
                return ResourceManager.GetString("GenerateSummaryAdditionalDirectionsFullMessage", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryAdditionalDirectionsHiddenPrompt {
            get {
                return ResourceManager.GetString("GenerateSummaryAdditionalDirectionsHiddenPrompt", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryAdditionalDirectionsShortMessage {
            get {
                return ResourceManager.GetString("GenerateSummaryAdditionalDirectionsShortMessage", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutBlankSlideButton {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutBlankSlideButton", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutDisplayPromptBlank {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutDisplayPromptBlank", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutDisplayPromptPrebuilt {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutDisplayPromptPrebuilt", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutFullMessage {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutFullMessage", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutHiddenPromptFormatString {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutHiddenPromptFormatString", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutInputWatermark {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutInputWatermark", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutPrebuiltButton {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutPrebuiltButton", resourceCulture);
            }
        }
        
        internal static string GenerateSummaryChooseLayoutShortMessage {
            get {
                return ResourceManager.GetString("GenerateSummaryChooseLayoutShortMessage", resourceCulture);
            }
        }
        
        internal static string GeneratedAiQuestionMessageFormatString {
            get {
                return ResourceManager.GetString("GeneratedAiQuestionMessageFormatString", resourceCulture);
            }
        }
        
        internal static string GeneratedAiQuizMessageFormatString {
            get {
                return ResourceManager.GetString("GeneratedAiQuizMessageFormatString", resourceCulture);
            }
        }
        
        internal static string GeneratedAiSummaryMessageFormatString {
            get {
                return ResourceManager.GetString("GeneratedAiSummaryMessageFormatString", resourceCulture);
            }
        }
        
        internal static string GeneratingAiQuestionMessage {
            get {
                return ResourceManager.GetString("GeneratingAiQuestionMessage", resourceCulture);
            }
        }
        
        internal static string GeneratingAiQuestionPreviewMessage {
            get {
                return ResourceManager.GetString("GeneratingAiQuestionPreviewMessage", resourceCulture);
            }
        }
        
        internal static string GeneratingAiQuizMessage {
            get {
                return ResourceManager.GetString("GeneratingAiQuizMessage", resourceCulture);
            }
        }
        
        internal static string GeneratingAiSummaryMessage {
            get {
                return ResourceManager.GetString("GeneratingAiSummaryMessage", resourceCulture);
            }
        }
        
        internal static string InsertPictureCommandTransactionName {
            get {
                return ResourceManager.GetString("InsertPictureCommandTransactionName", resourceCulture);
            }
        }
        
        internal static string JavaScriptAnimationTitle {
            get {
                return ResourceManager.GetString("JavaScriptAnimationTitle", resourceCulture);
            }
        }
        
        internal static string JavaScriptInteractionTitle {
            get {
                return ResourceManager.GetString("JavaScriptInteractionTitle", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerCopyToolTip {
            get {
                return ResourceManager.GetString("JavaScriptTriggerCopyToolTip", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerCreatedMarkdownFormatString {
            get {
                return ResourceManager.GetString("JavaScriptTriggerCreatedMarkdownFormatString", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerEditButtonText {
            get {
                return ResourceManager.GetString("JavaScriptTriggerEditButtonText", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerPreviewButtonText {
            get {
                return ResourceManager.GetString("JavaScriptTriggerPreviewButtonText", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerRestoreButtonText {
            get {
                return ResourceManager.GetString("JavaScriptTriggerRestoreButtonText", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerRestoreButtonToolTip {
            get {
                return ResourceManager.GetString("JavaScriptTriggerRestoreButtonToolTip", resourceCulture);
            }
        }
        
        internal static string JavaScriptTriggerUpdateddMarkdownFormatString {
            get {
                return ResourceManager.GetString("JavaScriptTriggerUpdateddMarkdownFormatString", resourceCulture);
            }
        }
        
        internal static string JsTriggerToolRestoreUndoAction {
            get {
                return ResourceManager.GetString("JsTriggerToolRestoreUndoAction", resourceCulture);
            }
        }
        
        internal static string JsTriggerToolUndoAction {
            get {
                return ResourceManager.GetString("JsTriggerToolUndoAction", resourceCulture);
            }
        }
        
        internal static string LegacyPanelElseTriggerFormatString {
            get {
                return ResourceManager.GetString("LegacyPanelElseTriggerFormatString", resourceCulture);
            }
        }
        
        internal static string ModerateFrameBlack {
            get {
                return ResourceManager.GetString("ModerateFrameBlack", resourceCulture);
            }
        }
        
        internal static string ModerateFrameWhite {
            get {
                return ResourceManager.GetString("ModerateFrameWhite", resourceCulture);
            }
        }
        
        internal static string ModifiedMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("ModifiedMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string ModifiedScenesGroupedResultTitle {
            get {
                return ResourceManager.GetString("ModifiedScenesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string ModifiedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("ModifiedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string ModifyQuestionMessage {
            get {
                return ResourceManager.GetString("ModifyQuestionMessage", resourceCulture);
            }
        }
        
        internal static string ModifyingShapeTitle {
            get {
                return ResourceManager.GetString("ModifyingShapeTitle", resourceCulture);
            }
        }
        
        internal static string ModifyingShapesTitle {
            get {
                return ResourceManager.GetString("ModifyingShapesTitle", resourceCulture);
            }
        }
        
        internal static string MoveLayoutSuccessFormat {
            get {
                return ResourceManager.GetString("MoveLayoutSuccessFormat", resourceCulture);
            }
        }
        
        internal static string MoveObjectTransactionName {
            get {
                return ResourceManager.GetString("MoveObjectTransactionName", resourceCulture);
            }
        }
        
        internal static string MovedMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("MovedMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string MovedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("MovedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string NameColon {
            get {
                return ResourceManager.GetString("NameColon", resourceCulture);
            }
        }
        
        internal static string NoStyle {
            get {
                return ResourceManager.GetString("NoStyle", resourceCulture);
            }
        }
        
        internal static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        internal static string OnLayerFormatString {
            get {
                return ResourceManager.GetString("OnLayerFormatString", resourceCulture);
            }
        }
        
        internal static string OpenImageGenButtonToolTip {
            get {
                return ResourceManager.GetString("OpenImageGenButtonToolTip", resourceCulture);
            }
        }
        
        internal static string PerspectiveShadowWhite {
            get {
                return ResourceManager.GetString("PerspectiveShadowWhite", resourceCulture);
            }
        }
        
        internal static string ProjectReferenceLinkAccessibleNameFormat {
            get {
                return ResourceManager.GetString("ProjectReferenceLinkAccessibleNameFormat", resourceCulture);
            }
        }
        
        internal static string ProjectReferenceSeeDetailsForFormat {
            get {
                return ResourceManager.GetString("ProjectReferenceSeeDetailsForFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolCreatedVariableSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolCreatedVariableSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolDeletedUnusedVariablesSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolDeletedUnusedVariablesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolDeletedVariableSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolDeletedVariableSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolDetailRandomColon {
            get {
                return ResourceManager.GetString("ProjectVariablesToolDetailRandomColon", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolDetailTypeColon {
            get {
                return ResourceManager.GetString("ProjectVariablesToolDetailTypeColon", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolDetailUsesColon {
            get {
                return ResourceManager.GetString("ProjectVariablesToolDetailUsesColon", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolDetailValueColon {
            get {
                return ResourceManager.GetString("ProjectVariablesToolDetailValueColon", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolListAllVariablesSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolListAllVariablesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolListUnusedAllVariablesSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolListUnusedAllVariablesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolListUnusedVariablesSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolListUnusedVariablesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolListUserVariablesSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolListUserVariablesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolNoUsagesFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolNoUsagesFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolUpdatedVariableSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolUpdatedVariableSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolUsagesSummaryFormat {
            get {
                return ResourceManager.GetString("ProjectVariablesToolUsagesSummaryFormat", resourceCulture);
            }
        }
        
        internal static string ProjectVariablesToolViewTitle {
            get {
                return ResourceManager.GetString("ProjectVariablesToolViewTitle", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilityAttemptsFeedbackNoneFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilityAttemptsFeedbackNoneFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilityAttemptsSurveyFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilityAttemptsSurveyFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilityFeedbackFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilityFeedbackFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilityRequireFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilityRequireFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilityScoreFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilityScoreFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilityShuffleFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilityShuffleFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilitySubmissionHotspotOnlyFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilitySubmissionHotspotOnlyFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsIncompatibilitySubmissionOnKeyPressFormat {
            get {
                return ResourceManager.GetString("QuestionSettingsIncompatibilitySubmissionOnKeyPressFormat", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsTitle {
            get {
                return ResourceManager.GetString("QuestionSettingsTitle", resourceCulture);
            }
        }
        
        internal static string QuestionSettingsUndoTransaction {
            get {
                return ResourceManager.GetString("QuestionSettingsUndoTransaction", resourceCulture);
            }
        }
        
        internal static string QuizAddedToDestinationPrefix {
            get {
                return ResourceManager.GetString("QuizAddedToDestinationPrefix", resourceCulture);
            }
        }
        
        internal static string QuizChangeAnswerAdded {
            get {
                return ResourceManager.GetString("QuizChangeAnswerAdded", resourceCulture);
            }
        }
        
        internal static string QuizChangeAnswerMarkedCorrect {
            get {
                return ResourceManager.GetString("QuizChangeAnswerMarkedCorrect", resourceCulture);
            }
        }
        
        internal static string QuizChangeAnswerMarkedIncorrect {
            get {
                return ResourceManager.GetString("QuizChangeAnswerMarkedIncorrect", resourceCulture);
            }
        }
        
        internal static string QuizChangeAnswerRemoved {
            get {
                return ResourceManager.GetString("QuizChangeAnswerRemoved", resourceCulture);
            }
        }
        
        internal static string QuizChangeAnswerReordered {
            get {
                return ResourceManager.GetString("QuizChangeAnswerReordered", resourceCulture);
            }
        }
        
        internal static string QuizChangeAnswerTextUpdated {
            get {
                return ResourceManager.GetString("QuizChangeAnswerTextUpdated", resourceCulture);
            }
        }
        
        internal static string QuizChangeFeedbackUpdated {
            get {
                return ResourceManager.GetString("QuizChangeFeedbackUpdated", resourceCulture);
            }
        }
        
        internal static string QuizChangeGeneric {
            get {
                return ResourceManager.GetString("QuizChangeGeneric", resourceCulture);
            }
        }
        
        internal static string QuizChangeMatchingPairAdded {
            get {
                return ResourceManager.GetString("QuizChangeMatchingPairAdded", resourceCulture);
            }
        }
        
        internal static string QuizChangeMatchingPairUpdated {
            get {
                return ResourceManager.GetString("QuizChangeMatchingPairUpdated", resourceCulture);
            }
        }
        
        internal static string QuizChangeNumericAnswerAdded {
            get {
                return ResourceManager.GetString("QuizChangeNumericAnswerAdded", resourceCulture);
            }
        }
        
        internal static string QuizChangeNumericAnswerUpdated {
            get {
                return ResourceManager.GetString("QuizChangeNumericAnswerUpdated", resourceCulture);
            }
        }
        
        internal static string QuizChangeQuestionTextUpdated {
            get {
                return ResourceManager.GetString("QuizChangeQuestionTextUpdated", resourceCulture);
            }
        }
        
        internal static string QuizChangeTypeChangedFormat {
            get {
                return ResourceManager.GetString("QuizChangeTypeChangedFormat", resourceCulture);
            }
        }
        
        internal static string QuizCreateQuestionTitle {
            get {
                return ResourceManager.GetString("QuizCreateQuestionTitle", resourceCulture);
            }
        }
        
        internal static string QuizCreateQuestionsTitle {
            get {
                return ResourceManager.GetString("QuizCreateQuestionsTitle", resourceCulture);
            }
        }
        
        internal static string QuizCreatedRowQuestionTypeFormat {
            get {
                return ResourceManager.GetString("QuizCreatedRowQuestionTypeFormat", resourceCulture);
            }
        }
        
        internal static string QuizCreatedRowSourcesLabel {
            get {
                return ResourceManager.GetString("QuizCreatedRowSourcesLabel", resourceCulture);
            }
        }
        
        internal static string QuizEditApplyChangeTypeFormat {
            get {
                return ResourceManager.GetString("QuizEditApplyChangeTypeFormat", resourceCulture);
            }
        }
        
        internal static string QuizEditApplyDelete {
            get {
                return ResourceManager.GetString("QuizEditApplyDelete", resourceCulture);
            }
        }
        
        internal static string QuizEditApplyEdit {
            get {
                return ResourceManager.GetString("QuizEditApplyEdit", resourceCulture);
            }
        }
        
        internal static string QuizEditApplyGeneric {
            get {
                return ResourceManager.GetString("QuizEditApplyGeneric", resourceCulture);
            }
        }
        
        internal static string QuizEditApplyUserMessageFormat {
            get {
                return ResourceManager.GetString("QuizEditApplyUserMessageFormat", resourceCulture);
            }
        }
        
        internal static string QuizEditConflictChangeType {
            get {
                return ResourceManager.GetString("QuizEditConflictChangeType", resourceCulture);
            }
        }
        
        internal static string QuizEditConflictDelete {
            get {
                return ResourceManager.GetString("QuizEditConflictDelete", resourceCulture);
            }
        }
        
        internal static string QuizEditConflictGeneric {
            get {
                return ResourceManager.GetString("QuizEditConflictGeneric", resourceCulture);
            }
        }
        
        internal static string QuizEditDeleteQuestion {
            get {
                return ResourceManager.GetString("QuizEditDeleteQuestion", resourceCulture);
            }
        }
        
        internal static string QuizEditFailureAlreadyThisType {
            get {
                return ResourceManager.GetString("QuizEditFailureAlreadyThisType", resourceCulture);
            }
        }
        
        internal static string QuizEditFailureCouldNotDelete {
            get {
                return ResourceManager.GetString("QuizEditFailureCouldNotDelete", resourceCulture);
            }
        }
        
        internal static string QuizEditFailureCouldNotSave {
            get {
                return ResourceManager.GetString("QuizEditFailureCouldNotSave", resourceCulture);
            }
        }
        
        internal static string QuizEditFailureNoChanges {
            get {
                return ResourceManager.GetString("QuizEditFailureNoChanges", resourceCulture);
            }
        }
        
        internal static string QuizEditFailureNotFound {
            get {
                return ResourceManager.GetString("QuizEditFailureNotFound", resourceCulture);
            }
        }
        
        internal static string QuizEditFailureQualityStandards {
            get {
                return ResourceManager.GetString("QuizEditFailureQualityStandards", resourceCulture);
            }
        }
        
        internal static string QuizEditQuestionTitle {
            get {
                return ResourceManager.GetString("QuizEditQuestionTitle", resourceCulture);
            }
        }
        
        internal static string QuizEditQuestionsTitle {
            get {
                return ResourceManager.GetString("QuizEditQuestionsTitle", resourceCulture);
            }
        }
        
        internal static string QuizEditSkippedEdits {
            get {
                return ResourceManager.GetString("QuizEditSkippedEdits", resourceCulture);
            }
        }
        
        internal static string QuizEditSuccessfulEdits {
            get {
                return ResourceManager.GetString("QuizEditSuccessfulEdits", resourceCulture);
            }
        }
        
        internal static string QuizQuestionDeletedRowTitleFormat {
            get {
                return ResourceManager.GetString("QuizQuestionDeletedRowTitleFormat", resourceCulture);
            }
        }
        
        internal static string QuizQuestionNotEditedRowTitle {
            get {
                return ResourceManager.GetString("QuizQuestionNotEditedRowTitle", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeFillInTheBlank {
            get {
                return ResourceManager.GetString("QuizQuestionTypeFillInTheBlank", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeMatchingDragDrop {
            get {
                return ResourceManager.GetString("QuizQuestionTypeMatchingDragDrop", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeMatchingDropDown {
            get {
                return ResourceManager.GetString("QuizQuestionTypeMatchingDropDown", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeMultipleChoice {
            get {
                return ResourceManager.GetString("QuizQuestionTypeMultipleChoice", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeMultipleResponse {
            get {
                return ResourceManager.GetString("QuizQuestionTypeMultipleResponse", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeNumeric {
            get {
                return ResourceManager.GetString("QuizQuestionTypeNumeric", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeSequenceDragDrop {
            get {
                return ResourceManager.GetString("QuizQuestionTypeSequenceDragDrop", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeSequenceDropDown {
            get {
                return ResourceManager.GetString("QuizQuestionTypeSequenceDropDown", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeTrueFalse {
            get {
                return ResourceManager.GetString("QuizQuestionTypeTrueFalse", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeUnspecified {
            get {
                return ResourceManager.GetString("QuizQuestionTypeUnspecified", resourceCulture);
            }
        }
        
        internal static string QuizQuestionTypeWordBank {
            get {
                return ResourceManager.GetString("QuizQuestionTypeWordBank", resourceCulture);
            }
        }
        
        internal static string ReflectedRectangle {
            get {
                return ResourceManager.GetString("ReflectedRectangle", resourceCulture);
            }
        }
        
        internal static string ReflectedRoundedRectangle {
            get {
                return ResourceManager.GetString("ReflectedRoundedRectangle", resourceCulture);
            }
        }
        
        internal static string RenameLayoutSuccessFormat {
            get {
                return ResourceManager.GetString("RenameLayoutSuccessFormat", resourceCulture);
            }
        }
        
        internal static string RenameMasterSuccessFormat {
            get {
                return ResourceManager.GetString("RenameMasterSuccessFormat", resourceCulture);
            }
        }
        
        internal static string RenamedMasterLayoutsGroupedResultTitle {
            get {
                return ResourceManager.GetString("RenamedMasterLayoutsGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string RenamedScenesGroupedResultTitle {
            get {
                return ResourceManager.GetString("RenamedScenesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string RenamedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("RenamedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string ReorderedScenesGroupedResultTitle {
            get {
                return ResourceManager.GetString("ReorderedScenesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string ReorderedSlidesGroupedResultTitle {
            get {
                return ResourceManager.GetString("ReorderedSlidesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string ReviseQuestionMessage {
            get {
                return ResourceManager.GetString("ReviseQuestionMessage", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightLocationStatusBar {
            get {
                return ResourceManager.GetString("ShowMeHighlightLocationStatusBar", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightLocationTabChunkFormat {
            get {
                return ResourceManager.GetString("ShowMeHighlightLocationTabChunkFormat", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightLocationTabFormat {
            get {
                return ResourceManager.GetString("ShowMeHighlightLocationTabFormat", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightScopeChunk {
            get {
                return ResourceManager.GetString("ShowMeHighlightScopeChunk", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightScopeSubGroup {
            get {
                return ResourceManager.GetString("ShowMeHighlightScopeSubGroup", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightStatusChunkFormat {
            get {
                return ResourceManager.GetString("ShowMeHighlightStatusChunkFormat", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightStatusControlFormat {
            get {
                return ResourceManager.GetString("ShowMeHighlightStatusControlFormat", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightStatusSubGroupFormat {
            get {
                return ResourceManager.GetString("ShowMeHighlightStatusSubGroupFormat", resourceCulture);
            }
        }
        
        internal static string ShowMeHighlightSuccessMessage {
            get {
                return ResourceManager.GetString("ShowMeHighlightSuccessMessage", resourceCulture);
            }
        }
        
        internal static string SimpleFrameBlack {
            get {
                return ResourceManager.GetString("SimpleFrameBlack", resourceCulture);
            }
        }
        
        internal static string SimpleFrameWhite {
            get {
                return ResourceManager.GetString("SimpleFrameWhite", resourceCulture);
            }
        }
        
        internal static string SkipDeleteInUseFormat {
            get {
                return ResourceManager.GetString("SkipDeleteInUseFormat", resourceCulture);
            }
        }
        
        internal static string SkipDeleteLastLayoutFormat {
            get {
                return ResourceManager.GetString("SkipDeleteLastLayoutFormat", resourceCulture);
            }
        }
        
        internal static string SkipDeleteLastMasterFormat {
            get {
                return ResourceManager.GetString("SkipDeleteLastMasterFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerChat_No {
            get {
                return ResourceManager.GetString("SlideLayerChat_No", resourceCulture);
            }
        }
        
        internal static string SlideLayerChat_Yes {
            get {
                return ResourceManager.GetString("SlideLayerChat_Yes", resourceCulture);
            }
        }
        
        internal static string SlideLayerModificationConsolidatedChangeLineFormat {
            get {
                return ResourceManager.GetString("SlideLayerModificationConsolidatedChangeLineFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultCopiedShapeTitleFormat {
            get {
                return ResourceManager.GetString("SlideLayerResultCopiedShapeTitleFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultItemSkippedShape {
            get {
                return ResourceManager.GetString("SlideLayerResultItemSkippedShape", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultMovedNowOnFormat {
            get {
                return ResourceManager.GetString("SlideLayerResultMovedNowOnFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultMovedPreviouslyOnFormat {
            get {
                return ResourceManager.GetString("SlideLayerResultMovedPreviouslyOnFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultMovedShapeTitleFormat {
            get {
                return ResourceManager.GetString("SlideLayerResultMovedShapeTitleFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerTool_Move_DetailDifferentSlideFormat {
            get {
                return ResourceManager.GetString("SlideLayerTool_Move_DetailDifferentSlideFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerTool_Move_DetailNoShapeCollectionFormat {
            get {
                return ResourceManager.GetString("SlideLayerTool_Move_DetailNoShapeCollectionFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerTool_Move_DetailNoSlideFormat {
            get {
                return ResourceManager.GetString("SlideLayerTool_Move_DetailNoSlideFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerTool_Move_DetailNotFoundFormat {
            get {
                return ResourceManager.GetString("SlideLayerTool_Move_DetailNotFoundFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerTool_Move_DetailStateShapeFormat {
            get {
                return ResourceManager.GetString("SlideLayerTool_Move_DetailStateShapeFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerTool_Move_DetailWrongSourceLayerFormat {
            get {
                return ResourceManager.GetString("SlideLayerTool_Move_DetailWrongSourceLayerFormat", resourceCulture);
            }
        }
        
        internal static string SlideProperties_Advances {
            get {
                return ResourceManager.GetString("SlideProperties_Advances", resourceCulture);
            }
        }
        
        internal static string SlideProperties_CustomValue {
            get {
                return ResourceManager.GetString("SlideProperties_CustomValue", resourceCulture);
            }
        }
        
        internal static string SlideProperties_EnablePlayerNavigation {
            get {
                return ResourceManager.GetString("SlideProperties_EnablePlayerNavigation", resourceCulture);
            }
        }
        
        internal static string SlideProperties_GlossaryTab {
            get {
                return ResourceManager.GetString("SlideProperties_GlossaryTab", resourceCulture);
            }
        }
        
        internal static string SlideProperties_MenuTab {
            get {
                return ResourceManager.GetString("SlideProperties_MenuTab", resourceCulture);
            }
        }
        
        internal static string SlideProperties_NextButton {
            get {
                return ResourceManager.GetString("SlideProperties_NextButton", resourceCulture);
            }
        }
        
        internal static string SlideProperties_NextSwipe {
            get {
                return ResourceManager.GetString("SlideProperties_NextSwipe", resourceCulture);
            }
        }
        
        internal static string SlideProperties_NotesTab {
            get {
                return ResourceManager.GetString("SlideProperties_NotesTab", resourceCulture);
            }
        }
        
        internal static string SlideProperties_PlayerDefaultsValue {
            get {
                return ResourceManager.GetString("SlideProperties_PlayerDefaultsValue", resourceCulture);
            }
        }
        
        internal static string SlideProperties_PlayerFeatures {
            get {
                return ResourceManager.GetString("SlideProperties_PlayerFeatures", resourceCulture);
            }
        }
        
        internal static string SlideProperties_PreviousButton {
            get {
                return ResourceManager.GetString("SlideProperties_PreviousButton", resourceCulture);
            }
        }
        
        internal static string SlideProperties_PreviousSwipe {
            get {
                return ResourceManager.GetString("SlideProperties_PreviousSwipe", resourceCulture);
            }
        }
        
        internal static string SlideProperties_ResourcesTab {
            get {
                return ResourceManager.GetString("SlideProperties_ResourcesTab", resourceCulture);
            }
        }
        
        internal static string SlideProperties_ResultsSlide {
            get {
                return ResourceManager.GetString("SlideProperties_ResultsSlide", resourceCulture);
            }
        }
        
        internal static string SlideProperties_ResultsSlideNoneValue {
            get {
                return ResourceManager.GetString("SlideProperties_ResultsSlideNoneValue", resourceCulture);
            }
        }
        
        internal static string SlideProperties_Seekbar {
            get {
                return ResourceManager.GetString("SlideProperties_Seekbar", resourceCulture);
            }
        }
        
        internal static string SlideProperties_SubmitButton {
            get {
                return ResourceManager.GetString("SlideProperties_SubmitButton", resourceCulture);
            }
        }
        
        internal static string SlideProperties_WhenRevisiting {
            get {
                return ResourceManager.GetString("SlideProperties_WhenRevisiting", resourceCulture);
            }
        }
        
        internal static string SoftEdgeRectangle {
            get {
                return ResourceManager.GetString("SoftEdgeRectangle", resourceCulture);
            }
        }
        
        internal static string StorylineAnimationsTitle {
            get {
                return ResourceManager.GetString("StorylineAnimationsTitle", resourceCulture);
            }
        }
        
        internal static string SummarySupplementalPromptFormatString {
            get {
                return ResourceManager.GetString("SummarySupplementalPromptFormatString", resourceCulture);
            }
        }
        
        internal static string ThemeColorAccent1 {
            get {
                return ResourceManager.GetString("ThemeColorAccent1", resourceCulture);
            }
        }
        
        internal static string ThemeColorAccent2 {
            get {
                return ResourceManager.GetString("ThemeColorAccent2", resourceCulture);
            }
        }
        
        internal static string ThemeColorAccent3 {
            get {
                return ResourceManager.GetString("ThemeColorAccent3", resourceCulture);
            }
        }
        
        internal static string ThemeColorAccent4 {
            get {
                return ResourceManager.GetString("ThemeColorAccent4", resourceCulture);
            }
        }
        
        internal static string ThemeColorAccent5 {
            get {
                return ResourceManager.GetString("ThemeColorAccent5", resourceCulture);
            }
        }
        
        internal static string ThemeColorAccent6 {
            get {
                return ResourceManager.GetString("ThemeColorAccent6", resourceCulture);
            }
        }
        
        internal static string ThemeColorControl1 {
            get {
                return ResourceManager.GetString("ThemeColorControl1", resourceCulture);
            }
        }
        
        internal static string ThemeColorCustom1 {
            get {
                return ResourceManager.GetString("ThemeColorCustom1", resourceCulture);
            }
        }
        
        internal static string ThemeColorCustom2 {
            get {
                return ResourceManager.GetString("ThemeColorCustom2", resourceCulture);
            }
        }
        
        internal static string ThemeColorDark1 {
            get {
                return ResourceManager.GetString("ThemeColorDark1", resourceCulture);
            }
        }
        
        internal static string ThemeColorDark2 {
            get {
                return ResourceManager.GetString("ThemeColorDark2", resourceCulture);
            }
        }
        
        internal static string ThemeColorHyperlink {
            get {
                return ResourceManager.GetString("ThemeColorHyperlink", resourceCulture);
            }
        }
        
        internal static string ThemeColorLight1 {
            get {
                return ResourceManager.GetString("ThemeColorLight1", resourceCulture);
            }
        }
        
        internal static string ThemeColorLight2 {
            get {
                return ResourceManager.GetString("ThemeColorLight2", resourceCulture);
            }
        }
        
        internal static string ThemeColorQuizCorrect {
            get {
                return ResourceManager.GetString("ThemeColorQuizCorrect", resourceCulture);
            }
        }
        
        internal static string ThemeColorQuizIncorrect {
            get {
                return ResourceManager.GetString("ThemeColorQuizIncorrect", resourceCulture);
            }
        }
        
        internal static string TitleForFormatString {
            get {
                return ResourceManager.GetString("TitleForFormatString", resourceCulture);
            }
        }
        
        internal static string TriggerIf {
            get {
                return ResourceManager.GetString("TriggerIf", resourceCulture);
            }
        }
        
        internal static string TriggerNotFoundWarning {
            get {
                return ResourceManager.GetString("TriggerNotFoundWarning", resourceCulture);
            }
        }
        
        internal static string UndoGroupBaseNameFormatString {
            get {
                return ResourceManager.GetString("UndoGroupBaseNameFormatString", resourceCulture);
            }
        }
        
        internal static string UpdatePictureToolUndoAction {
            get {
                return ResourceManager.GetString("UpdatePictureToolUndoAction", resourceCulture);
            }
        }
        
        internal static string UpdateShapeToolSlideBackgroundChatLine {
            get {
                return ResourceManager.GetString("UpdateShapeToolSlideBackgroundChatLine", resourceCulture);
            }
        }
        
        internal static string UpdateShapeToolUndoAction {
            get {
                return ResourceManager.GetString("UpdateShapeToolUndoAction", resourceCulture);
            }
        }
        
        internal static string UpdateSlideCopiedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideCopiedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideCopiedToPositionFormat {
            get {
                return ResourceManager.GetString("UpdateSlideCopiedToPositionFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideCreatedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideCreatedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideDeletedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideDeletedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideDuplicatedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideDuplicatedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideFeedbackMasterAppliedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideFeedbackMasterAppliedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideLayoutAppliedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideLayoutAppliedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideMovedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideMovedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideMovedToPositionFormat {
            get {
                return ResourceManager.GetString("UpdateSlideMovedToPositionFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlidePropertiesGroupedResultTitle {
            get {
                return ResourceManager.GetString("UpdateSlidePropertiesGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string UpdateSlidePropertiesUndoAction {
            get {
                return ResourceManager.GetString("UpdateSlidePropertiesUndoAction", resourceCulture);
            }
        }
        
        internal static string UpdateSlideRenamedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideRenamedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateSlideReorderedFormat {
            get {
                return ResourceManager.GetString("UpdateSlideReorderedFormat", resourceCulture);
            }
        }
        
        internal static string UpdateThemeColorsNameLabelEditMarkdownFormatString {
            get {
                return ResourceManager.GetString("UpdateThemeColorsNameLabelEditMarkdownFormatString", resourceCulture);
            }
        }
        
        internal static string UpdateThemeColorsNameLabelMarkdownFormatString {
            get {
                return ResourceManager.GetString("UpdateThemeColorsNameLabelMarkdownFormatString", resourceCulture);
            }
        }
        
        internal static string UpdateThemeColorsToolUndoAction {
            get {
                return ResourceManager.GetString("UpdateThemeColorsToolUndoAction", resourceCulture);
            }
        }
        
        internal static string UpdateThemeColorsToolViewTitle {
            get {
                return ResourceManager.GetString("UpdateThemeColorsToolViewTitle", resourceCulture);
            }
        }
        
        internal static string UserMaySkip {
            get {
                return ResourceManager.GetString("UserMaySkip", resourceCulture);
            }
        }
        
        internal static string UserMustAnswer {
            get {
                return ResourceManager.GetString("UserMustAnswer", resourceCulture);
            }
        }
        
        internal static string VariableUsageEntryOnSlideShortTitleFormat {
            get {
                return ResourceManager.GetString("VariableUsageEntryOnSlideShortTitleFormat", resourceCulture);
            }
        }
        
        internal static string VariableUsageLayerSlideTriggerShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageLayerSlideTriggerShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageLayerTriggerConditionShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageLayerTriggerConditionShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageNamedLayerSlideTriggerShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageNamedLayerSlideTriggerShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageNamedLayerTriggerConditionShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageNamedLayerTriggerConditionShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageNamedShapeTriggerConditionShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageNamedShapeTriggerConditionShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageNamedShapeTriggerShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageNamedShapeTriggerShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageNamedSlideTriggerConditionShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageNamedSlideTriggerConditionShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageOtherSectionTitle {
            get {
                return ResourceManager.GetString("VariableUsageOtherSectionTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageShapeReferenceShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageShapeReferenceShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageShapeTriggerConditionShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageShapeTriggerConditionShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageShapeTriggerShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageShapeTriggerShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageSlideTriggerConditionShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageSlideTriggerConditionShortTitle", resourceCulture);
            }
        }
        
        internal static string VariableUsageSlideTriggerShortTitle {
            get {
                return ResourceManager.GetString("VariableUsageSlideTriggerShortTitle", resourceCulture);
            }
        }
        
        internal static string WriterTextCardAlreadyAppliedMessage {
            get {
                return ResourceManager.GetString("WriterTextCardAlreadyAppliedMessage", resourceCulture);
            }
        }
        
        internal static string WriterTextCardApplyFailedError {
            get {
                return ResourceManager.GetString("WriterTextCardApplyFailedError", resourceCulture);
            }
        }
        
        internal static string WriterTextCardCopyToolTip {
            get {
                return ResourceManager.GetString("WriterTextCardCopyToolTip", resourceCulture);
            }
        }
        
        internal static string WriterTextCardInsertButtonText {
            get {
                return ResourceManager.GetString("WriterTextCardInsertButtonText", resourceCulture);
            }
        }
        
        internal static string WriterTextCardInsertButtonToolTip {
            get {
                return ResourceManager.GetString("WriterTextCardInsertButtonToolTip", resourceCulture);
            }
        }
        
        internal static string WriterTextCardPreviousVersionHeader {
            get {
                return ResourceManager.GetString("WriterTextCardPreviousVersionHeader", resourceCulture);
            }
        }
        
        internal static string WriterTextCardReplaceButtonText {
            get {
                return ResourceManager.GetString("WriterTextCardReplaceButtonText", resourceCulture);
            }
        }
        
        internal static string WriterTextCardReplaceButtonToolTip {
            get {
                return ResourceManager.GetString("WriterTextCardReplaceButtonToolTip", resourceCulture);
            }
        }
        
        internal static string WriterTextCardReplaceMenuToolTip {
            get {
                return ResourceManager.GetString("WriterTextCardReplaceMenuToolTip", resourceCulture);
            }
        }
        
        internal static string WriterTextCardReplacedStatusText {
            get {
                return ResourceManager.GetString("WriterTextCardReplacedStatusText", resourceCulture);
            }
        }
        
        internal static string WriterTextCardSourceHeader {
            get {
                return ResourceManager.GetString("WriterTextCardSourceHeader", resourceCulture);
            }
        }
        
        internal static string WriterTextCardTargetChangedError {
            get {
                return ResourceManager.GetString("WriterTextCardTargetChangedError", resourceCulture);
            }
        }
        
        internal static string WriterTextCardTitle {
            get {
                return ResourceManager.GetString("WriterTextCardTitle", resourceCulture);
            }
        }
        
        internal static string WriterTextCardUnsupportedViewError {
            get {
                return ResourceManager.GetString("WriterTextCardUnsupportedViewError", resourceCulture);
            }
        }
        
        internal static string WriterTextCardWrongSlideError {
            get {
                return ResourceManager.GetString("WriterTextCardWrongSlideError", resourceCulture);
            }
        }
        
        internal static string WritingJavaScript {
            get {
                return ResourceManager.GetString("WritingJavaScript", resourceCulture);
            }
        }
        internal static string LayerManagementGroupedResultTitle {
            get {
                return ResourceManager.GetString("LayerManagementGroupedResultTitle", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultLocationNamedLayerFormat {
            get {
                return ResourceManager.GetString("SlideLayerResultLocationNamedLayerFormat", resourceCulture);
            }
        }
        
        internal static string SlideLayerResultLocationRootBaseFormat {
            get {
                return ResourceManager.GetString("SlideLayerResultLocationRootBaseFormat", resourceCulture);
            }
        }
        
        internal static string AiAudioSoundEffectsHeader {
            get {
                return ResourceManager.GetString("AiAudioSoundEffectsHeader", resourceCulture);
            }
        }
        
        internal static string AiSfxPlaceholderText {
            get {
                return ResourceManager.GetString("AiSfxPlaceholderText", resourceCulture);
            }
        }
        
        internal static string AiSfxGenerateButtonText {
            get {
                return ResourceManager.GetString("AiSfxGenerateButtonText", resourceCulture);
            }
        }
        
        internal static string AiSfxGeneratingButtonText {
            get {
                return ResourceManager.GetString("AiSfxGeneratingButtonText", resourceCulture);
            }
        }
        
        internal static string AiVoiceNotFoundNoName {
            get {
                return ResourceManager.GetString("AiVoiceNotFoundNoName", resourceCulture);
            }
        }
        
        internal static string AiVoiceNotFoundWithName {
            get {
                return ResourceManager.GetString("AiVoiceNotFoundWithName", resourceCulture);
            }
        }
        
        internal static string AiTtsPlaceholderText {
            get {
                return ResourceManager.GetString("AiTtsPlaceholderText", resourceCulture);
            }
        }
        
        internal static string AiTtsGenerateButtonText {
            get {
                return ResourceManager.GetString("AiTtsGenerateButtonText", resourceCulture);
            }
        }
        
        internal static string AiVoiceViewInProject {
            get {
                return ResourceManager.GetString("AiVoiceViewInProject", resourceCulture);
            }
        }
        
        internal static string AiSoundEffectDisplayFormat {
            get {
                return ResourceManager.GetString("AiSoundEffectDisplayFormat", resourceCulture);
            }
        }
        
        internal static string AiSfxSettingsDuration {
            get {
                return ResourceManager.GetString("AiSfxSettingsDuration", resourceCulture);
            }
        }
        
        internal static string AiSfxSettingsDurationAutomatic {
            get {
                return ResourceManager.GetString("AiSfxSettingsDurationAutomatic", resourceCulture);
            }
        }
        
        internal static string AiSfxSettingsPromptInfluence {
            get {
                return ResourceManager.GetString("AiSfxSettingsPromptInfluence", resourceCulture);
            }
        }
        
        internal static string AiAudioDialogTitle {
            get {
                return ResourceManager.GetString("AiAudioDialogTitle", resourceCulture);
            }
        }
        
        internal static string AiAudioDialogCancelButtonText {
            get {
                return ResourceManager.GetString("AiAudioDialogCancelButtonText", resourceCulture);
            }
        }
        
    }
}
