namespace ElbeLia.Properties {
    public partial class Resources {
        
        public static string FontUsageSourceThemeBody {
            get {
                return ResourceManager.GetString("FontUsageSourceThemeBody", resourceCulture);
            }
        }
        
        public static string FontUsageSourceThemeHeading {
            get {
                return ResourceManager.GetString("FontUsageSourceThemeHeading", resourceCulture);
            }
        }
        
        public static string Format {
            get {
                return ResourceManager.GetString("Format", resourceCulture);
            }
        }
        
        public static string FormatAndBackground {
            get {
                return ResourceManager.GetString("FormatAndBackground", resourceCulture);
            }
        }
        
        public static string FormatColon {
            get {
                return ResourceManager.GetString("FormatColon", resourceCulture);
            }
        }
        
        public static string FormatsColon {
            get {
                return ResourceManager.GetString("FormatsColon", resourceCulture);
            }
        }
        
        public static string FormNewlineView {
            get {
                return ResourceManager.GetString("FormNewlineView", resourceCulture);
            }
        }
        
        public static string FormView {
            get {
                return ResourceManager.GetString("FormView", resourceCulture);
            }
        }
        
        public static string FormViewAddAiImageCommandToolTip {
            get {
                return ResourceManager.GetString("FormViewAddAiImageCommandToolTip", resourceCulture);
            }
        }
        
        public static string FourByThree {
            get {
                return ResourceManager.GetString("FourByThree", resourceCulture);
            }
        }
        
        public static string Freeform {
            get {
                return ResourceManager.GetString("Freeform", resourceCulture);
            }
        }
        
        public static string FreeFormDragDropQuestionControlLabelChoices {
            get {
                return ResourceManager.GetString("FreeFormDragDropQuestionControlLabelChoices", resourceCulture);
            }
        }
        
        public static string FreeformNewLineQuestion {
            get {
                return ResourceManager.GetString("FreeformNewLineQuestion", resourceCulture);
            }
        }
        
        public static string FreeformQuestionEllipses {
            get {
                return ResourceManager.GetString("FreeformQuestionEllipses", resourceCulture);
            }
        }
        
        public static string FreeformQuestions {
            get {
                return ResourceManager.GetString("FreeformQuestions", resourceCulture);
            }
        }
        
        public static string FreeformQuestionToolTip {
            get {
                return ResourceManager.GetString("FreeformQuestionToolTip", resourceCulture);
            }
        }
        
        public static string FreeformSelectedStateChunkCommandText {
            get {
                return ResourceManager.GetString("FreeformSelectedStateChunkCommandText", resourceCulture);
            }
        }
        
        public static string FreeformSelectedStateCommandText {
            get {
                return ResourceManager.GetString("FreeformSelectedStateCommandText", resourceCulture);
            }
        }
        
        public static string FreeFormWarningLabelText {
            get {
                return ResourceManager.GetString("FreeFormWarningLabelText", resourceCulture);
            }
        }
        
        public static string FreeSpaceForm {
            get {
                return ResourceManager.GetString("FreeSpaceForm", resourceCulture);
            }
        }
        
        public static string FreeTemplateFromCommunity {
            get {
                return ResourceManager.GetString("FreeTemplateFromCommunity", resourceCulture);
            }
        }
        
        public static string FromStoryTemplate {
            get {
                return ResourceManager.GetString("FromStoryTemplate", resourceCulture);
            }
        }
        
        public static string GenerateQuestionDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateQuestionDisplayPrompt", resourceCulture);
            }
        }
        
        public static string GenerateQuestionHiddenPrompt {
            get {
                return ResourceManager.GetString("GenerateQuestionHiddenPrompt", resourceCulture);
            }
        }
        
        public static string GenerateQuizDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateQuizDisplayPrompt", resourceCulture);
            }
        }
        
        public static string GenerateQuizHiddenPrompt {
            get {
                return ResourceManager.GetString("GenerateQuizHiddenPrompt", resourceCulture);
            }
        }
        
        public static string GenerateSummaryDisplayPrompt {
            get {
                return ResourceManager.GetString("GenerateSummaryDisplayPrompt", resourceCulture);
            }
        }
        
        public static string GenerateSummaryHiddenPrompt {
            get {
                return ResourceManager.GetString("GenerateSummaryHiddenPrompt", resourceCulture);
            }
        }
        
        public static string GenerateWithAi {
            get {
                return ResourceManager.GetString("GenerateWithAi", resourceCulture);
            }
        }
        
        public static string GetTheLatestVersion {
            get {
                return ResourceManager.GetString("GetTheLatestVersion", resourceCulture);
            }
        }
        
        public static string GetTheMostOutOfSL2 {
            get {
                return ResourceManager.GetString("GetTheMostOutOfSL2", resourceCulture);
            }
        }
        
        public static string GlossaryColon {
            get {
                return ResourceManager.GetString("GlossaryColon", resourceCulture);
            }
        }
        
        public static string GlossaryDeletedAndNoGlossariesMessage {
            get {
                return ResourceManager.GetString("GlossaryDeletedAndNoGlossariesMessage", resourceCulture);
            }
        }
        
        public static string GlossaryInfoTooltip {
            get {
                return ResourceManager.GetString("GlossaryInfoTooltip", resourceCulture);
            }
        }
        
        public static string GlossarySourceToTargetCountPlural {
            get {
                return ResourceManager.GetString("GlossarySourceToTargetCountPlural", resourceCulture);
            }
        }
        
        public static string GlossarySourceToTargetCountSingular {
            get {
                return ResourceManager.GetString("GlossarySourceToTargetCountSingular", resourceCulture);
            }
        }
        
        public static string GradedNewLineQuestion {
            get {
                return ResourceManager.GetString("GradedNewLineQuestion", resourceCulture);
            }
        }
        
        public static string GradedQuestionEllipses {
            get {
                return ResourceManager.GetString("GradedQuestionEllipses", resourceCulture);
            }
        }
        
        public static string GradedQuestionMustHaveScoreBetweenNegative1000And1000 {
            get {
                return ResourceManager.GetString("GradedQuestionMustHaveScoreBetweenNegative1000And1000", resourceCulture);
            }
        }
        
        public static string GradedQuestionMustHaveScoreDefined {
            get {
                return ResourceManager.GetString("GradedQuestionMustHaveScoreDefined", resourceCulture);
            }
        }
        
        public static string GradedQuestions {
            get {
                return ResourceManager.GetString("GradedQuestions", resourceCulture);
            }
        }
        
        public static string GradedQuestionsMustHaveScoreLessThan1000 {
            get {
                return ResourceManager.GetString("GradedQuestionsMustHaveScoreLessThan1000", resourceCulture);
            }
        }
        
        public static string GridListColumnHeaderHotspotName {
            get {
                return ResourceManager.GetString("GridListColumnHeaderHotspotName", resourceCulture);
            }
        }
        
        public static string GridListColumnIncludeInShuffle {
            get {
                return ResourceManager.GetString("GridListColumnIncludeInShuffle", resourceCulture);
            }
        }
        
        public static string GridListColumnNameCorrectPoints {
            get {
                return ResourceManager.GetString("GridListColumnNameCorrectPoints", resourceCulture);
            }
        }
        
        public static string GridListColumnQuestion {
            get {
                return ResourceManager.GetString("GridListColumnQuestion", resourceCulture);
            }
        }
        
        public static string GridlistItemInitialValue {
            get {
                return ResourceManager.GetString("GridlistItemInitialValue", resourceCulture);
            }
        }
        
        public static string Group {
            get {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        
        public static string GroupsHeaderTitle {
            get {
                return ResourceManager.GetString("GroupsHeaderTitle", resourceCulture);
            }
        }
        
        public static string Height_colon_ {
            get {
                return ResourceManager.GetString("Height(colon)", resourceCulture);
            }
        }
        
        public static string HideAllDuringExtendedTimeChangeTransactionName {
            get {
                return ResourceManager.GetString("HideAllDuringExtendedTimeChangeTransactionName", resourceCulture);
            }
        }
        
        public static string HideAtTimeEndChangeTransactionName {
            get {
                return ResourceManager.GetString("HideAtTimeEndChangeTransactionName", resourceCulture);
            }
        }
        
        public static string HideNewLineScene {
            get {
                return ResourceManager.GetString("HideNewLineScene", resourceCulture);
            }
        }
        
        public static string HideNewLineSlide {
            get {
                return ResourceManager.GetString("HideNewLineSlide", resourceCulture);
            }
        }
        
        public static string HideScene {
            get {
                return ResourceManager.GetString("HideScene", resourceCulture);
            }
        }
        
        public static string HideSceneToolTip {
            get {
                return ResourceManager.GetString("HideSceneToolTip", resourceCulture);
            }
        }
        
        public static string HideSlide {
            get {
                return ResourceManager.GetString("HideSlide", resourceCulture);
            }
        }
        
        public static string HideSlideFromSceneToolTip {
            get {
                return ResourceManager.GetString("HideSlideFromSceneToolTip", resourceCulture);
            }
        }
        
        public static string Home {
            get {
                return ResourceManager.GetString("Home", resourceCulture);
            }
        }
        
        public static string Hotspot {
            get {
                return ResourceManager.GetString("Hotspot", resourceCulture);
            }
        }
        
        public static string HotSpotLocationXXXX {
            get {
                return ResourceManager.GetString("HotSpotLocationXXXX", resourceCulture);
            }
        }
        
        public static string HotspotQuestion {
            get {
                return ResourceManager.GetString("HotspotQuestion", resourceCulture);
            }
        }
        
        public static string HotspotQuestionControlLabelChoices {
            get {
                return ResourceManager.GetString("HotspotQuestionControlLabelChoices", resourceCulture);
            }
        }
        
        public static string HowMany {
            get {
                return ResourceManager.GetString("HowMany", resourceCulture);
            }
        }
        
        public static string HowManyQuestion {
            get {
                return ResourceManager.GetString("HowManyQuestion", resourceCulture);
            }
        }
        
        public static string HowManyQuestionDoesNotSupportFeedback {
            get {
                return ResourceManager.GetString("HowManyQuestionDoesNotSupportFeedback", resourceCulture);
            }
        }
        
        public static string HowManyQuestionMayNotHaveAnswers {
            get {
                return ResourceManager.GetString("HowManyQuestionMayNotHaveAnswers", resourceCulture);
            }
        }
        
        public static string Html5OnlyFeatures {
            get {
                return ResourceManager.GetString("Html5OnlyFeatures", resourceCulture);
            }
        }
        
        public static string Html5OnlyFeatures_Message {
            get {
                return ResourceManager.GetString("Html5OnlyFeatures_Message", resourceCulture);
            }
        }
        
        public static string IconColor {
            get {
                return ResourceManager.GetString("IconColor", resourceCulture);
            }
        }
        
        public static string IconColorToolTip {
            get {
                return ResourceManager.GetString("IconColorToolTip", resourceCulture);
            }
        }
        
        public static string IfStorySizeIsLarger {
            get {
                return ResourceManager.GetString("IfStorySizeIsLarger", resourceCulture);
            }
        }
        
        public static string IfStorySizeIsSmaller {
            get {
                return ResourceManager.GetString("IfStorySizeIsSmaller", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportAndEngage {
            get {
                return ResourceManager.GetString("ImportAndEngage", resourceCulture);
            }
        }
        
        public static string ImportAndQuizmaker {
            get {
                return ResourceManager.GetString("ImportAndQuizmaker", resourceCulture);
            }
        }
        
        public static string ImportAnEngageInteraction {
            get {
                return ResourceManager.GetString("ImportAnEngageInteraction", resourceCulture);
            }
        }
        
        public static string ImportAQuizmakerQuiz {
            get {
                return ResourceManager.GetString("ImportAQuizmakerQuiz", resourceCulture);
            }
        }
        
        public static string ImportAStorylineProject {
            get {
                return ResourceManager.GetString("ImportAStorylineProject", resourceCulture);
            }
        }
        
        public static string ImportButtonsContentName {
            get {
                return ResourceManager.GetString("ImportButtonsContentName", resourceCulture);
            }
        }
        
        public static string ImportedTemplateContentName {
            get {
                return ResourceManager.GetString("ImportedTemplateContentName", resourceCulture);
            }
        }
        
        public static string ImportEllipsis {
            get {
                return ResourceManager.GetString("ImportEllipsis", resourceCulture);
            }
        }
        
        public static string ImportErrors {
            get {
                return ResourceManager.GetString("ImportErrors", resourceCulture);
            }
        }
        
        public static string ImportFailed {
            get {
                return ResourceManager.GetString("ImportFailed", resourceCulture);
            }
        }
        
        public static string ImportFailedMissingFormatString {
            get {
                return ResourceManager.GetString("ImportFailedMissingFormatString", resourceCulture);
            }
        }
        
        public static string ImportFormSceneDestinationCurrentScene {
            get {
                return ResourceManager.GetString("ImportFormSceneDestinationCurrentScene", resourceCulture);
            }
        }
        
        public static string ImportFormSceneDestinationNewScene {
            get {
                return ResourceManager.GetString("ImportFormSceneDestinationNewScene", resourceCulture);
            }
        }
        
        public static string ImportFormSceneDestinationSameAsSource {
            get {
                return ResourceManager.GetString("ImportFormSceneDestinationSameAsSource", resourceCulture);
            }
        }
        
        public static string ImportFromStory {
            get {
                return ResourceManager.GetString("ImportFromStory", resourceCulture);
            }
        }
        
        public static string ImportingEngage {
            get {
                return ResourceManager.GetString("ImportingEngage", resourceCulture);
            }
        }
        
        public static string ImportingPlayerTabs {
            get {
                return ResourceManager.GetString("ImportingPlayerTabs", resourceCulture);
            }
        }
        
        public static string ImportingQuiz {
            get {
                return ResourceManager.GetString("ImportingQuiz", resourceCulture);
            }
        }
        
        public static string ImportingQuizXComplete {
            get {
                return ResourceManager.GetString("ImportingQuizXComplete", resourceCulture);
            }
        }
        
        public static string ImportingSlideLayouts {
            get {
                return ResourceManager.GetString("ImportingSlideLayouts", resourceCulture);
            }
        }
        
        public static string ImportingSlides {
            get {
                return ResourceManager.GetString("ImportingSlides", resourceCulture);
            }
        }
        
        public static string ImportingStoryLine {
            get {
                return ResourceManager.GetString("ImportingStoryLine", resourceCulture);
            }
        }
        
        public static string ImportingStoryLineOpeningFile {
            get {
                return ResourceManager.GetString("ImportingStoryLineOpeningFile", resourceCulture);
            }
        }
        
        public static string ImportingThemes {
            get {
                return ResourceManager.GetString("ImportingThemes", resourceCulture);
            }
        }
        
        public static string ImportingTranslationsFromReview {
            get {
                return ResourceManager.GetString("ImportingTranslationsFromReview", resourceCulture);
            }
        }
        
        public static string ImportLegacyQuizMessagePrompt {
            get {
                return ResourceManager.GetString("ImportLegacyQuizMessagePrompt", resourceCulture);
            }
        }
        
        public static string ImportPowerPointToolTip {
            get {
                return ResourceManager.GetString("ImportPowerPointToolTip", resourceCulture);
            }
        }
        
        public static string ImportProgress {
            get {
                return ResourceManager.GetString("ImportProgress", resourceCulture);
            }
        }
        
        public static string ImportQuestions {
            get {
                return ResourceManager.GetString("ImportQuestions", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap ImportQuestions16x16 {
            get {
                object obj = ResourceManager.GetObject("ImportQuestions16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string ImportQuestionsFromFile {
            get {
                return ResourceManager.GetString("ImportQuestionsFromFile", resourceCulture);
            }
        }
        
        public static string ImportQuestionsFromFileTooltip {
            get {
                return ResourceManager.GetString("ImportQuestionsFromFileTooltip", resourceCulture);
            }
        }
        
        public static string ImportQuestionsToolTip {
            get {
                return ResourceManager.GetString("ImportQuestionsToolTip", resourceCulture);
            }
        }
        
        public static string ImportQuizmakerQuiz {
            get {
                return ResourceManager.GetString("ImportQuizmakerQuiz", resourceCulture);
            }
        }
        
        public static string ImportResultsNewLine {
            get {
                return ResourceManager.GetString("ImportResultsNewLine", resourceCulture);
            }
        }
        
        public static string ImportSizeOptions {
            get {
                return ResourceManager.GetString("ImportSizeOptions", resourceCulture);
            }
        }
        
        public static string ImportSlidesToolTip {
            get {
                return ResourceManager.GetString("ImportSlidesToolTip", resourceCulture);
            }
        }
        
        public static string ImportStoryline {
            get {
                return ResourceManager.GetString("ImportStoryline", resourceCulture);
            }
        }
        
        public static string ImportSupportLevelFailedImport {
            get {
                return ResourceManager.GetString("ImportSupportLevelFailedImport", resourceCulture);
            }
        }
        
        public static string ImportSupportLevelNativePartial {
            get {
                return ResourceManager.GetString("ImportSupportLevelNativePartial", resourceCulture);
            }
        }
        
        public static string ImportSupportLevelNonNativeImage {
            get {
                return ResourceManager.GetString("ImportSupportLevelNonNativeImage", resourceCulture);
            }
        }
        
        public static string ImportSupportLevelUnsupported {
            get {
                return ResourceManager.GetString("ImportSupportLevelUnsupported", resourceCulture);
            }
        }
        
        public static string ImportWasCancelled {
            get {
                return ResourceManager.GetString("ImportWasCancelled", resourceCulture);
            }
        }
        
        public static string IncludeColon {
            get {
                return ResourceManager.GetString("IncludeColon", resourceCulture);
            }
        }
        
        public static string IncludeQuestionToolTip {
            get {
                return ResourceManager.GetString("IncludeQuestionToolTip", resourceCulture);
            }
        }
        
        public static string InconsistentFeatureManifests {
            get {
                return ResourceManager.GetString("InconsistentFeatureManifests", resourceCulture);
            }
        }
        
        public static string InconsistentPackageFonts {
            get {
                return ResourceManager.GetString("InconsistentPackageFonts", resourceCulture);
            }
        }
        
        public static string InitialColon {
            get {
                return ResourceManager.GetString("InitialColon", resourceCulture);
            }
        }
        
        public static string InitialStateColon {
            get {
                return ResourceManager.GetString("InitialStateColon", resourceCulture);
            }
        }
        
        public static string InProject {
            get {
                return ResourceManager.GetString("InProject", resourceCulture);
            }
        }
        
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        public static string InsertAbove {
            get {
                return ResourceManager.GetString("InsertAbove", resourceCulture);
            }
        }
        
        public static string InsertAiImageCommandText {
            get {
                return ResourceManager.GetString("InsertAiImageCommandText", resourceCulture);
            }
        }
        
        public static string InsertAiImageTransactionName {
            get {
                return ResourceManager.GetString("InsertAiImageTransactionName", resourceCulture);
            }
        }
        
        public static string InsertAiSoundEffectsCommandText {
            get {
                return ResourceManager.GetString("InsertAiSoundEffectsCommandText", resourceCulture);
            }
        }
        
        public static string InsertAiSoundEffectsCommandToolTip {
            get {
                return ResourceManager.GetString("InsertAiSoundEffectsCommandToolTip", resourceCulture);
            }
        }
        
        public static string InsertAiTextToSpeechCommandText {
            get {
                return ResourceManager.GetString("InsertAiTextToSpeechCommandText", resourceCulture);
            }
        }
        
        public static string InsertAiTextToSpeechCommandToolTip {
            get {
                return ResourceManager.GetString("InsertAiTextToSpeechCommandToolTip", resourceCulture);
            }
        }
        
        public static string InsertAndApplyAccessibleFeedbackMaster {
            get {
                return ResourceManager.GetString("InsertAndApplyAccessibleFeedbackMaster", resourceCulture);
            }
        }
        
        public static string InsertAnInteraction {
            get {
                return ResourceManager.GetString("InsertAnInteraction", resourceCulture);
            }
        }
        
        public static string InsertAShortAnswer {
            get {
                return ResourceManager.GetString("InsertAShortAnswer", resourceCulture);
            }
        }
        
        public static string InsertBasicLayoutToolTip {
            get {
                return ResourceManager.GetString("InsertBasicLayoutToolTip", resourceCulture);
            }
        }
        
        public static string InsertBelow {
            get {
                return ResourceManager.GetString("InsertBelow", resourceCulture);
            }
        }
        
        public static string InsertButtonText {
            get {
                return ResourceManager.GetString("InsertButtonText", resourceCulture);
            }
        }
        
        public static string InsertButtonTooltip {
            get {
                return ResourceManager.GetString("InsertButtonTooltip", resourceCulture);
            }
        }
        
        public static string InsertControlsText {
            get {
                return ResourceManager.GetString("InsertControlsText", resourceCulture);
            }
        }
        
        public static string InsertControlsToolTip {
            get {
                return ResourceManager.GetString("InsertControlsToolTip", resourceCulture);
            }
        }
        
        public static string InsertDataEntryField {
            get {
                return ResourceManager.GetString("InsertDataEntryField", resourceCulture);
            }
        }
        
        public static string InsertDialText {
            get {
                return ResourceManager.GetString("InsertDialText", resourceCulture);
            }
        }
        
        public static string InsertDragAndDropInteraction {
            get {
                return ResourceManager.GetString("InsertDragAndDropInteraction", resourceCulture);
            }
        }
        
        public static string InsertEssayInteraction {
            get {
                return ResourceManager.GetString("InsertEssayInteraction", resourceCulture);
            }
        }
        
        public static string InsertFillInTheBlankInteraction {
            get {
                return ResourceManager.GetString("InsertFillInTheBlankInteraction", resourceCulture);
            }
        }
        
        public static string InsertFreeform {
            get {
                return ResourceManager.GetString("InsertFreeform", resourceCulture);
            }
        }
        
        public static string InsertFreeformHotSpot {
            get {
                return ResourceManager.GetString("InsertFreeformHotSpot", resourceCulture);
            }
        }
        
        public static string InsertFromColon {
            get {
                return ResourceManager.GetString("InsertFromColon", resourceCulture);
            }
        }
        
        public static string InsertFromMediaLibraryCommandText {
            get {
                return ResourceManager.GetString("InsertFromMediaLibraryCommandText", resourceCulture);
            }
        }
        
        public static string InsertGradedQuestion {
            get {
                return ResourceManager.GetString("InsertGradedQuestion", resourceCulture);
            }
        }
        
        public static string InsertHotSpot {
            get {
                return ResourceManager.GetString("InsertHotSpot", resourceCulture);
            }
        }
        
        public static string InsertHotspotInteraction {
            get {
                return ResourceManager.GetString("InsertHotspotInteraction", resourceCulture);
            }
        }
        
        public static string InsertHotSpotOval {
            get {
                return ResourceManager.GetString("InsertHotSpotOval", resourceCulture);
            }
        }
        
        public static string InsertHotspotRectangle {
            get {
                return ResourceManager.GetString("InsertHotspotRectangle", resourceCulture);
            }
        }
        
        public static string InsertHotSpotText {
            get {
                return ResourceManager.GetString("InsertHotSpotText", resourceCulture);
            }
        }
        
        public static string InsertHotSpotToolTip {
            get {
                return ResourceManager.GetString("InsertHotSpotToolTip", resourceCulture);
            }
        }
        
        public static string InsertHowManyInteraction {
            get {
                return ResourceManager.GetString("InsertHowManyInteraction", resourceCulture);
            }
        }
        
        public static string InsertInputControlsText {
            get {
                return ResourceManager.GetString("InsertInputControlsText", resourceCulture);
            }
        }
        
        public static string InsertInputControlsTooltip {
            get {
                return ResourceManager.GetString("InsertInputControlsTooltip", resourceCulture);
            }
        }
        
        public static string InsertInteraction {
            get {
                return ResourceManager.GetString("InsertInteraction", resourceCulture);
            }
        }
        
        public static string InsertLabeledGraphicInteraction {
            get {
                return ResourceManager.GetString("InsertLabeledGraphicInteraction", resourceCulture);
            }
        }
        
        public static string InsertLeft {
            get {
                return ResourceManager.GetString("InsertLeft", resourceCulture);
            }
        }
        
        public static string InsertLikertScaleInteraction {
            get {
                return ResourceManager.GetString("InsertLikertScaleInteraction", resourceCulture);
            }
        }
        
        public static string InsertMarker {
            get {
                return ResourceManager.GetString("InsertMarker", resourceCulture);
            }
        }
        
        public static string InsertMarkerMediaToolTip {
            get {
                return ResourceManager.GetString("InsertMarkerMediaToolTip", resourceCulture);
            }
        }
        
        public static string InsertMarkerPicture {
            get {
                return ResourceManager.GetString("InsertMarkerPicture", resourceCulture);
            }
        }
        
        public static string InsertMarkerPictureToolTip {
            get {
                return ResourceManager.GetString("InsertMarkerPictureToolTip", resourceCulture);
            }
        }
        
        public static string InsertMarkerToolTip {
            get {
                return ResourceManager.GetString("InsertMarkerToolTip", resourceCulture);
            }
        }
        
        public static string InsertMarkerVideoToolTip {
            get {
                return ResourceManager.GetString("InsertMarkerVideoToolTip", resourceCulture);
            }
        }
        
        public static string InsertMarkerWebPictureToolTip {
            get {
                return ResourceManager.GetString("InsertMarkerWebPictureToolTip", resourceCulture);
            }
        }
        
        public static string InsertMatchingDragDropInteraction {
            get {
                return ResourceManager.GetString("InsertMatchingDragDropInteraction", resourceCulture);
            }
        }
        
        public static string InsertMatchingDropDownInteraction {
            get {
                return ResourceManager.GetString("InsertMatchingDropDownInteraction", resourceCulture);
            }
        }
        
        public static string InsertMouseCursor {
            get {
                return ResourceManager.GetString("InsertMouseCursor", resourceCulture);
            }
        }
        
        public static string InsertMouseToolTip {
            get {
                return ResourceManager.GetString("InsertMouseToolTip", resourceCulture);
            }
        }
        
        public static string InsertMultipleChoiceInteraction {
            get {
                return ResourceManager.GetString("InsertMultipleChoiceInteraction", resourceCulture);
            }
        }
        
        public static string InsertMultiResponseInteraction {
            get {
                return ResourceManager.GetString("InsertMultiResponseInteraction", resourceCulture);
            }
        }
        
        public static string InsertNewlineAbove {
            get {
                return ResourceManager.GetString("InsertNewlineAbove", resourceCulture);
            }
        }
        
        public static string InsertNewlineBelow {
            get {
                return ResourceManager.GetString("InsertNewlineBelow", resourceCulture);
            }
        }
        
        public static string InsertNewlineLeft {
            get {
                return ResourceManager.GetString("InsertNewlineLeft", resourceCulture);
            }
        }
        
        public static string InsertNewLineRecording {
            get {
                return ResourceManager.GetString("InsertNewLineRecording", resourceCulture);
            }
        }
        
        public static string InsertNewlineRight {
            get {
                return ResourceManager.GetString("InsertNewlineRight", resourceCulture);
            }
        }
        
        public static string InsertNewLineZoom {
            get {
                return ResourceManager.GetString("InsertNewLineZoom", resourceCulture);
            }
        }
        
        public static string InsertNewSlidesColon {
            get {
                return ResourceManager.GetString("InsertNewSlidesColon", resourceCulture);
            }
        }
        
        public static string InsertNumericEntryField {
            get {
                return ResourceManager.GetString("InsertNumericEntryField", resourceCulture);
            }
        }
        
        public static string InsertNumericInteraction {
            get {
                return ResourceManager.GetString("InsertNumericInteraction", resourceCulture);
            }
        }
        
        public static string InsertPickManyInteraction {
            get {
                return ResourceManager.GetString("InsertPickManyInteraction", resourceCulture);
            }
        }
        
        public static string InsertPickOneInteraction {
            get {
                return ResourceManager.GetString("InsertPickOneInteraction", resourceCulture);
            }
        }
        
        public static string InsertPictureSequence {
            get {
                return ResourceManager.GetString("InsertPictureSequence", resourceCulture);
            }
        }
        
        public static string InsertQuestion {
            get {
                return ResourceManager.GetString("InsertQuestion", resourceCulture);
            }
        }
        
        public static string InsertQuestions {
            get {
                return ResourceManager.GetString("InsertQuestions", resourceCulture);
            }
        }
        
        public static string InsertQuestionsToolTip {
            get {
                return ResourceManager.GetString("InsertQuestionsToolTip", resourceCulture);
            }
        }
        
        public static string InsertQuizCompleteSlide {
            get {
                return ResourceManager.GetString("InsertQuizCompleteSlide", resourceCulture);
            }
        }
        
        public static string InsertRankingDragDropInteraction {
            get {
                return ResourceManager.GetString("InsertRankingDragDropInteraction", resourceCulture);
            }
        }
        
        public static string InsertRankingDropDownInteraction {
            get {
                return ResourceManager.GetString("InsertRankingDropDownInteraction", resourceCulture);
            }
        }
        
        public static string InsertRecording {
            get {
                return ResourceManager.GetString("InsertRecording", resourceCulture);
            }
        }
        
        public static string InsertResultsToolTip {
            get {
                return ResourceManager.GetString("InsertResultsToolTip", resourceCulture);
            }
        }
        
        public static string InsertRight {
            get {
                return ResourceManager.GetString("InsertRight", resourceCulture);
            }
        }
        
        public static string InsertScene {
            get {
                return ResourceManager.GetString("InsertScene", resourceCulture);
            }
        }
        
        public static string InsertScrollingPanel {
            get {
                return ResourceManager.GetString("InsertScrollingPanel", resourceCulture);
            }
        }
        
        public static string InsertSequenceDragDropInteraction {
            get {
                return ResourceManager.GetString("InsertSequenceDragDropInteraction", resourceCulture);
            }
        }
        
        public static string InsertSequenceDropDownInteraction {
            get {
                return ResourceManager.GetString("InsertSequenceDropDownInteraction", resourceCulture);
            }
        }
        
        public static string InsertShortAnswerInteraction {
            get {
                return ResourceManager.GetString("InsertShortAnswerInteraction", resourceCulture);
            }
        }
        
        public static string InsertSlide {
            get {
                return ResourceManager.GetString("InsertSlide", resourceCulture);
            }
        }
        
        public static string InsertSlideLayer {
            get {
                return ResourceManager.GetString("InsertSlideLayer", resourceCulture);
            }
        }
        
        public static string InsertSlider {
            get {
                return ResourceManager.GetString("InsertSlider", resourceCulture);
            }
        }
        
        public static string InsertSliderText {
            get {
                return ResourceManager.GetString("InsertSliderText", resourceCulture);
            }
        }
        
        public static string InsertSlidesFromContentLibraryTemplateToolTip {
            get {
                return ResourceManager.GetString("InsertSlidesFromContentLibraryTemplateToolTip", resourceCulture);
            }
        }
        
        public static string InsertSlidesFromContentLibraryTemplateTransactionName {
            get {
                return ResourceManager.GetString("InsertSlidesFromContentLibraryTemplateTransactionName", resourceCulture);
            }
        }
        
        public static string InsertSlidesFromLocalTemplateToolTip {
            get {
                return ResourceManager.GetString("InsertSlidesFromLocalTemplateToolTip", resourceCulture);
            }
        }
        
        public static string InsertSlideTargetCurrentScene {
            get {
                return ResourceManager.GetString("InsertSlideTargetCurrentScene", resourceCulture);
            }
        }
        
        public static string InsertSlideTargetNewScene {
            get {
                return ResourceManager.GetString("InsertSlideTargetNewScene", resourceCulture);
            }
        }
        
        public static string InsertSlideTargetSameAs {
            get {
                return ResourceManager.GetString("InsertSlideTargetSameAs", resourceCulture);
            }
        }
        
        public static string InsertSpaceScreenshot {
            get {
                return ResourceManager.GetString("InsertSpaceScreenshot", resourceCulture);
            }
        }
        
        public static string InsertSurveyQuestion {
            get {
                return ResourceManager.GetString("InsertSurveyQuestion", resourceCulture);
            }
        }
        
        public static string InsertTable {
            get {
                return ResourceManager.GetString("InsertTable", resourceCulture);
            }
        }
        
        public static string InsertTableCommandText {
            get {
                return ResourceManager.GetString("InsertTableCommandText", resourceCulture);
            }
        }
    }
}
