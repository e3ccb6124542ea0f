namespace ElbeLia.Properties {
    using System;
    
    
    public partial class Resources {
        
        public static string ScoreTypeToolTip {
            get {
                return ResourceManager.GetString("ScoreTypeToolTip", resourceCulture);
            }
        }
        
        public static string ScoreWasUnreadable {
            get {
                return ResourceManager.GetString("ScoreWasUnreadable", resourceCulture);
            }
        }
        
        public static string Scoring {
            get {
                return ResourceManager.GetString("Scoring", resourceCulture);
            }
        }
        
        public static string ScreenAndClipping {
            get {
                return ResourceManager.GetString("ScreenAndClipping", resourceCulture);
            }
        }
        
        public static string ScreenClippingToolTip {
            get {
                return ResourceManager.GetString("ScreenClippingToolTip", resourceCulture);
            }
        }
        
        public static string ScreenNewLineRecordings {
            get {
                return ResourceManager.GetString("ScreenNewLineRecordings", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogCurrentSlide {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogCurrentSlide", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogDestination {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogDestination", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogExitFullScreen {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogExitFullScreen", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogLength {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogLength", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogName {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogName", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogNewSlide {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogNewSlide", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogNoCurrentSlide {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogNoCurrentSlide", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogNoPreview {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogNoPreview", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogPreviewName {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogPreviewName", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogRecordAgain {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogRecordAgain", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogSaveForLater {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogSaveForLater", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogScene {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogScene", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogSceneName {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogSceneName", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportDialogTitle {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportDialogTitle", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportFailed {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportFailed", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportNotAdded {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportNotAdded", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportSavedToMediaLibrary {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportSavedToMediaLibrary", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2ImportShowRecording {
            get {
                return ResourceManager.GetString("ScreenRecorder2ImportShowRecording", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2InsertExistingError {
            get {
                return ResourceManager.GetString("ScreenRecorder2InsertExistingError", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2RecordingInUse {
            get {
                return ResourceManager.GetString("ScreenRecorder2RecordingInUse", resourceCulture);
            }
        }
        
        public static string ScreenRecorder2RecordingRecorded {
            get {
                return ResourceManager.GetString("ScreenRecorder2RecordingRecorded", resourceCulture);
            }
        }
        
        public static string ScreenRecording {
            get {
                return ResourceManager.GetString("ScreenRecording", resourceCulture);
            }
        }
        
        public static string ScreenRecordingLaunchError {
            get {
                return ResourceManager.GetString("ScreenRecordingLaunchError", resourceCulture);
            }
        }
        
        public static string ScreenRecordingsEllipsis {
            get {
                return ResourceManager.GetString("ScreenRecordingsEllipsis", resourceCulture);
            }
        }
        
        public static string ScreenRecordingsTab {
            get {
                return ResourceManager.GetString("ScreenRecordingsTab", resourceCulture);
            }
        }
        
        public static string Screenshot {
            get {
                return ResourceManager.GetString("Screenshot", resourceCulture);
            }
        }
        
        public static string ScreenshotNewLine {
            get {
                return ResourceManager.GetString("ScreenshotNewLine", resourceCulture);
            }
        }
        
        public static string ScreenshotToolTip {
            get {
                return ResourceManager.GetString("ScreenshotToolTip", resourceCulture);
            }
        }
        
        public static string ScrollingPanel {
            get {
                return ResourceManager.GetString("ScrollingPanel", resourceCulture);
            }
        }
        
        public static string ScrollingPanelToolTip {
            get {
                return ResourceManager.GetString("ScrollingPanelToolTip", resourceCulture);
            }
        }
        
        public static string SearchLanguagesEllipses {
            get {
                return ResourceManager.GetString("SearchLanguagesEllipses", resourceCulture);
            }
        }
        
        public static string SearchMedia {
            get {
                return ResourceManager.GetString("SearchMedia", resourceCulture);
            }
        }
        
        public static string SearchResults {
            get {
                return ResourceManager.GetString("SearchResults", resourceCulture);
            }
        }
        
        public static string SeekModeChangeTransactionName {
            get {
                return ResourceManager.GetString("SeekModeChangeTransactionName", resourceCulture);
            }
        }
        
        public static string SelectAFolder {
            get {
                return ResourceManager.GetString("SelectAFolder", resourceCulture);
            }
        }
        
        public static string SelectedQuestionFileIsInvalid {
            get {
                return ResourceManager.GetString("SelectedQuestionFileIsInvalid", resourceCulture);
            }
        }
        
        public static string SelectGlossary {
            get {
                return ResourceManager.GetString("SelectGlossary", resourceCulture);
            }
        }
        
        public static string SelectShapeToViewStates {
            get {
                return ResourceManager.GetString("SelectShapeToViewStates", resourceCulture);
            }
        }
        
        public static string SelectTargetLanguageForTranslation {
            get {
                return ResourceManager.GetString("SelectTargetLanguageForTranslation", resourceCulture);
            }
        }
        
        public static string SequenceDragAndDropQuestion {
            get {
                return ResourceManager.GetString("SequenceDragAndDropQuestion", resourceCulture);
            }
        }
        
        public static string SequenceDragDrop {
            get {
                return ResourceManager.GetString("SequenceDragDrop", resourceCulture);
            }
        }
        
        public static string SequenceDropDown {
            get {
                return ResourceManager.GetString("SequenceDropDown", resourceCulture);
            }
        }
        
        public static string SequenceDropDownQuestion {
            get {
                return ResourceManager.GetString("SequenceDropDownQuestion", resourceCulture);
            }
        }
        
        public static string SetAsDefaultSize {
            get {
                return ResourceManager.GetString("SetAsDefaultSize", resourceCulture);
            }
        }
        
        public static string SetAsDefaultTitle {
            get {
                return ResourceManager.GetString("SetAsDefaultTitle", resourceCulture);
            }
        }
        
        public static string SetAsNewLineStarting {
            get {
                return ResourceManager.GetString("SetAsNewLineStarting", resourceCulture);
            }
        }
        
        public static string SetDoubleMouseClick {
            get {
                return ResourceManager.GetString("SetDoubleMouseClick", resourceCulture);
            }
        }
        
        public static string SetNoMouseClick {
            get {
                return ResourceManager.GetString("SetNoMouseClick", resourceCulture);
            }
        }
        
        public static string SetSingleMouseClick {
            get {
                return ResourceManager.GetString("SetSingleMouseClick", resourceCulture);
            }
        }
        
        public static string SetTheOrderDragItemsWillAppear {
            get {
                return ResourceManager.GetString("SetTheOrderDragItemsWillAppear", resourceCulture);
            }
        }
        
        public static string Setting {
            get {
                return ResourceManager.GetString("Setting", resourceCulture);
            }
        }
        
        public static string Settings {
            get {
                return ResourceManager.GetString("Settings", resourceCulture);
            }
        }
        
        public static string Shapes {
            get {
                return ResourceManager.GetString("Shapes", resourceCulture);
            }
        }
        
        public static string ShareAFolder {
            get {
                return ResourceManager.GetString("ShareAFolder", resourceCulture);
            }
        }
        
        public static string SharedFolderName {
            get {
                return ResourceManager.GetString("SharedFolderName", resourceCulture);
            }
        }
        
        public static string SharedFolderTreeName {
            get {
                return ResourceManager.GetString("SharedFolderTreeName", resourceCulture);
            }
        }
        
        public static string ShareFolderGroupTitle {
            get {
                return ResourceManager.GetString("ShareFolderGroupTitle", resourceCulture);
            }
        }
        
        public static string ShareSettings {
            get {
                return ResourceManager.GetString("ShareSettings", resourceCulture);
            }
        }
        
        public static string ShareSettingsCommandText {
            get {
                return ResourceManager.GetString("ShareSettingsCommandText", resourceCulture);
            }
        }
        
        public static string ShareSettingsUpdated {
            get {
                return ResourceManager.GetString("ShareSettingsUpdated", resourceCulture);
            }
        }
        
        public static string ShortAnswer {
            get {
                return ResourceManager.GetString("ShortAnswer", resourceCulture);
            }
        }
        
        public static string ShortcutKeys {
            get {
                return ResourceManager.GetString("ShortcutKeys", resourceCulture);
            }
        }
        
        public static string ShowAiWriterCommandText {
            get {
                return ResourceManager.GetString("ShowAiWriterCommandText", resourceCulture);
            }
        }
        
        public static string ShowAiWriterCommandToolTip {
            get {
                return ResourceManager.GetString("ShowAiWriterCommandToolTip", resourceCulture);
            }
        }
        
        public static string ShowAllOnHover {
            get {
                return ResourceManager.GetString("ShowAllOnHover", resourceCulture);
            }
        }
        
        public static string ShowAllOnHoverToolTip {
            get {
                return ResourceManager.GetString("ShowAllOnHoverToolTip", resourceCulture);
            }
        }
        
        public static string ShowClickEffects {
            get {
                return ResourceManager.GetString("ShowClickEffects", resourceCulture);
            }
        }
        
        public static string ShowClickEffectsToolTip {
            get {
                return ResourceManager.GetString("ShowClickEffectsToolTip", resourceCulture);
            }
        }
        
        public static string ShowInAssetLibrary {
            get {
                return ResourceManager.GetString("ShowInAssetLibrary", resourceCulture);
            }
        }
        
        public static string ShowNextSlideButtonColon {
            get {
                return ResourceManager.GetString("ShowNextSlideButtonColon", resourceCulture);
            }
        }
        
        public static string ShowNextSlideButtonToolTip {
            get {
                return ResourceManager.GetString("ShowNextSlideButtonToolTip", resourceCulture);
            }
        }
        
        public static string ShuffleColon {
            get {
                return ResourceManager.GetString("ShuffleColon", resourceCulture);
            }
        }
        
        public static string ShuffleTypeToolTip {
            get {
                return ResourceManager.GetString("ShuffleTypeToolTip", resourceCulture);
            }
        }
        
        public static string Simulation {
            get {
                return ResourceManager.GetString("Simulation", resourceCulture);
            }
        }
        
        public static string Single {
            get {
                return ResourceManager.GetString("Single", resourceCulture);
            }
        }
        
        public static string SingleMouseClickToolTip {
            get {
                return ResourceManager.GetString("SingleMouseClickToolTip", resourceCulture);
            }
        }
        
        public static string SixteenByNine {
            get {
                return ResourceManager.GetString("SixteenByNine", resourceCulture);
            }
        }
        
        public static string Slide {
            get {
                return ResourceManager.GetString("Slide", resourceCulture);
            }
        }
        
        public static string SlideAdvanceMode {
            get {
                return ResourceManager.GetString("SlideAdvanceMode", resourceCulture);
            }
        }
        
        public static string SlideDrawForX {
            get {
                return ResourceManager.GetString("SlideDrawForX", resourceCulture);
            }
        }
        
        public static string SlideHeaderComboItem {
            get {
                return ResourceManager.GetString("SlideHeaderComboItem", resourceCulture);
            }
        }
        
        public static string SlideLayer {
            get {
                return ResourceManager.GetString("SlideLayer", resourceCulture);
            }
        }
        
        public static string SlideLayerDefaults {
            get {
                return ResourceManager.GetString("SlideLayerDefaults", resourceCulture);
            }
        }
        
        public static string SlideLayerProperties {
            get {
                return ResourceManager.GetString("SlideLayerProperties", resourceCulture);
            }
        }
        
        public static string SlideLayers {
            get {
                return ResourceManager.GetString("SlideLayers", resourceCulture);
            }
        }
        
        public static string SlideNaviControls {
            get {
                return ResourceManager.GetString("SlideNaviControls", resourceCulture);
            }
        }
        
        public static string SlideNavigationAndGestures {
            get {
                return ResourceManager.GetString("SlideNavigationAndGestures", resourceCulture);
            }
        }
        
        public static string SlideNewLineSize {
            get {
                return ResourceManager.GetString("SlideNewLineSize", resourceCulture);
            }
        }
        
        public static string SlideNewlineView {
            get {
                return ResourceManager.GetString("SlideNewlineView", resourceCulture);
            }
        }
        
        public static string SlideNotInMenuToolTip {
            get {
                return ResourceManager.GetString("SlideNotInMenuToolTip", resourceCulture);
            }
        }
        
        public static string SlideNumber {
            get {
                return ResourceManager.GetString("SlideNumber", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap SlideNumber16x16 {
            get {
                object obj = ResourceManager.GetObject("SlideNumber16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SlideNumberComboItem {
            get {
                return ResourceManager.GetString("SlideNumberComboItem", resourceCulture);
            }
        }
        
        public static string SlideNumberContextMenuTitle {
            get {
                return ResourceManager.GetString("SlideNumberContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlideNumberDialogToolTip {
            get {
                return ResourceManager.GetString("SlideNumberDialogToolTip", resourceCulture);
            }
        }
        
        public static string SlideNumberInCurrentMenuSectionComboItem {
            get {
                return ResourceManager.GetString("SlideNumberInCurrentMenuSectionComboItem", resourceCulture);
            }
        }
        
        public static string SlideNumberInCurrentMenuSectionContextMenuTitle {
            get {
                return ResourceManager.GetString("SlideNumberInCurrentMenuSectionContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlideNumberInCurrentSceneComboItem {
            get {
                return ResourceManager.GetString("SlideNumberInCurrentSceneComboItem", resourceCulture);
            }
        }
        
        public static string SlideNumberInCurrentSceneContextMenuTitle {
            get {
                return ResourceManager.GetString("SlideNumberInCurrentSceneContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlideNumberInMenu {
            get {
                return ResourceManager.GetString("SlideNumberInMenu", resourceCulture);
            }
        }
        
        public static string SlideNumberInProject {
            get {
                return ResourceManager.GetString("SlideNumberInProject", resourceCulture);
            }
        }
        
        public static string SlideNumberReferenceErrorTooltip {
            get {
                return ResourceManager.GetString("SlideNumberReferenceErrorTooltip", resourceCulture);
            }
        }
        
        public static string SlideNumberToolTip {
            get {
                return ResourceManager.GetString("SlideNumberToolTip", resourceCulture);
            }
        }
        
        public static string SlideNumberTransactionName {
            get {
                return ResourceManager.GetString("SlideNumberTransactionName", resourceCulture);
            }
        }
        
        public static string SlidePlayerControlsTransactionName {
            get {
                return ResourceManager.GetString("SlidePlayerControlsTransactionName", resourceCulture);
            }
        }
        
        public static string SlidePlayerFeatures {
            get {
                return ResourceManager.GetString("SlidePlayerFeatures", resourceCulture);
            }
        }
        
        public static string SlidePlayerTabsTransactionName {
            get {
                return ResourceManager.GetString("SlidePlayerTabsTransactionName", resourceCulture);
            }
        }
        
        public static string SlideProperties {
            get {
                return ResourceManager.GetString("SlideProperties", resourceCulture);
            }
        }
        
        public static string Slider {
            get {
                return ResourceManager.GetString("Slider", resourceCulture);
            }
        }
        
        public static string SliderDesignHeightToolTip {
            get {
                return ResourceManager.GetString("SliderDesignHeightToolTip", resourceCulture);
            }
        }
        
        public static string SliderDesignWidthToolTip {
            get {
                return ResourceManager.GetString("SliderDesignWidthToolTip", resourceCulture);
            }
        }
        
        public static string SlideReferenceComboItem {
            get {
                return ResourceManager.GetString("SlideReferenceComboItem", resourceCulture);
            }
        }
        
        public static string SlideReferenceContextMenuTitle {
            get {
                return ResourceManager.GetString("SlideReferenceContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SliderEndValue {
            get {
                return ResourceManager.GetString("SliderEndValue", resourceCulture);
            }
        }
        
        public static string SliderFormatHeightToolTip {
            get {
                return ResourceManager.GetString("SliderFormatHeightToolTip", resourceCulture);
            }
        }
        
        public static string SliderFormatWidthToolTip {
            get {
                return ResourceManager.GetString("SliderFormatWidthToolTip", resourceCulture);
            }
        }
        
        public static string SliderInitialValue {
            get {
                return ResourceManager.GetString("SliderInitialValue", resourceCulture);
            }
        }
        
        public static string SliderProperties {
            get {
                return ResourceManager.GetString("SliderProperties", resourceCulture);
            }
        }
        
        public static string SliderStartValue {
            get {
                return ResourceManager.GetString("SliderStartValue", resourceCulture);
            }
        }
        
        public static string SliderStep {
            get {
                return ResourceManager.GetString("SliderStep", resourceCulture);
            }
        }
        
        public static string SliderTools {
            get {
                return ResourceManager.GetString("SliderTools", resourceCulture);
            }
        }
        
        public static string SliderTrackChange {
            get {
                return ResourceManager.GetString("SliderTrackChange", resourceCulture);
            }
        }
        
        public static string SlideSelected {
            get {
                return ResourceManager.GetString("SlideSelected", resourceCulture);
            }
        }
        
        public static string SlideSizeToolTip {
            get {
                return ResourceManager.GetString("SlideSizeToolTip", resourceCulture);
            }
        }
        
        public static string SlidesViewedInCourse {
            get {
                return ResourceManager.GetString("SlidesViewedInCourse", resourceCulture);
            }
        }
        
        public static string SlidesViewedInCourseComboItem {
            get {
                return ResourceManager.GetString("SlidesViewedInCourseComboItem", resourceCulture);
            }
        }
        
        public static string SlidesViewedInCourseContextMenuTitle {
            get {
                return ResourceManager.GetString("SlidesViewedInCourseContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlidesViewedInCourseToolTip {
            get {
                return ResourceManager.GetString("SlidesViewedInCourseToolTip", resourceCulture);
            }
        }
        
        public static string SlidesViewedInCourseTransactionName {
            get {
                return ResourceManager.GetString("SlidesViewedInCourseTransactionName", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenu {
            get {
                return ResourceManager.GetString("SlidesViewedInMenu", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenuComboItem {
            get {
                return ResourceManager.GetString("SlidesViewedInMenuComboItem", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenuContextMenuTitle {
            get {
                return ResourceManager.GetString("SlidesViewedInMenuContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenuSectionComboItem {
            get {
                return ResourceManager.GetString("SlidesViewedInMenuSectionComboItem", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenuSectionContextMenuTitle {
            get {
                return ResourceManager.GetString("SlidesViewedInMenuSectionContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenuToolTip {
            get {
                return ResourceManager.GetString("SlidesViewedInMenuToolTip", resourceCulture);
            }
        }
        
        public static string SlidesViewedInMenuXofY {
            get {
                return ResourceManager.GetString("SlidesViewedInMenuXofY", resourceCulture);
            }
        }
        
        public static string SlidesViewedInSceneComboItem {
            get {
                return ResourceManager.GetString("SlidesViewedInSceneComboItem", resourceCulture);
            }
        }
        
        public static string SlidesViewedInSceneContextMenuTitle {
            get {
                return ResourceManager.GetString("SlidesViewedInSceneContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlidesViewedTrackingModeSetTo {
            get {
                return ResourceManager.GetString("SlidesViewedTrackingModeSetTo", resourceCulture);
            }
        }
        
        public static string SlidesViewedXofY {
            get {
                return ResourceManager.GetString("SlidesViewedXofY", resourceCulture);
            }
        }
        
        public static string SlideTitleComboItem {
            get {
                return ResourceManager.GetString("SlideTitleComboItem", resourceCulture);
            }
        }
        
        public static string SlideTitleContextMenuTitle {
            get {
                return ResourceManager.GetString("SlideTitleContextMenuTitle", resourceCulture);
            }
        }
        
        public static string SlideView {
            get {
                return ResourceManager.GetString("SlideView", resourceCulture);
            }
        }
        
        public static string SlideWithNumber {
            get {
                return ResourceManager.GetString("SlideWithNumber", resourceCulture);
            }
        }
        
        public static string Slow {
            get {
                return ResourceManager.GetString("Slow", resourceCulture);
            }
        }
        
        public static string SnapToTargetsX {
            get {
                return ResourceManager.GetString("SnapToTargetsX", resourceCulture);
            }
        }
        
        public static string SomeFolders {
            get {
                return ResourceManager.GetString("SomeFolders", resourceCulture);
            }
        }
        
        public static string SomeFoldersSelected {
            get {
                return ResourceManager.GetString("SomeFoldersSelected", resourceCulture);
            }
        }
        
        public static string SomeItems {
            get {
                return ResourceManager.GetString("SomeItems", resourceCulture);
            }
        }
        
        public static string SomeItemsSelected {
            get {
                return ResourceManager.GetString("SomeItemsSelected", resourceCulture);
            }
        }
        
        public static string SomeItemsSomeShown {
            get {
                return ResourceManager.GetString("SomeItemsSomeShown", resourceCulture);
            }
        }
        
        public static string SortAtoZ {
            get {
                return ResourceManager.GetString("SortAtoZ", resourceCulture);
            }
        }
        
        public static string SortNewest {
            get {
                return ResourceManager.GetString("SortNewest", resourceCulture);
            }
        }
        
        public static string SortOldest {
            get {
                return ResourceManager.GetString("SortOldest", resourceCulture);
            }
        }
        
        public static string SortPopularity {
            get {
                return ResourceManager.GetString("SortPopularity", resourceCulture);
            }
        }
        
        public static string SortZtoA {
            get {
                return ResourceManager.GetString("SortZtoA", resourceCulture);
            }
        }
        
        public static string SoundEdit {
            get {
                return ResourceManager.GetString("SoundEdit", resourceCulture);
            }
        }
        
        public static string SoundNewLine {
            get {
                return ResourceManager.GetString("SoundNewLine", resourceCulture);
            }
        }
        
        public static string SourceLanguageColon {
            get {
                return ResourceManager.GetString("SourceLanguageColon", resourceCulture);
            }
        }
        
        public static string SpecifyCorrectChoice {
            get {
                return ResourceManager.GetString("SpecifyCorrectChoice", resourceCulture);
            }
        }
        
        public static string SplitCells {
            get {
                return ResourceManager.GetString("SplitCells", resourceCulture);
            }
        }
        
        public static string SplitNewlineCells {
            get {
                return ResourceManager.GetString("SplitNewlineCells", resourceCulture);
            }
        }
        
        public static string StackedText {
            get {
                return ResourceManager.GetString("StackedText", resourceCulture);
            }
        }
        
        public static string StarDesignStar {
            get {
                return ResourceManager.GetString("StarDesignStar", resourceCulture);
            }
        }
        
        public static string StarDesignStarLarge {
            get {
                return ResourceManager.GetString("StarDesignStarLarge", resourceCulture);
            }
        }
        
        public static string StarDesignStarLargeResult {
            get {
                return ResourceManager.GetString("StarDesignStarLargeResult", resourceCulture);
            }
        }
        
        public static string StarFormatStart {
            get {
                return ResourceManager.GetString("StarFormatStart", resourceCulture);
            }
        }
        
        public static string StarOptionsStar {
            get {
                return ResourceManager.GetString("StarOptionsStar", resourceCulture);
            }
        }
        
        public static string StartColon {
            get {
                return ResourceManager.GetString("StartColon", resourceCulture);
            }
        }
        
        public static string StartingNewLineScene {
            get {
                return ResourceManager.GetString("StartingNewLineScene", resourceCulture);
            }
        }
        
        public static string StartingScene {
            get {
                return ResourceManager.GetString("StartingScene", resourceCulture);
            }
        }
        
        public static string StartingSceneToolTip {
            get {
                return ResourceManager.GetString("StartingSceneToolTip", resourceCulture);
            }
        }
        
        public static string StartPageConnectedLine1 {
            get {
                return ResourceManager.GetString("StartPageConnectedLine1", resourceCulture);
            }
        }
        
        public static string StartPageConnectedLine2 {
            get {
                return ResourceManager.GetString("StartPageConnectedLine2", resourceCulture);
            }
        }
        
        public static string StartPageLinkLandaraLibrary {
            get {
                return ResourceManager.GetString("StartPageLinkLandaraLibrary", resourceCulture);
            }
        }
        
        public static string StartPageLinkFromProjectTemplate {
            get {
                return ResourceManager.GetString("StartPageLinkFromProjectTemplate", resourceCulture);
            }
        }
        
        public static string StartPageLinkImport {
            get {
                return ResourceManager.GetString("StartPageLinkImport", resourceCulture);
            }
        }
        
        public static string StartPageLinkImportEngage {
            get {
                return ResourceManager.GetString("StartPageLinkImportEngage", resourceCulture);
            }
        }
        
        public static string StartPageLinkImportPowerPoint {
            get {
                return ResourceManager.GetString("StartPageLinkImportPowerPoint", resourceCulture);
            }
        }
        
        public static string StartPageLinkImportQuizmaker {
            get {
                return ResourceManager.GetString("StartPageLinkImportQuizmaker", resourceCulture);
            }
        }
        
        public static string StartPageLinkRecordScreen {
            get {
                return ResourceManager.GetString("StartPageLinkRecordScreen", resourceCulture);
            }
        }
        
        public static string StartPageLinkTeamSlides {
            get {
                return ResourceManager.GetString("StartPageLinkTeamSlides", resourceCulture);
            }
        }
        
        public static string Statement {
            get {
                return ResourceManager.GetString("Statement", resourceCulture);
            }
        }
        
        public static string StateResetTransactionName {
            get {
                return ResourceManager.GetString("StateResetTransactionName", resourceCulture);
            }
        }
        
        public static string States {
            get {
                return ResourceManager.GetString("States", resourceCulture);
            }
        }
        
        public static string StatesForX {
            get {
                return ResourceManager.GetString("StatesForX", resourceCulture);
            }
        }
        
        public static string StatesForXDashY {
            get {
                return ResourceManager.GetString("StatesForXDashY", resourceCulture);
            }
        }
        
        public static string StepColon {
            get {
                return ResourceManager.GetString("StepColon", resourceCulture);
            }
        }
        
        public static string StopOtherSubSlidesChangeTransactionName {
            get {
                return ResourceManager.GetString("StopOtherSubSlidesChangeTransactionName", resourceCulture);
            }
        }
        
        public static string StopRecording {
            get {
                return ResourceManager.GetString("StopRecording", resourceCulture);
            }
        }
        
        public static string Story {
            get {
                return ResourceManager.GetString("Story", resourceCulture);
            }
        }
        
        public static string StoryBoardActionAttemptFailure {
            get {
                return ResourceManager.GetString("StoryBoardActionAttemptFailure", resourceCulture);
            }
        }
        
        public static string StoryBoardActionBranching {
            get {
                return ResourceManager.GetString("StoryBoardActionBranching", resourceCulture);
            }
        }
        
        public static string StoryBoardActionCreateQuestionSlide {
            get {
                return ResourceManager.GetString("StoryBoardActionCreateQuestionSlide", resourceCulture);
            }
        }
        
        public static string StoryBoardActionCreateSlide {
            get {
                return ResourceManager.GetString("StoryBoardActionCreateSlide", resourceCulture);
            }
        }
        
        public static string StoryBoardActionFailure {
            get {
                return ResourceManager.GetString("StoryBoardActionFailure", resourceCulture);
            }
        }
        
        public static string StoryBoardActionJumpToScene {
            get {
                return ResourceManager.GetString("StoryBoardActionJumpToScene", resourceCulture);
            }
        }
        
        public static string StoryBoardActionJumpToSlide {
            get {
                return ResourceManager.GetString("StoryBoardActionJumpToSlide", resourceCulture);
            }
        }
        
        public static string StoryBoardActionNextSlide {
            get {
                return ResourceManager.GetString("StoryBoardActionNextSlide", resourceCulture);
            }
        }
        
        public static string StoryBoardActionOtherBranching {
            get {
                return ResourceManager.GetString("StoryBoardActionOtherBranching", resourceCulture);
            }
        }
        
        public static string StoryBoardActionQuizScene {
            get {
                return ResourceManager.GetString("StoryBoardActionQuizScene", resourceCulture);
            }
        }
        
        public static string StoryBoardActionSceneBranching {
            get {
                return ResourceManager.GetString("StoryBoardActionSceneBranching", resourceCulture);
            }
        }
        
        public static string StoryBoardActionSuccess {
            get {
                return ResourceManager.GetString("StoryBoardActionSuccess", resourceCulture);
            }
        }
        
        public static string Storyline {
            get {
                return ResourceManager.GetString("Storyline", resourceCulture);
            }
        }
        
        public static string Storyline360NewVersionFormat {
            get {
                return ResourceManager.GetString("Storyline360NewVersionFormat", resourceCulture);
            }
        }
        
        public static string Storyline360OldVersionFormat {
            get {
                return ResourceManager.GetString("Storyline360OldVersionFormat", resourceCulture);
            }
        }
        
        public static string Storyline360VersionFormat {
            get {
                return ResourceManager.GetString("Storyline360VersionFormat", resourceCulture);
            }
        }
        
        public static string StorylineLabs {
            get {
                return ResourceManager.GetString("StorylineLabs", resourceCulture);
            }
        }
        
        public static string StorylineLabsRibbon {
            get {
                return ResourceManager.GetString("StorylineLabsRibbon", resourceCulture);
            }
        }
        
        public static string StorylineNeedsToRestart {
            get {
                return ResourceManager.GetString("StorylineNeedsToRestart", resourceCulture);
            }
        }
        
        public static string StorylineThreeSixtyTemplatePackager {
            get {
                return ResourceManager.GetString("StorylineThreeSixtyTemplatePackager", resourceCulture);
            }
        }
    }
}
