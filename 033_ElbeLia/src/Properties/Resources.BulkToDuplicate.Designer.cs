namespace ElbeLia.Properties {
    using System;
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        public static string BulkFilesArchived {
            get {
                return ResourceManager.GetString("BulkFilesArchived", resourceCulture);
            }
        }
        
        public static string BulkFilesDeletedForever {
            get {
                return ResourceManager.GetString("BulkFilesDeletedForever", resourceCulture);
            }
        }

        public static string BulkFilesMoved {
            get {
                return ResourceManager.GetString("BulkFilesMoved", resourceCulture);
            }
        }
        
        public static string BulkFilesRestored {
            get {
                return ResourceManager.GetString("BulkFilesRestored", resourceCulture);
            }
        }

        public static string BulkFoldersArchived {
            get {
                return ResourceManager.GetString("BulkFoldersArchived", resourceCulture);
            }
        }

        public static string BulkFoldersDeletedForever {
            get {
                return ResourceManager.GetString("BulkFoldersDeletedForever", resourceCulture);
            }
        }

        public static string BulkFoldersMoved {
            get {
                return ResourceManager.GetString("BulkFoldersMoved", resourceCulture);
            }
        }

        public static string BulkFoldersRestored {
            get {
                return ResourceManager.GetString("BulkFoldersRestored", resourceCulture);
            }
        }

        public static string BulkItemsDeletedForever {
            get {
                return ResourceManager.GetString("BulkItemsDeletedForever", resourceCulture);
            }
        }

        public static string BulletLanguageCountUpdateSingularNewline {
            get {
                return ResourceManager.GetString("BulletLanguageCountUpdateSingularNewline", resourceCulture);
            }
        }

        public static string BulletLanguageCountUpdatesNewline {
            get {
                return ResourceManager.GetString("BulletLanguageCountUpdatesNewline", resourceCulture);
            }
        }
        
        public static string BulletLanguageImportCanceledNewline {
            get {
                return ResourceManager.GetString("BulletLanguageImportCanceledNewline", resourceCulture);
            }
        }
        
        public static string BulletLanguageImportFailedNewline {
            get {
                return ResourceManager.GetString("BulletLanguageImportFailedNewline", resourceCulture);
            }
        }
        
        public static string ButtonLabelColon {
            get {
                return ResourceManager.GetString("ButtonLabelColon", resourceCulture);
            }
        }
        
        public static string ButtonLabelToolTip {
            get {
                return ResourceManager.GetString("ButtonLabelToolTip", resourceCulture);
            }
        }
        
        public static string ButtonToolTipDeleteState {
            get {
                return ResourceManager.GetString("ButtonToolTipDeleteState", resourceCulture);
            }
        }
        
        public static string ButtonToolTipResetState {
            get {
                return ResourceManager.GetString("ButtonToolTipResetState", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelUploads {
            get {
                return ResourceManager.GetString("CancelUploads", resourceCulture);
            }
        }
        
        public static string Canceled {
            get {
                return ResourceManager.GetString("Canceled", resourceCulture);
            }
        }

        public static string Canceling {
            get {
                return ResourceManager.GetString("Canceling", resourceCulture);
            }
        }

        public static string CannotOpenFile {
            get {
                return ResourceManager.GetString("CannotOpenFile", resourceCulture);
            }
        }
        
        public static string CanSkip {
            get {
                return ResourceManager.GetString("CanSkip", resourceCulture);
            }
        }
        
        public static string CantPreViewDrawSlide {
            get {
                return ResourceManager.GetString("CantPreViewDrawSlide", resourceCulture);
            }
        }
        
        public static string CantRedo {
            get {
                return ResourceManager.GetString("CantRedo", resourceCulture);
            }
        }
        
        public static string CantUndo {
            get {
                return ResourceManager.GetString("CantUndo", resourceCulture);
            }
        }
        
        public static string CellSize {
            get {
                return ResourceManager.GetString("CellSize", resourceCulture);
            }
        }
        
        public static string ChangeAttempts {
            get {
                return ResourceManager.GetString("ChangeAttempts", resourceCulture);
            }
        }
        
        public static string ChangeAudioFromAiAudioCommandText {
            get {
                return ResourceManager.GetString("ChangeAudioFromAiAudioCommandText", resourceCulture);
            }
        }
        
        public static string ChangeLayout {
            get {
                return ResourceManager.GetString("ChangeLayout", resourceCulture);
            }
        }
        
        public static string ChangeLock {
            get {
                return ResourceManager.GetString("ChangeLock", resourceCulture);
            }
        }
        
        public static string ChangeMarkerIcon {
            get {
                return ResourceManager.GetString("ChangeMarkerIcon", resourceCulture);
            }
        }
        
        public static string ChangeMarkerIconToolTip {
            get {
                return ResourceManager.GetString("ChangeMarkerIconToolTip", resourceCulture);
            }
        }
        
        public static string ChangeMouseEffect {
            get {
                return ResourceManager.GetString("ChangeMouseEffect", resourceCulture);
            }
        }
        
        public static string ChangeNewLineIcon {
            get {
                return ResourceManager.GetString("ChangeNewLineIcon", resourceCulture);
            }
        }
        
        public static string ChangeVideoFromAiAvatarCommandText {
            get {
                return ResourceManager.GetString("ChangeVideoFromAiAvatarCommandText", resourceCulture);
            }
        }
        
        public static string Choice {
            get {
                return ResourceManager.GetString("Choice", resourceCulture);
            }
        }

        public static string ChooseGlossaryMessage {
            get {
                return ResourceManager.GetString("ChooseGlossaryMessage", resourceCulture);
            }
        }
        
        public static string ChooseImage {
            get {
                return ResourceManager.GetString("ChooseImage", resourceCulture);
            }
        }
        
        public static string ClearMarkerMedia {
            get {
                return ResourceManager.GetString("ClearMarkerMedia", resourceCulture);
            }
        }
        
        public static string ClearMarkerSound {
            get {
                return ResourceManager.GetString("ClearMarkerSound", resourceCulture);
            }
        }
        
        public static string ClearSound {
            get {
                return ResourceManager.GetString("ClearSound", resourceCulture);
            }
        }
        
        public static string ClearSubmitKeys {
            get {
                return ResourceManager.GetString("ClearSubmitKeys", resourceCulture);
            }
        }
        
        public static string ClickViewQuestionBank {
            get {
                return ResourceManager.GetString("ClickViewQuestionBank", resourceCulture);
            }
        }
        
        public static string ClickViewSlideDraw {
            get {
                return ResourceManager.GetString("ClickViewSlideDraw", resourceCulture);
            }
        }
        
        public static string Clipboard {
            get {
                return ResourceManager.GetString("Clipboard", resourceCulture);
            }
        }

        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }

        public static string CloseMarkers {
            get {
                return ResourceManager.GetString("CloseMarkers", resourceCulture);
            }
        }
        
        public static string CloseOpenMarkers {
            get {
                return ResourceManager.GetString("CloseOpenMarkers", resourceCulture);
            }
        }
        
        public static string CloseOpenMarkersToolTip {
            get {
                return ResourceManager.GetString("CloseOpenMarkersToolTip", resourceCulture);
            }
        }

        public static string Collapse {
            get {
                return ResourceManager.GetString("Collapse", resourceCulture);
            }
        }
        
        public static string CollapseAllScenes {
            get {
                return ResourceManager.GetString("CollapseAllScenes", resourceCulture);
            }
        }
        
        public static string Column_Width {
            get {
                return ResourceManager.GetString("Column Width", resourceCulture);
            }
        }
        
        public static string ColumnFeedbackPointsTitle {
            get {
                return ResourceManager.GetString("ColumnFeedbackPointsTitle", resourceCulture);
            }
        }
        
        public static string ColumnIncorrectPoints {
            get {
                return ResourceManager.GetString("ColumnIncorrectPoints", resourceCulture);
            }
        }

        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        public static string CompleteLabel {
            get {
                return ResourceManager.GetString("CompleteLabel", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteSlide {
            get {
                return ResourceManager.GetString("ConfirmDeleteSlide", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteXSlides {
            get {
                return ResourceManager.GetString("ConfirmDeleteXSlides", resourceCulture);
            }
        }
        
        public static string ConfirmRecordingDelete {
            get {
                return ResourceManager.GetString("ConfirmRecordingDelete", resourceCulture);
            }
        }

        public static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        public static string ContentLibrary {
            get {
                return ResourceManager.GetString("ContentLibrary", resourceCulture);
            }
        }
        
        public static string ContentLibraryEllipsis {
            get {
                return ResourceManager.GetString("ContentLibraryEllipsis", resourceCulture);
            }
        }
        
        public static string ContentNamePresentation {
            get {
                return ResourceManager.GetString("ContentNamePresentation", resourceCulture);
            }
        }
        
        public static string ContentNewLinePass {
            get {
                return ResourceManager.GetString("ContentNewLinePass", resourceCulture);
            }
        }
        
        public static string ContextEngage {
            get {
                return ResourceManager.GetString("ContextEngage", resourceCulture);
            }
        }
        
        public static string ContextMarker {
            get {
                return ResourceManager.GetString("ContextMarker", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandMatchingDragAndDrop {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandMatchingDragAndDrop", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandMultipleChoice {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandMultipleChoice", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandPickOne {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandPickOne", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandRankingDragAndDrop {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandRankingDragAndDrop", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandRankingDropDown {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandRankingDropDown", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandSequenceDragAndDrop {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandSequenceDragAndDrop", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandSequenceDropDown {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandSequenceDropDown", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandText {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandText", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandTransactionName {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandWhichWord {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandWhichWord", resourceCulture);
            }
        }

        public static string ContextMenuConvertCommandWordBank {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandWordBank", resourceCulture);
            }
        }

        public static string ContextMenuCopyCommandText {
            get {
                return ResourceManager.GetString("ContextMenuCopyCommandText", resourceCulture);
            }
        }
        
        public static string ContextMouse {
            get {
                return ResourceManager.GetString("ContextMouse", resourceCulture);
            }
        }
        
        public static string ContextSlider {
            get {
                return ResourceManager.GetString("ContextSlider", resourceCulture);
            }
        }
        
        public static string ContextStoryboard {
            get {
                return ResourceManager.GetString("ContextStoryboard", resourceCulture);
            }
        }
        
        public static string ContinueWithProperlyFormattedQuestions {
            get {
                return ResourceManager.GetString("ContinueWithProperlyFormattedQuestions", resourceCulture);
            }
        }
        
        public static string ConvertToDial {
            get {
                return ResourceManager.GetString("ConvertToDial", resourceCulture);
            }
        }
        
        public static string ConvertToDialTooltip {
            get {
                return ResourceManager.GetString("ConvertToDialTooltip", resourceCulture);
            }
        }
        
        public static string ConvertToFreeformToolTip {
            get {
                return ResourceManager.GetString("ConvertToFreeformToolTip", resourceCulture);
            }
        }
        
        public static string ConvertToNewLineFreeform {
            get {
                return ResourceManager.GetString("ConvertToNewLineFreeform", resourceCulture);
            }
        }
        
        public static string CopyingProgressTitle {
            get {
                return ResourceManager.GetString("CopyingProgressTitle", resourceCulture);
            }
        }
        
        public static string CopyOfX {
            get {
                return ResourceManager.GetString("CopyOfX", resourceCulture);
            }
        }
        
        public static string CopyXofX {
            get {
                return ResourceManager.GetString("CopyXofX", resourceCulture);
            }
        }

        public static string Correct {
            get {
                return ResourceManager.GetString("Correct", resourceCulture);
            }
        }
        
        public static string CorrectMatch {
            get {
                return ResourceManager.GetString("CorrectMatch", resourceCulture);
            }
        }
        
        public static string CorrectOrder {
            get {
                return ResourceManager.GetString("CorrectOrder", resourceCulture);
            }
        }
        
        public static string CourseHeaderComboItem {
            get {
                return ResourceManager.GetString("CourseHeaderComboItem", resourceCulture);
            }
        }
        
        public static string CourseNewLineComplete {
            get {
                return ResourceManager.GetString("CourseNewLineComplete", resourceCulture);
            }
        }
        
        public static string CourseTranslationAICaptionGenerationBannerText {
            get {
                return ResourceManager.GetString("CourseTranslationAICaptionGenerationBannerText", resourceCulture);
            }
        }
        
        public static string CourseTranslationAICaptionGenerationConfirmedBannerText {
            get {
                return ResourceManager.GetString("CourseTranslationAICaptionGenerationConfirmedBannerText", resourceCulture);
            }
        }
        
        public static string CourseTranslationAICaptionGenerationInformationBannerText {
            get {
                return ResourceManager.GetString("CourseTranslationAICaptionGenerationInformationBannerText", resourceCulture);
            }
        }
        
        public static string CreateAAndNewProject {
            get {
                return ResourceManager.GetString("CreateAAndNewProject", resourceCulture);
            }
        }
        
        public static string CreateANewProject {
            get {
                return ResourceManager.GetString("CreateANewProject", resourceCulture);
            }
        }
        
        public static string CreateANewQuiz {
            get {
                return ResourceManager.GetString("CreateANewQuiz", resourceCulture);
            }
        }
        
        public static string CreateAQuestionBank {
            get {
                return ResourceManager.GetString("CreateAQuestionBank", resourceCulture);
            }
        }
        
        public static string CreateFolder {
            get {
                return ResourceManager.GetString("CreateFolder", resourceCulture);
            }
        }
        
        public static string CreateHotspot {
            get {
                return ResourceManager.GetString("CreateHotspot", resourceCulture);
            }
        }
        
        public static string CreateNewFolderToMoveHere {
            get {
                return ResourceManager.GetString("CreateNewFolderToMoveHere", resourceCulture);
            }
        }
        
        public static string CreateNewStory {
            get {
                return ResourceManager.GetString("CreateNewStory", resourceCulture);
            }
        }
        
        public static string CreateNewStoryLearnMore {
            get {
                return ResourceManager.GetString("CreateNewStoryLearnMore", resourceCulture);
            }
        }

        public static string CreateResultSlide {
            get {
                return ResourceManager.GetString("CreateResultSlide", resourceCulture);
            }
        }

        public static string CreateSlide {
            get {
                return ResourceManager.GetString("CreateSlide", resourceCulture);
            }
        }

        public static string CreateTestSlides {
            get {
                return ResourceManager.GetString("CreateTestSlides", resourceCulture);
            }
        }
        
        public static string CreateTrySlides {
            get {
                return ResourceManager.GetString("CreateTrySlides", resourceCulture);
            }
        }
        
        public static string CreateVideoSlides {
            get {
                return ResourceManager.GetString("CreateVideoSlides", resourceCulture);
            }
        }
        
        public static string CreateViewSlides {
            get {
                return ResourceManager.GetString("CreateViewSlides", resourceCulture);
            }
        }
        
        public static string CreatingSlides {
            get {
                return ResourceManager.GetString("CreatingSlides", resourceCulture);
            }
        }

        public static string CurrentDefaultSize {
            get {
                return ResourceManager.GetString("CurrentDefaultSize", resourceCulture);
            }
        }
        
        public static string CurrentThemeCursors {
            get {
                return ResourceManager.GetString("CurrentThemeCursors", resourceCulture);
            }
        }
        
        public static string CursorFilesFilter {
            get {
                return ResourceManager.GetString("CursorFilesFilter", resourceCulture);
            }
        }
        
        public static string CursorsFolder {
            get {
                return ResourceManager.GetString("CursorsFolder", resourceCulture);
            }
        }
        
        public static string CursorsInProject {
            get {
                return ResourceManager.GetString("CursorsInProject", resourceCulture);
            }
        }
        
        public static string CursorsInRecordingX {
            get {
                return ResourceManager.GetString("CursorsInRecordingX", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string CustomSlideLayer {
            get {
                return ResourceManager.GetString("CustomSlideLayer", resourceCulture);
            }
        }

        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture);
            }
        }
        
        public static string CutSlide {
            get {
                return ResourceManager.GetString("CutSlide", resourceCulture);
            }
        }
        
        public static string CutSlides {
            get {
                return ResourceManager.GetString("CutSlides", resourceCulture);
            }
        }

        public static string DarkThemeName {
            get {
                return ResourceManager.GetString("DarkThemeName", resourceCulture);
            }
        }
        
        public static string DarkThemeToolTip {
            get {
                return ResourceManager.GetString("DarkThemeToolTip", resourceCulture);
            }
        }
        
        public static string DataEntry {
            get {
                return ResourceManager.GetString("DataEntry", resourceCulture);
            }
        }
        
        public static string DataEntryToolTip {
            get {
                return ResourceManager.GetString("DataEntryToolTip", resourceCulture);
            }
        }

        public static string DefaultTemplateExt {
            get {
                return ResourceManager.GetString("DefaultTemplateExt", resourceCulture);
            }
        }
        
        public static string DelayFeedback {
            get {
                return ResourceManager.GetString("DelayFeedback", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteAndGroup {
            get {
                return ResourceManager.GetString("DeleteAndGroup", resourceCulture);
            }
        }
        
        public static string DeleteAndQuestion {
            get {
                return ResourceManager.GetString("DeleteAndQuestion", resourceCulture);
            }
        }
        
        public static string DeleteAndQuestions {
            get {
                return ResourceManager.GetString("DeleteAndQuestions", resourceCulture);
            }
        }

        public static string DeletedFolderName {
            get {
                return ResourceManager.GetString("DeletedFolderName", resourceCulture);
            }
        }
        
        public static string DeleteForever {
            get {
                return ResourceManager.GetString("DeleteForever", resourceCulture);
            }
        }

        public static string DeleteForeverCommandText {
            get {
                return ResourceManager.GetString("DeleteForeverCommandText", resourceCulture);
            }
        }
        
        public static string DeleteGroup {
            get {
                return ResourceManager.GetString("DeleteGroup", resourceCulture);
            }
        }
        
        public static string DeleteGroupToolTip {
            get {
                return ResourceManager.GetString("DeleteGroupToolTip", resourceCulture);
            }
        }
        
        public static string DeleteInteractionMessage {
            get {
                return ResourceManager.GetString("DeleteInteractionMessage", resourceCulture);
            }
        }
        
        public static string DeleteInteractionShapeConfirm {
            get {
                return ResourceManager.GetString("DeleteInteractionShapeConfirm", resourceCulture);
            }
        }
        
        public static string DeleteMediaFromMarkerToolTip {
            get {
                return ResourceManager.GetString("DeleteMediaFromMarkerToolTip", resourceCulture);
            }
        }
        
        public static string DeleteQBConfirm {
            get {
                return ResourceManager.GetString("DeleteQBConfirm", resourceCulture);
            }
        }
        
        public static string DeleteQuestion {
            get {
                return ResourceManager.GetString("DeleteQuestion", resourceCulture);
            }
        }
        
        public static string DeleteQuestionsToolTip {
            get {
                return ResourceManager.GetString("DeleteQuestionsToolTip", resourceCulture);
            }
        }
        
        public static string DeleteQuestionToolTip {
            get {
                return ResourceManager.GetString("DeleteQuestionToolTip", resourceCulture);
            }
        }
        
        public static string DeleteRecordingDailogTitle {
            get {
                return ResourceManager.GetString("DeleteRecordingDailogTitle", resourceCulture);
            }
        }
        
        public static string DeleteSceneConfirmation {
            get {
                return ResourceManager.GetString("DeleteSceneConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteSelectedQuestionBank {
            get {
                return ResourceManager.GetString("DeleteSelectedQuestionBank", resourceCulture);
            }
        }
        
        public static string DeleteSelectedQuiz {
            get {
                return ResourceManager.GetString("DeleteSelectedQuiz", resourceCulture);
            }
        }
        
        public static string DeleteSelectedScenesConfirmation {
            get {
                return ResourceManager.GetString("DeleteSelectedScenesConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteShapesConfirm {
            get {
                return ResourceManager.GetString("DeleteShapesConfirm", resourceCulture);
            }
        }
        
        public static string DeleteSlide {
            get {
                return ResourceManager.GetString("DeleteSlide", resourceCulture);
            }
        }
        
        public static string DeleteSlides {
            get {
                return ResourceManager.GetString("DeleteSlides", resourceCulture);
            }
        }
        
        public static string DeleteSoundFromMarker {
            get {
                return ResourceManager.GetString("DeleteSoundFromMarker", resourceCulture);
            }
        }
        
        public static string DeleteSpaceScene {
            get {
                return ResourceManager.GetString("DeleteSpaceScene", resourceCulture);
            }
        }
        
        public static string DeleteSpaceScenes {
            get {
                return ResourceManager.GetString("DeleteSpaceScenes", resourceCulture);
            }
        }

        public static string DeleteState {
            get {
                return ResourceManager.GetString("DeleteState", resourceCulture);
            }
        }
        
        public static string DeleteStateConfirm {
            get {
                return ResourceManager.GetString("DeleteStateConfirm", resourceCulture);
            }
        }
        
        public static string DeleteStateTransactionName {
            get {
                return ResourceManager.GetString("DeleteStateTransactionName", resourceCulture);
            }
        }
        
        public static string DeleteTableCommandText {
            get {
                return ResourceManager.GetString("DeleteTableCommandText", resourceCulture);
            }
        }
        
        public static string DeleteTableCommandTooltip {
            get {
                return ResourceManager.GetString("DeleteTableCommandTooltip", resourceCulture);
            }
        }
        
        public static string DeleteTheInteraction {
            get {
                return ResourceManager.GetString("DeleteTheInteraction", resourceCulture);
            }
        }
        
        public static string DeleteUnusedRecordings {
            get {
                return ResourceManager.GetString("DeleteUnusedRecordings", resourceCulture);
            }
        }
        
        public static string DeleteUnusedRecordingsConfirm {
            get {
                return ResourceManager.GetString("DeleteUnusedRecordingsConfirm", resourceCulture);
            }
        }
        
        public static string DeleteUnusedScreenRecordings {
            get {
                return ResourceManager.GetString("DeleteUnusedScreenRecordings", resourceCulture);
            }
        }
        
        public static string DeleteUnusedScreenRecordingsConfirm {
            get {
                return ResourceManager.GetString("DeleteUnusedScreenRecordingsConfirm", resourceCulture);
            }
        }
        
        public static string DeleteUnusedScreenRecordingsNone {
            get {
                return ResourceManager.GetString("DeleteUnusedScreenRecordingsNone", resourceCulture);
            }
        }
        
        public static string DeleteZoom {
            get {
                return ResourceManager.GetString("DeleteZoom", resourceCulture);
            }
        }
        
        public static string DialEndValueColon {
            get {
                return ResourceManager.GetString("DialEndValueColon", resourceCulture);
            }
        }
        
        public static string DialHeightToolTip {
            get {
                return ResourceManager.GetString("DialHeightToolTip", resourceCulture);
            }
        }
        
        public static string DialInitialValueColon {
            get {
                return ResourceManager.GetString("DialInitialValueColon", resourceCulture);
            }
        }
        
        public static string DialogTitleDeleteShapeState {
            get {
                return ResourceManager.GetString("DialogTitleDeleteShapeState", resourceCulture);
            }
        }
        
        public static string DialProperties {
            get {
                return ResourceManager.GetString("DialProperties", resourceCulture);
            }
        }
        
        public static string DialRotationColon {
            get {
                return ResourceManager.GetString("DialRotationColon", resourceCulture);
            }
        }
        
        public static string DialStartValueColon {
            get {
                return ResourceManager.GetString("DialStartValueColon", resourceCulture);
            }
        }
        
        public static string DialStepValueColon {
            get {
                return ResourceManager.GetString("DialStepValueColon", resourceCulture);
            }
        }
        
        public static string DialTools {
            get {
                return ResourceManager.GetString("DialTools", resourceCulture);
            }
        }
        
        public static string DialUpdateAction {
            get {
                return ResourceManager.GetString("DialUpdateAction", resourceCulture);
            }
        }
        
        public static string DialWidthToolTip {
            get {
                return ResourceManager.GetString("DialWidthToolTip", resourceCulture);
            }
        }
        
        public static string DimBackgroundObjects {
            get {
                return ResourceManager.GetString("DimBackgroundObjects", resourceCulture);
            }
        }
        
        public static string DisconnectLink {
            get {
                return ResourceManager.GetString("DisconnectLink", resourceCulture);
            }
        }
        
        public static string DisconnectTrigger {
            get {
                return ResourceManager.GetString("DisconnectTrigger", resourceCulture);
            }
        }
        
        public static string DistributeColumns {
            get {
                return ResourceManager.GetString("DistributeColumns", resourceCulture);
            }
        }
        
        public static string DistributeColumnsToolTip {
            get {
                return ResourceManager.GetString("DistributeColumnsToolTip", resourceCulture);
            }
        }
        
        public static string DistributeRows {
            get {
                return ResourceManager.GetString("DistributeRows", resourceCulture);
            }
        }
        
        public static string DistributeRowsTooltip {
            get {
                return ResourceManager.GetString("DistributeRowsTooltip", resourceCulture);
            }
        }
        
        public static string Done {
            get {
                return ResourceManager.GetString("Done", resourceCulture);
            }
        }
        
        public static string DoneEditingStates {
            get {
                return ResourceManager.GetString("DoneEditingStates", resourceCulture);
            }
        }
        
        public static string DoNotShowTime {
            get {
                return ResourceManager.GetString("DoNotShowTime", resourceCulture);
            }
        }
        
        public static string Double {
            get {
                return ResourceManager.GetString("Double", resourceCulture);
            }
        }
        
        public static string DoubleMouseClickToolTip {
            get {
                return ResourceManager.GetString("DoubleMouseClickToolTip", resourceCulture);
            }
        }

        public static string DownloadFreeTemplatesDotDotDot {
            get {
                return ResourceManager.GetString("DownloadFreeTemplatesDotDotDot", resourceCulture);
            }
        }

        public static string DownloadingMedia {
            get {
                return ResourceManager.GetString("DownloadingMedia", resourceCulture);
            }
        }
        
        public static string DownloadingProgressTitle {
            get {
                return ResourceManager.GetString("DownloadingProgressTitle", resourceCulture);
            }
        }

        public static string DragAndDrop {
            get {
                return ResourceManager.GetString("DragAndDrop", resourceCulture);
            }
        }
        
        public static string DragAndDropDialogHeader {
            get {
                return ResourceManager.GetString("DragAndDropDialogHeader", resourceCulture);
            }
        }
        
        public static string DragAndDropOptions {
            get {
                return ResourceManager.GetString("DragAndDropOptions", resourceCulture);
            }
        }
        
        public static string DragAndDropOptionsTooltip {
            get {
                return ResourceManager.GetString("DragAndDropOptionsTooltip", resourceCulture);
            }
        }
        
        public static string DragAndDropProperties {
            get {
                return ResourceManager.GetString("DragAndDropProperties", resourceCulture);
            }
        }
        
        public static string DragAndDropQuestion {
            get {
                return ResourceManager.GetString("DragAndDropQuestion", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationFree {
            get {
                return ResourceManager.GetString("DragDropSnapLocationFree", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationSnapToCenter {
            get {
                return ResourceManager.GetString("DragDropSnapLocationSnapToCenter", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationStackOffset {
            get {
                return ResourceManager.GetString("DragDropSnapLocationStackOffset", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationStackRandom {
            get {
                return ResourceManager.GetString("DragDropSnapLocationStackRandom", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationTile {
            get {
                return ResourceManager.GetString("DragDropSnapLocationTile", resourceCulture);
            }
        }
        
        public static string DragItem {
            get {
                return ResourceManager.GetString("DragItem", resourceCulture);
            }
        }
        
        public static string DragItemsColon {
            get {
                return ResourceManager.GetString("DragItemsColon", resourceCulture);
            }
        }
        
        public static string DragItemSequence {
            get {
                return ResourceManager.GetString("DragItemSequence", resourceCulture);
            }
        }
        
        public static string DrawFromBank {
            get {
                return ResourceManager.GetString("DrawFromBank", resourceCulture);
            }
        }
        
        public static string DrawFromBankTab {
            get {
                return ResourceManager.GetString("DrawFromBankTab", resourceCulture);
            }
        }
        
        public static string DrawFromBankToolTip {
            get {
                return ResourceManager.GetString("DrawFromBankToolTip", resourceCulture);
            }
        }
        
        public static string DrawFromNewLineBank {
            get {
                return ResourceManager.GetString("DrawFromNewLineBank", resourceCulture);
            }
        }
        
        public static string DrawFromQuestionBank {
            get {
                return ResourceManager.GetString("DrawFromQuestionBank", resourceCulture);
            }
        }
        
        public static string DrawFromXQuestionBank {
            get {
                return ResourceManager.GetString("DrawFromXQuestionBank", resourceCulture);
            }
        }
        
        public static string DrawXQuestionYfromZ {
            get {
                return ResourceManager.GetString("DrawXQuestionYfromZ", resourceCulture);
            }
        }
        
        public static string DropTarget {
            get {
                return ResourceManager.GetString("DropTarget", resourceCulture);
            }
        }
        
        public static string DuAndplicate {
            get {
                return ResourceManager.GetString("DuAndplicate", resourceCulture);
            }
        }
        
        public static string DuplicateQuestionListQuestionCommandHistoryTransactionString {
            get {
                return ResourceManager.GetString("DuplicateQuestionListQuestionCommandHistoryTransactionString", resourceCulture);
            }
        }
        
        public static string DuplicateQuestionListQuestionCommandTextPlural {
            get {
                return ResourceManager.GetString("DuplicateQuestionListQuestionCommandTextPlural", resourceCulture);
            }
        }
        
        public static string DuplicateQuestionListQuestionCommandTextSingular {
            get {
                return ResourceManager.GetString("DuplicateQuestionListQuestionCommandTextSingular", resourceCulture);
            }
        }
        
        public static string DuplicateSelectedQuestionBank {
            get {
                return ResourceManager.GetString("DuplicateSelectedQuestionBank", resourceCulture);
            }
        }
        
        public static string DuplicateSelectedQuiz {
            get {
                return ResourceManager.GetString("DuplicateSelectedQuiz", resourceCulture);
            }
        }
    }
}
