namespace ElbeLia.Properties {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized static string similar to The Storyline update failed..
        /// </summary>
        public static string StorylineUpdateFailureTitle {
            get {
                return ResourceManager.GetString("StorylineUpdateFailureTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to You currently have one or more Storyline instances open, to update you need to close all open instances. Do you want to save your changes and close the program?.
        /// </summary>
        public static string StorylineUpdateRunningInstancePrompt {
            get {
                return ResourceManager.GetString("StorylineUpdateRunningInstancePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Story view.
        /// </summary>
        public static string StoryNewLineView {
            get {
                return ResourceManager.GetString("StoryNewLineView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to  To view a map of your scene and slides..
        /// </summary>
        public static string StoryViewToolTip {
            get {
                return ResourceManager.GetString("StoryViewToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Straight.
        /// </summary>
        public static string StraightPointerPath {
            get {
                return ResourceManager.GetString("StraightPointerPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Points from the ends of the hotspot to the player&apos;s mouse in a straight line..
        /// </summary>
        public static string StraightPointerPathToolTip {
            get {
                return ResourceManager.GetString("StraightPointerPathToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Structure.
        /// </summary>
        public static string Structure {
            get {
                return ResourceManager.GetString("Structure", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to You do not have any styled glossaries on your subscription. Please purchase a styled glossary to use this feature..
        /// </summary>
        public static string StyledSubscriptionHasNoGlossariesMessage {
            get {
                return ResourceManager.GetString("StyledSubscriptionHasNoGlossariesMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Submit.
        /// </summary>
        public static string SubmitColon {
            get {
                return ResourceManager.GetString("SubmitColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Submit hotspot.
        /// </summary>
        public static string SubmitHotspotToolTip {
            get {
                return ResourceManager.GetString("SubmitHotspotToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to In this slide, fill in the labels for each field, and then use the Inspector to set the States for each Field. When you are finished, click the Hotspot button, and then select Auto-Generate to add a &quot;drop zone&quot; where you can reset all fields.
        ///
        ///You do not need to distribute a hotspot over the fields, just below them.
        ///
        ///If this slide is over two views, that&apos;s okay, but check that the last update you have made is at the end of the second view..
        /// </summary>
        public static string SubmitInstructions {
            get {
                return ResourceManager.GetString("SubmitInstructions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Interactions.
        /// </summary>
        public static string SurveyInteractions {
            get {
                return ResourceManager.GetString("SurveyInteractions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Question -.
        /// </summary>
        public static string SurveyNewLineQuestion {
            get {
                return ResourceManager.GetString("SurveyNewLineQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Question ... of.
        /// </summary>
        public static string SurveyQuestionEllipses {
            get {
                return ResourceManager.GetString("SurveyQuestionEllipses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Survey Questions.
        /// </summary>
        public static string SurveyQuestions {
            get {
                return ResourceManager.GetString("SurveyQuestions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Question score values only work with slides in scored quizzes, so please remove all values in score entry fields: .
        /// </summary>
        public static string SurveyQuestionsCannotHaveScoreValue {
            get {
                return ResourceManager.GetString("SurveyQuestionsCannotHaveScoreValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Draw From Bank.
        /// </summary>
        public static string TabDrawFromBank {
            get {
                return ResourceManager.GetString("TabDrawFromBank", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Freeform.
        /// </summary>
        public static string TabFreeform {
            get {
                return ResourceManager.GetString("TabFreeform", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Graded.
        /// </summary>
        public static string TabGraded {
            get {
                return ResourceManager.GetString("TabGraded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Size.
        /// </summary>
        public static string Table_Size {
            get {
                return ResourceManager.GetString("Table Size", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the overall height of the table..
        /// </summary>
        public static string TableHeightToolTip {
            get {
                return ResourceManager.GetString("TableHeightToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table of &amp; Contents.
        /// </summary>
        public static string TableOfAndContents {
            get {
                return ResourceManager.GetString("TableOfAndContents", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select this to show the outline view with a table of contents that takes up the whole slide view..
        /// </summary>
        public static string TableOfContentsToolTip {
            get {
                return ResourceManager.GetString("TableOfContentsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Light.
        /// </summary>
        public static string TableQuickStyleLightCategory {
            get {
                return ResourceManager.GetString("TableQuickStyleLightCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Medium.
        /// </summary>
        public static string TableQuickStyleMediumCategory {
            get {
                return ResourceManager.GetString("TableQuickStyleMediumCategory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to All Borders.
        /// </summary>
        public static string TablesAllBorders {
            get {
                return ResourceManager.GetString("TablesAllBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Bottom Border.
        /// </summary>
        public static string TablesBottomBorder {
            get {
                return ResourceManager.GetString("TablesBottomBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside Borders.
        /// </summary>
        public static string TablesInsideBorders {
            get {
                return ResourceManager.GetString("TablesInsideBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside Horizontal Border.
        /// </summary>
        public static string TablesInsideHorizontalBorder {
            get {
                return ResourceManager.GetString("TablesInsideHorizontalBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Inside Vertical Border.
        /// </summary>
        public static string TablesInsideVerticalBorder {
            get {
                return ResourceManager.GetString("TablesInsideVerticalBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Left Border.
        /// </summary>
        public static string TablesLeftBorder {
            get {
                return ResourceManager.GetString("TablesLeftBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No Border.
        /// </summary>
        public static string TablesNoBorder {
            get {
                return ResourceManager.GetString("TablesNoBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Outside Borders.
        /// </summary>
        public static string TablesOutsideBorders {
            get {
                return ResourceManager.GetString("TablesOutsideBorders", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Right Border.
        /// </summary>
        public static string TablesRightBorder {
            get {
                return ResourceManager.GetString("TablesRightBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Top Border.
        /// </summary>
        public static string TablesTopBorder {
            get {
                return ResourceManager.GetString("TablesTopBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text Alignment.
        /// </summary>
        public static string TableTextAlignmentText {
            get {
                return ResourceManager.GetString("TableTextAlignmentText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Table Tools.
        /// </summary>
        public static string TableTools {
            get {
                return ResourceManager.GetString("TableTools", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Set the width of the table.
        /// </summary>
        public static string TableWidthTooltip {
            get {
                return ResourceManager.GetString("TableWidthTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Assessment.
        /// </summary>
        public static string TabNameAssessment {
            get {
                return ResourceManager.GetString("TabNameAssessment", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Blank Project.
        /// </summary>
        public static string TabNameBlankStory {
            get {
                return ResourceManager.GetString("TabNameBlankStory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Custom Project Templates.
        /// </summary>
        public static string TabNameCustomTemplates {
            get {
                return ResourceManager.GetString("TabNameCustomTemplates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Exploration.
        /// </summary>
        public static string TabNameExploration {
            get {
                return ResourceManager.GetString("TabNameExploration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import.
        /// </summary>
        public static string TabNameImport {
            get {
                return ResourceManager.GetString("TabNameImport", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Linear.
        /// </summary>
        public static string TabNameLinear {
            get {
                return ResourceManager.GetString("TabNameLinear", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Scenario Simulation.
        /// </summary>
        public static string TabNameScenarioSimulation {
            get {
                return ResourceManager.GetString("TabNameScenarioSimulation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Screen Recording.
        /// </summary>
        public static string TabNameScreenRecording {
            get {
                return ResourceManager.GetString("TabNameScreenRecording", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Notes.
        /// </summary>
        public static string TabNotes {
            get {
                return ResourceManager.GetString("TabNotes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Story view.
        /// </summary>
        public static string TabPageStoryView {
            get {
                return ResourceManager.GetString("TabPageStoryView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Result.
        /// </summary>
        public static string TabResult {
            get {
                return ResourceManager.GetString("TabResult", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab.
        /// </summary>
        public static string Tabs {
            get {
                return ResourceManager.GetString("Tabs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab States.
        /// </summary>
        public static string TabStates {
            get {
                return ResourceManager.GetString("TabStates", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Survey.
        /// </summary>
        public static string TabSurvey {
            get {
                return ResourceManager.GetString("TabSurvey", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timeline.
        /// </summary>
        public static string TabTimeline {
            get {
                return ResourceManager.GetString("TabTimeline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Tab-X.
        /// </summary>
        public static string TabX {
            get {
                return ResourceManager.GetString("TabX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Target languages.
        /// </summary>
        public static string TargetLanguages {
            get {
                return ResourceManager.GetString("TargetLanguages", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to No languages found..
        /// </summary>
        public static string TargetLanguageSearchNoLanguagesFound {
            get {
                return ResourceManager.GetString("TargetLanguageSearchNoLanguagesFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Team Lesson.
        /// </summary>
        public static string TeamSlides {
            get {
                return ResourceManager.GetString("TeamSlides", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to None.
        /// </summary>
        public static string TeamSlidesNoneFolderName {
            get {
                return ResourceManager.GetString("TeamSlidesNoneFolderName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Successfully published to Team Lesson.
        /// </summary>
        public static string TeamSlidesPublishedSuccessfully {
            get {
                return ResourceManager.GetString("TeamSlidesPublishedSuccessfully", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Sorry, something went wrong when publishing to Team Lesson, please try again or contact support.
        ///------
        ///{0}.
        /// </summary>
        public static string TeamSlidesPublishingError {
            get {
                return ResourceManager.GetString("TeamSlidesPublishingError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file <b>{0}</b> is missing. A new project is being created..
        /// </summary>
        public static string TemplateFileIsMissing {
            get {
                return ResourceManager.GetString("TemplateFileIsMissing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Templates.
        /// </summary>
        public static string TemplatesTab {
            get {
                return ResourceManager.GetString("TemplatesTab", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Test Mode Options.
        /// </summary>
        public static string TestModeOptions {
            get {
                return ResourceManager.GetString("TestModeOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Test Mode Steps.
        /// </summary>
        public static string TestModeSteps {
            get {
                return ResourceManager.GetString("TestModeSteps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Scene .
        /// </summary>
        public static string TestScene {
            get {
                return ResourceManager.GetString("TestScene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Test Slide Options.
        /// </summary>
        public static string TestSlideOptions {
            get {
                return ResourceManager.GetString("TestSlideOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Text.
        /// </summary>
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Acceptable Answers:.
        /// </summary>
        public static string TextEntryAcceptableAnswersLabel {
            get {
                return ResourceManager.GetString("TextEntryAcceptableAnswersLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Text entry field.
        /// </summary>
        public static string TextEntryField {
            get {
                return ResourceManager.GetString("TextEntryField", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Acceptable Answers.
        /// </summary>
        public static string TextEntryQuestionControlLabelChoices {
            get {
                return ResourceManager.GetString("TextEntryQuestionControlLabelChoices", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Text Entry.
        /// </summary>
        public static string TextSpaceEntry {
            get {
                return ResourceManager.GetString("TextSpaceEntry", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Theme - .
        /// </summary>
        public static string ThemeNewLine {
            get {
                return ResourceManager.GetString("ThemeNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Theme Preview.
        /// </summary>
        public static string ThemePreview {
            get {
                return ResourceManager.GetString("ThemePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Build a new theme or import an existing theme..
        /// </summary>
        public static string ThemeTooltip {
            get {
                return ResourceManager.GetString("ThemeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to This interaction.
        /// </summary>
        public static string ThisInteraction {
            get {
                return ResourceManager.GetString("ThisInteraction", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to 360 image.
        /// </summary>
        public static string ThreeSixtyDegreeImage {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Add a 360° image from a file..
        /// </summary>
        public static string ThreeSixtyDegreeImageToolTip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeImageToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Markers &amp; Hotspots.
        /// </summary>
        public static string ThreeSixtyDegreeMarkersAndHotspots {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMarkersAndHotspots", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Select marker accent color..
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonAccentColorTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonAccentColorTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Style 1.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonStyle1 {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonStyle1", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Style 2.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonStyle2 {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonStyle2", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Style 3.
        /// </summary>
        public static string ThreeSixtyDegreeMediaButtonStyle3 {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaButtonStyle3", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Instructions.
        /// </summary>
        public static string ThreeSixtyDegreeMediaHotspotHint {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Instructions explaining how to hover over 360° hotspots to view information or navigate to a different scene..
        /// </summary>
        public static string ThreeSixtyDegreeMediaHotspotHintTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaHotspotHintTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Corner style - .
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerCornersNewLine {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerCornersNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Rounded.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerCornersRounded {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerCornersRounded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to The marker&apos;s corners will be rounded..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerCornersRoundedTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerCornersRoundedTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Angled.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerCornersSquare {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerCornersSquare", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to The marker&apos;s corners will be angled..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerCornersSquareTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerCornersSquareTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Select marker corner style..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerCornersTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerCornersTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Remove connector.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerHideConnector {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerHideConnector", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to If checked, the marker will be displayed without a drop-line connector..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerHideConnectorTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerHideConnectorTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Icon style - .
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIconNewLine {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIconNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a different marker icon..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerIconTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerIconTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Labels.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerLabel {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Select a different marker label..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerLabelTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerLabelTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Switch type.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerSwitchType {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerSwitchType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Switch the type of marker.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerSwitchTypeTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerSwitchTypeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Trigger - .
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerTrigger {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTrigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Add Trigger - Markers can be one-way (displayed when the e-Learning course begins) or two way (displayed only when a trigger is executed)..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerTriggerAddTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTriggerAddTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Markers can be one-way (displayed when the e-Learning course begins) or two way (displayed only when a trigger is executed)..
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerTriggerEnableDisableTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTriggerEnableDisableTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Hotspot.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerTypeHotspot {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTypeHotspot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Marker.
        /// </summary>
        public static string ThreeSixtyDegreeMediaMarkerTypeMarker {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaMarkerTypeMarker", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Select a slide to preview how it will look in the 360° image..
        /// </summary>
        public static string ThreeSixtyDegreeMediaPreviewSlideCommandToolTip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaPreviewSlideCommandToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Markers &amp; hotspots are a great way to provide information, or provide additional interactions with your 360° image..
        /// </summary>
        public static string ThreeSixtyDegreeMediaTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Hotspots are a set of interactive areas anywhere on the image. Hotspots can be scored, display information or enable a user to jump to another view..
        /// </summary>
        public static string ThreeSixtyDegreeMediaTooltipHotspotTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaTooltipHotspotTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Markers are interactive icons placed on specific degree views which allow learners to realize these views..
        /// </summary>
        public static string ThreeSixtyDegreeMediaTooltipMarkerTooltip {
            get {
                return ResourceManager.GetString("ThreeSixtyDegreeMediaTooltipMarkerTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Border.
        /// </summary>
        public static string ThumbBorder {
            get {
                return ResourceManager.GetString("ThumbBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Select a border for slider&apos;s thumb.
        /// </summary>
        public static string ThumbBorderToolTip {
            get {
                return ResourceManager.GetString("ThumbBorderToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Effect.
        /// </summary>
        public static string ThumbEffects {
            get {
                return ResourceManager.GetString("ThumbEffects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Choose an effect for slider&apos;s thumb.
        /// </summary>
        public static string ThumbEffectsToolTip {
            get {
                return ResourceManager.GetString("ThumbEffectsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Fill.
        /// </summary>
        public static string ThumbFill {
            get {
                return ResourceManager.GetString("ThumbFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Select a fill for slider&apos;s thumb.
        /// </summary>
        public static string ThumbFillToolTip {
            get {
                return ResourceManager.GetString("ThumbFillToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Thumbnail Palette generation failed..
        /// </summary>
        public static string ThumbnailPaletteGenerationFailed {
            get {
                return ResourceManager.GetString("ThumbnailPaletteGenerationFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Thumbnails.
        /// </summary>
        public static string Thumbnails {
            get {
                return ResourceManager.GetString("Thumbnails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Styles.
        /// </summary>
        public static string ThumbStyles {
            get {
                return ResourceManager.GetString("ThumbStyles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Time:.
        /// </summary>
        public static string TimeColon {
            get {
                return ResourceManager.GetString("TimeColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Timed quiz.
        /// </summary>
        public static string TimedQuiz {
            get {
                return ResourceManager.GetString("TimedQuiz", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to  To add a time limit to this quiz..
        /// </summary>
        public static string TimedQuizTooltip {
            get {
                return ResourceManager.GetString("TimedQuizTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timer Format.
        /// </summary>
        public static string TimerFormat {
            get {
                return ResourceManager.GetString("TimerFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Timer Formatt:.
        /// </summary>
        public static string TimerFormatColon {
            get {
                return ResourceManager.GetString("TimerFormatColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The amount of time that can pass between each time data is submitted to the LMS. The larger the time delay, the less precise the results of reporting may be..
        /// </summary>
        public static string TimeTooltip {
            get {
                return ResourceManager.GetString("TimeTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Title.
        /// </summary>
        public static string TitleText {
            get {
                return ResourceManager.GetString("TitleText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Start / End Frame.
        /// </summary>
        public static string ToggleStartEndFrame {
            get {
                return ResourceManager.GetString("ToggleStartEndFrame", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Number of Questions.
        /// </summary>
        public static string TotalNumberOfQuestions {
            get {
                return ResourceManager.GetString("TotalNumberOfQuestions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Show _ questions per attempt.
        /// </summary>
        public static string TotalNumberOfQuestionsToAsk {
            get {
                return ResourceManager.GetString("TotalNumberOfQuestionsToAsk", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Totals.
        /// </summary>
        public static string Totals {
            get {
                return ResourceManager.GetString("Totals", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Total Scenes in Course.
        /// </summary>
        public static string TotalScenesInCourseComboItem {
            get {
                return ResourceManager.GetString("TotalScenesInCourseComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Total Scenes in Course.
        /// </summary>
        public static string TotalScenesInCourseContextMenuTitle {
            get {
                return ResourceManager.GetString("TotalScenesInCourseContextMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Sections in Menu.
        /// </summary>
        public static string TotalSectionsInMenuComboItem {
            get {
                return ResourceManager.GetString("TotalSectionsInMenuComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Sections in Menu.
        /// </summary>
        public static string TotalSectionsInMenuContextMenuTitle {
            get {
                return ResourceManager.GetString("TotalSectionsInMenuContextMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap TotalSlideCount16x16 {
            get {
                object obj = ResourceManager.GetObject("TotalSlideCount16x16", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Course.
        /// </summary>
        public static string TotalSlidesInCourse {
            get {
                return ResourceManager.GetString("TotalSlidesInCourse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Course.
        /// </summary>
        public static string TotalSlidesInCourseComboItem {
            get {
                return ResourceManager.GetString("TotalSlidesInCourseComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Course.
        /// </summary>
        public static string TotalSlidesInCourseContextMenuTitle {
            get {
                return ResourceManager.GetString("TotalSlidesInCourseContextMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Total Slides in Course is the total number of slides in the course, including hidden and template slides..
        /// </summary>
        public static string TotalSlidesInCourseToolTip {
            get {
                return ResourceManager.GetString("TotalSlidesInCourseToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  Update Course Slide Count.
        /// </summary>
        public static string TotalSlidesInCourseTransactionName {
            get {
                return ResourceManager.GetString("TotalSlidesInCourseTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Menu.
        /// </summary>
        public static string TotalSlidesInMenu {
            get {
                return ResourceManager.GetString("TotalSlidesInMenu", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Menu.
        /// </summary>
        public static string TotalSlidesInMenuComboItem {
            get {
                return ResourceManager.GetString("TotalSlidesInMenuComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Menu.
        /// </summary>
        public static string TotalSlidesInMenuContextMenuTitle {
            get {
                return ResourceManager.GetString("TotalSlidesInMenuContextMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Menu Section.
        /// </summary>
        public static string TotalSlidesInMenuSectionComboItem {
            get {
                return ResourceManager.GetString("TotalSlidesInMenuSectionComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Menu Section.
        /// </summary>
        public static string TotalSlidesInMenuSectionContextMenuTitle {
            get {
                return ResourceManager.GetString("TotalSlidesInMenuSectionContextMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The Total Slides in Menu is the total number of visible slides in the menu..
        /// </summary>
        public static string TotalSlidesInMenuToolTip {
            get {
                return ResourceManager.GetString("TotalSlidesInMenuToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Scene.
        /// </summary>
        public static string TotalSlidesInSceneComboItem {
            get {
                return ResourceManager.GetString("TotalSlidesInSceneComboItem", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Slides in Scene.
        /// </summary>
        public static string TotalSlidesInSceneContextMenuTitle {
            get {
                return ResourceManager.GetString("TotalSlidesInSceneContextMenuTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Border.
        /// </summary>
        public static string TrackBorder {
            get {
                return ResourceManager.GetString("TrackBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a border for slider&apos;s track.
        /// </summary>
        public static string TrackBorderToolTip {
            get {
                return ResourceManager.GetString("TrackBorderToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Color.
        /// </summary>
        public static string TrackColor {
            get {
                return ResourceManager.GetString("TrackColor", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Effect.
        /// </summary>
        public static string TrackEffects {
            get {
                return ResourceManager.GetString("TrackEffects", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Choose an effect for slider&apos;s track.
        /// </summary>
        public static string TrackEffectsToolTip {
            get {
                return ResourceManager.GetString("TrackEffectsToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Fill color.
        /// </summary>
        public static string TrackFill {
            get {
                return ResourceManager.GetString("TrackFill", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a fill for slider&apos;s track.
        /// </summary>
        public static string TrackFillToolTip {
            get {
                return ResourceManager.GetString("TrackFillToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Style.
        /// </summary>
        public static string TrackStyle {
            get {
                return ResourceManager.GetString("TrackStyle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Styles.
        /// </summary>
        public static string TrackStyles {
            get {
                return ResourceManager.GetString("TrackStyles", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Move Slide.
        /// </summary>
        public static string TransactionMoveSlide {
            get {
                return ResourceManager.GetString("TransactionMoveSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translate.
        /// </summary>
        public static string TranslateCaps {
            get {
                return ResourceManager.GetString("TranslateCaps", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Some of the selected target languages already have translations, do you want to update those languages with new translation? Languages not selected will not be changed..
        /// </summary>
        public static string TranslateOverwriteLanguagesQuestion {
            get {
                return ResourceManager.GetString("TranslateOverwriteLanguagesQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translating Course.
        /// </summary>
        public static string TranslatingCourse {
            get {
                return ResourceManager.GetString("TranslatingCourse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translating Courses.
        /// </summary>
        public static string TranslatingCourses {
            get {
                return ResourceManager.GetString("TranslatingCourses", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to An error occured while {1}translating assets for {0}. {2}For more information check logs folder..
        /// </summary>
        public static string TranslatingMediaFailed {
            get {
                return ResourceManager.GetString("TranslatingMediaFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Finished translating assets.
        /// </summary>
        public static string TranslatingMediaIsDone {
            get {
                return ResourceManager.GetString("TranslatingMediaIsDone", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Cancel translation.
        /// </summary>
        public static string TranslatingMediaJobCancel {
            get {
                return ResourceManager.GetString("TranslatingMediaJobCancel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Cancelling.
        /// </summary>
        public static string TranslatingMediaJobCancellingStatus {
            get {
                return ResourceManager.GetString("TranslatingMediaJobCancellingStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translating.
        /// </summary>
        public static string TranslatingMediaJobDisplayName {
            get {
                return ResourceManager.GetString("TranslatingMediaJobDisplayName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translating assets for {0}.
        /// </summary>
        public static string TranslatingMediaJobTranslatingStatus {
            get {
                return ResourceManager.GetString("TranslatingMediaJobTranslatingStatus", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translating assets for {0}.{1} This can take a while. The translation will continue to process in the background and you will be notified when it&apos;s complete..
        /// </summary>
        public static string TranslatingMediaProcessingInBackground {
            get {
                return ResourceManager.GetString("TranslatingMediaProcessingInBackground", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translation was cancelled..
        /// </summary>
        public static string TranslatingMediaWasCancelled {
            get {
                return ResourceManager.GetString("TranslatingMediaWasCancelled", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Applying translations.
        /// </summary>
        public static string TranslationApplyingTranslations {
            get {
                return ResourceManager.GetString("TranslationApplyingTranslations", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Translation limit reached for {0} out of {1} languages. {2} credits were charged..
        /// </summary>
        public static string TranslationLimitReachedMessage {
            get {
                return ResourceManager.GetString("TranslationLimitReachedMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to ({0} credits used).
        /// </summary>
        public static string TranslationResultCreditsUsedOnlyForCompleted {
            get {
                return ResourceManager.GetString("TranslationResultCreditsUsedOnlyForCompleted", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to .
        /// </summary>
        public static string TranslationResultFailureCount {
            get {
                return ResourceManager.GetString("TranslationResultFailureCount", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to .
        /// </summary>
        public static string TranslationResultFailureCountPlural {
            get {
                return ResourceManager.GetString("TranslationResultFailureCountPlural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to .
        /// </summary>
        public static string TranslationResultFailureCountSingular {
            get {
                return ResourceManager.GetString("TranslationResultFailureCountSingular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to {0} Please try again..
        /// </summary>
        public static string TranslationResultFailureDetail {
            get {
                return ResourceManager.GetString("TranslationResultFailureDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to {0} {1} couldn&apos;t be translated right now.
        /// </summary>
        public static string TranslationResultFailureSummary {
            get {
                return ResourceManager.GetString("TranslationResultFailureSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to You don&apos;t have enough credits to translate to {0} {1}.
        /// </summary>
        public static string TranslationResultInsufficientCreditsPlural {
            get {
                return ResourceManager.GetString("TranslationResultInsufficientCreditsPlural", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to You don&apos;t have enough credits to translate to {0}.
        /// </summary>
        public static string TranslationResultInsufficientCreditsSingular {
            get {
                return ResourceManager.GetString("TranslationResultInsufficientCreditsSingular", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to {0} Top up your credits to continue.
        /// </summary>
        public static string TranslationResultInsufficientCreditsSummary {
            get {
                return ResourceManager.GetString("TranslationResultInsufficientCreditsSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Top up your credits to continue..
        /// </summary>
        public static string TranslationResultInsufficientCreditsTopUp {
            get {
                return ResourceManager.GetString("TranslationResultInsufficientCreditsTopUp", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translated content was identical to the original. No changes were made..
        /// </summary>
        public static string TranslationResultNoChangesSummary {
            get {
                return ResourceManager.GetString("TranslationResultNoChangesSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to No credits used..
        /// </summary>
        public static string TranslationResultNoCreditsUsed {
            get {
                return ResourceManager.GetString("TranslationResultNoCreditsUsed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to {4} Failed for {3} {5}.
        /// </summary>
        public static string TranslationResultPartSuccessSummary {
            get {
                return ResourceManager.GetString("TranslationResultPartSuccessSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Successfully translated {0} {1}. {2}.
        /// </summary>
        public static string TranslationResultPluralSuccessDetail {
            get {
                return ResourceManager.GetString("TranslationResultPluralSuccessDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to {0} {1} translations {2} {3}.
        /// </summary>
        public static string TranslationResultPluralUpdateDetail {
            get {
                return ResourceManager.GetString("TranslationResultPluralUpdateDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Successfully translated {0}. {1}.
        /// </summary>
        public static string TranslationResultSingularSuccessDetail {
            get {
                return ResourceManager.GetString("TranslationResultSingularSuccessDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to This translation was successful. {0} Updated to {1}..
        /// </summary>
        public static string TranslationResultSingularUpdateDetail {
            get {
                return ResourceManager.GetString("TranslationResultSingularUpdateDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translation complete.
        /// </summary>
        public static string TranslationResultSuccessSummary {
            get {
                return ResourceManager.GetString("TranslationResultSuccessSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to {0} Your previous translations remain unchanged..
        /// </summary>
        public static string TranslationResultUpdateFailureDetail {
            get {
                return ResourceManager.GetString("TranslationResultUpdateFailureDetail", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized static string similar to Translation update failed.
        /// </summary>
        public static string TranslationResultUpdateFailureSummary {
            get {
                return ResourceManager.GetString("TranslationResultUpdateFailureSummary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Translation scope.
        /// </summary>
        public static string TranslationScope {
            get {
                return ResourceManager.GetString("TranslationScope", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Open Media Library.
        /// </summary>
        public static string TranslationScopeOpenMediaLibrary {
            get {
                return ResourceManager.GetString("TranslationScopeOpenMediaLibrary", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} TTS items.
        /// </summary>
        public static string TranslationScopeTtsCountText {
            get {
                return ResourceManager.GetString("TranslationScopeTtsCountText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Turn Off.
        /// </summary>
        public static string TranslationScopeTurnOffLabel {
            get {
                return ResourceManager.GetString("TranslationScopeTurnOffLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} videos.
        /// </summary>
        public static string TranslationScopeVideoCountText {
            get {
                return ResourceManager.GetString("TranslationScopeVideoCountText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Not enough credits.
        /// </summary>
        public static string TranslationToastNotEnoughCredits {
            get {
                return ResourceManager.GetString("TranslationToastNotEnoughCredits", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  {0} {1} couldn&apos;t be completed.
        /// </summary>
        public static string TranslationToastPartialDetails {
            get {
                return ResourceManager.GetString("TranslationToastPartialDetails", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Something went wrong.
        /// </summary>
        public static string TranslationToastSomethingWentWrong {
            get {
                return ResourceManager.GetString("TranslationToastSomethingWentWrong", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} translations complete.
        /// </summary>
        public static string TranslationToastTranslationsComplete {
            get {
                return ResourceManager.GetString("TranslationToastTranslationsComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Translations failed.
        /// </summary>
        public static string TranslationToastTranslationsFailed {
            get {
                return ResourceManager.GetString("TranslationToastTranslationsFailed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} translations complete (with layout issues).
        /// </summary>
        public static string TranslationToastTranslationsLayoutIssues {
            get {
                return ResourceManager.GetString("TranslationToastTranslationsLayoutIssues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to {0} translations partially complete.
        /// </summary>
        public static string TranslationToastTranslationsPartial {
            get {
                return ResourceManager.GetString("TranslationToastTranslationsPartial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  {0}
        ///
        ///{1} translations updated.
        /// </summary>
        public static string TranslationToastUpdatesComplete {
            get {
                return ResourceManager.GetString("TranslationToastUpdatesComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Update translations failed.
        /// </summary>
        public static string TranslationToastUpdatesFailed {
            get {
                return ResourceManager.GetString("TranslationToastUpdatesFailed", resourceCulture);
            }
        }
    }
}
