#pragma warning disable 1591

namespace Zaldaren.Design.Properties {
    
    public partial class Resources {

        public static string ApplyNormalThisSlideKeepFormattingToolTip {
            get {
                return ResourceManager.GetString("ApplyNormalThisSlideKeepFormattingToolTip", resourceCulture);
            }
        }
        
        public static string ApplyNormalThisSlideToolTip {
            get {
                return ResourceManager.GetString("ApplyNormalThisSlideToolTip", resourceCulture);
            }
        }
        
        public static string ApplyNormalToNotes {
            get {
                return ResourceManager.GetString("ApplyNormalToNotes", resourceCulture);
            }
        }
        
        public static string ApplyNormalToNotesKeepFormatting {
            get {
                return ResourceManager.GetString("ApplyNormalToNotesKeepFormatting", resourceCulture);
            }
        }
        
        public static string ApplyObjectFormatTransactionName {
            get {
                return ResourceManager.GetString("ApplyObjectFormatTransactionName", resourceCulture);
            }
        }
        
        public static string ApplyStyle {
            get {
                return ResourceManager.GetString("ApplyStyle", resourceCulture);
            }
        }
        
        public static string ApplyStyleX {
            get {
                return ResourceManager.GetString("ApplyStyleX", resourceCulture);
            }
        }
        
        public static string ApplyTextStyleCommandTransactionName {
            get {
                return ResourceManager.GetString("ApplyTextStyleCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ApplyTextStyleTooltip {
            get {
                return ResourceManager.GetString("ApplyTextStyleTooltip", resourceCulture);
            }
        }
        
        public static string ApplyToAllAltTextTooltip {
            get {
                return ResourceManager.GetString("ApplyToAllAltTextTooltip", resourceCulture);
            }
        }
        
        public static string ApplyToAllClosedCaptionsTooltip {
            get {
                return ResourceManager.GetString("ApplyToAllClosedCaptionsTooltip", resourceCulture);
            }
        }
        
        public static string Arc {
            get {
                return ResourceManager.GetString("Arc", resourceCulture);
            }
        }
        
        public static string ArcMotionPathArcMotionPath {
            get {
                return ResourceManager.GetString("ArcMotionPathArcMotionPath", resourceCulture);
            }
        }
        
        public static string AreSyncedWithStoryboard {
            get {
                return ResourceManager.GetString("AreSyncedWithStoryboard", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToCancel {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToCancel", resourceCulture);
            }
        }
        
        public static string Arrange {
            get {
                return ResourceManager.GetString("Arrange", resourceCulture);
            }
        }
        
        public static string ArrangeAndAlign {
            get {
                return ResourceManager.GetString("ArrangeAndAlign", resourceCulture);
            }
        }
        
        public static string Arrow {
            get {
                return ResourceManager.GetString("Arrow", resourceCulture);
            }
        }
        
        public static string ArrowBulletToolTip {
            get {
                return ResourceManager.GetString("ArrowBulletToolTip", resourceCulture);
            }
        }
        
        public static string ArrowSizeX {
            get {
                return ResourceManager.GetString("ArrowSizeX", resourceCulture);
            }
        }
        
        public static string ArrowTypeArrow {
            get {
                return ResourceManager.GetString("ArrowTypeArrow", resourceCulture);
            }
        }
        
        public static string ArrowTypeDiamondArrow {
            get {
                return ResourceManager.GetString("ArrowTypeDiamondArrow", resourceCulture);
            }
        }
        
        public static string ArrowTypeNone {
            get {
                return ResourceManager.GetString("ArrowTypeNone", resourceCulture);
            }
        }
        
        public static string ArrowTypeOpenArrow {
            get {
                return ResourceManager.GetString("ArrowTypeOpenArrow", resourceCulture);
            }
        }
        
        public static string ArrowTypeOvalArrow {
            get {
                return ResourceManager.GetString("ArrowTypeOvalArrow", resourceCulture);
            }
        }
        
        public static string ArrowTypeStealthArrow {
            get {
                return ResourceManager.GetString("ArrowTypeStealthArrow", resourceCulture);
            }
        }
        
        public static string LandaraIsTemporarily {
            get {
                return ResourceManager.GetString("LandaraIsTemporarily", resourceCulture);
            }
        }
        
        public static string ElbeLia {
            get {
                return ResourceManager.GetString("ElbeLia", resourceCulture);
            }
        }
        
        public static string ZaldarenWebsite {
            get {
                return ResourceManager.GetString("ZaldarenWebsite", resourceCulture);
            }
        }
        
        public static string AspectRatio {
            get {
                return ResourceManager.GetString("AspectRatio", resourceCulture);
            }
        }
        
        public static string Asset {
            get {
                return ResourceManager.GetString("Asset", resourceCulture);
            }
        }
        
        public static string AssetTransactionName {
            get {
                return ResourceManager.GetString("AssetTransactionName", resourceCulture);
            }
        }
        
        public static string AtLeastOne {
            get {
                return ResourceManager.GetString("AtLeastOne", resourceCulture);
            }
        }
        
        public static string AudioDeleteToolTipTitle {
            get {
                return ResourceManager.GetString("AudioDeleteToolTipTitle", resourceCulture);
            }
        }
        
        public static string AudioEditor {
            get {
                return ResourceManager.GetString("AudioEditor", resourceCulture);
            }
        }
        
        public static string AudioGroup {
            get {
                return ResourceManager.GetString("AudioGroup", resourceCulture);
            }
        }
        
        public static string AudiolessVideoMessage {
            get {
                return ResourceManager.GetString("AudiolessVideoMessage", resourceCulture);
            }
        }
        
        public static string AudioNewLineEditor {
            get {
                return ResourceManager.GetString("AudioNewLineEditor", resourceCulture);
            }
        }
        
        public static string AudioPlayPauseToolTipTitle {
            get {
                return ResourceManager.GetString("AudioPlayPauseToolTipTitle", resourceCulture);
            }
        }
        
        public static string AudioRecordToolTipTitle {
            get {
                return ResourceManager.GetString("AudioRecordToolTipTitle", resourceCulture);
            }
        }
        
        public static string AudioStopToolTipTitle {
            get {
                return ResourceManager.GetString("AudioStopToolTipTitle", resourceCulture);
            }
        }
        
        public static string AutofitExpandHeight {
            get {
                return ResourceManager.GetString("AutofitExpandHeight", resourceCulture);
            }
        }
        
        public static string AutofitExpandWidth {
            get {
                return ResourceManager.GetString("AutofitExpandWidth", resourceCulture);
            }
        }
        
        public static string AutofitFixedSize {
            get {
                return ResourceManager.GetString("AutofitFixedSize", resourceCulture);
            }
        }
        
        public static string Automatic {
            get {
                return ResourceManager.GetString("Automatic", resourceCulture);
            }
        }
        
        public static string AutomaticallyDecide {
            get {
                return ResourceManager.GetString("AutomaticallyDecide", resourceCulture);
            }
        }
        
        public static string AutomaticText {
            get {
                return ResourceManager.GetString("AutomaticText", resourceCulture);
            }
        }
        
        public static string AutoRecoverMinutesToolTipFormat {
            get {
                return ResourceManager.GetString("AutoRecoverMinutesToolTipFormat", resourceCulture);
            }
        }
        
        public static string AvailableFiles {
            get {
                return ResourceManager.GetString("AvailableFiles", resourceCulture);
            }
        }
        
        public static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }
        
        public static string BackgroundAudioConsumerName {
            get {
                return ResourceManager.GetString("BackgroundAudioConsumerName", resourceCulture);
            }
        }
        
        public static string BackgroundAudioGroupHeader {
            get {
                return ResourceManager.GetString("BackgroundAudioGroupHeader", resourceCulture);
            }
        }
        
        public static string BackgroundAudioUndoName {
            get {
                return ResourceManager.GetString("BackgroundAudioUndoName", resourceCulture);
            }
        }
        
        public static string BackgroundColor {
            get {
                return ResourceManager.GetString("BackgroundColor", resourceCulture);
            }
        }
        
        public static string BackgroundDark {
            get {
                return ResourceManager.GetString("BackgroundDark", resourceCulture);
            }
        }
        
        public static string BackgroundLight {
            get {
                return ResourceManager.GetString("BackgroundLight", resourceCulture);
            }
        }
        
        public static string BackgroundPlaylistDescriptionFormatStringPlural {
            get {
                return ResourceManager.GetString("BackgroundPlaylistDescriptionFormatStringPlural", resourceCulture);
            }
        }
        
        public static string BackgroundPlaylistDescriptionFormatStringSingle {
            get {
                return ResourceManager.GetString("BackgroundPlaylistDescriptionFormatStringSingle", resourceCulture);
            }
        }
        
        public static string BackgroundPlaylistDialogTitle {
            get {
                return ResourceManager.GetString("BackgroundPlaylistDialogTitle", resourceCulture);
            }
        }
        
        public static string BackgroundPlaylistDurationFormatString {
            get {
                return ResourceManager.GetString("BackgroundPlaylistDurationFormatString", resourceCulture);
            }
        }
        
        public static string BackgroundPlaylistOneTrack {
            get {
                return ResourceManager.GetString("BackgroundPlaylistOneTrack", resourceCulture);
            }
        }
        
        public static string BackgroundPlaylistTracksFormatString {
            get {
                return ResourceManager.GetString("BackgroundPlaylistTracksFormatString", resourceCulture);
            }
        }
        
        public static string BackgroundStyles {
            get {
                return ResourceManager.GetString("BackgroundStyles", resourceCulture);
            }
        }
        
        public static string BackgroundStylesToolTip {
            get {
                return ResourceManager.GetString("BackgroundStylesToolTip", resourceCulture);
            }
        }
        
        public static string BackgroundStyleX {
            get {
                return ResourceManager.GetString("BackgroundStyleX", resourceCulture);
            }
        }
        
        public static string BackgroundTrackFromFileMenuItem {
            get {
                return ResourceManager.GetString("BackgroundTrackFromFileMenuItem", resourceCulture);
            }
        }
        
        public static string BackgroundTrackFromMediaLibraryMenuItem {
            get {
                return ResourceManager.GetString("BackgroundTrackFromMediaLibraryMenuItem", resourceCulture);
            }
        }
        
        public static string BackingUpProjectFile {
            get {
                return ResourceManager.GetString("BackingUpProjectFile", resourceCulture);
            }
        }
        
        public static string Base_BG {
            get {
                return ResourceManager.GetString("Base_BG", resourceCulture);
            }
        }
        
        public static string Base_Border {
            get {
                return ResourceManager.GetString("Base_Border", resourceCulture);
            }
        }
        
        public static string Base_DivA {
            get {
                return ResourceManager.GetString("Base_DivA", resourceCulture);
            }
        }
        
        public static string Base_DivB {
            get {
                return ResourceManager.GetString("Base_DivB", resourceCulture);
            }
        }
        
        public static string Base_MenuShade {
            get {
                return ResourceManager.GetString("Base_MenuShade", resourceCulture);
            }
        }
        
        public static string Base_SlideBG {
            get {
                return ResourceManager.GetString("Base_SlideBG", resourceCulture);
            }
        }
        
        public static string Base_Text {
            get {
                return ResourceManager.GetString("Base_Text", resourceCulture);
            }
        }
        
        public static string BaseAlignCommandTransactionName {
            get {
                return ResourceManager.GetString("BaseAlignCommandTransactionName", resourceCulture);
            }
        }
        
        public static string BaseLayer {
            get {
                return ResourceManager.GetString("BaseLayer", resourceCulture);
            }
        }
        
        public static string BaseLayerMediaLibraryConsumerName {
            get {
                return ResourceManager.GetString("BaseLayerMediaLibraryConsumerName", resourceCulture);
            }
        }
        
        public static string BasicShape {
            get {
                return ResourceManager.GetString("BasicShape", resourceCulture);
            }
        }
        
        public static string BeginSize {
            get {
                return ResourceManager.GetString("BeginSize", resourceCulture);
            }
        }
        
        public static string BeginType {
            get {
                return ResourceManager.GetString("BeginType", resourceCulture);
            }
        }
        
        public static string Below {
            get {
                return ResourceManager.GetString("Below", resourceCulture);
            }
        }
        
        public static string BetaAndTrialTerms {
            get {
                return ResourceManager.GetString("BetaAndTrialTerms", resourceCulture);
            }
        }
        
        public static string BetweenTwoValues {
            get {
                return ResourceManager.GetString("BetweenTwoValues", resourceCulture);
            }
        }
        
        public static string BetweenXandY {
            get {
                return ResourceManager.GetString("BetweenXandY", resourceCulture);
            }
        }
        
        public static string Bevel {
            get {
                return ResourceManager.GetString("Bevel", resourceCulture);
            }
        }
        
        public static string BeveledMatteWhite {
            get {
                return ResourceManager.GetString("BeveledMatteWhite", resourceCulture);
            }
        }
        
        public static string BitrateBounds {
            get {
                return ResourceManager.GetString("BitrateBounds", resourceCulture);
            }
        }
        
        public static string Blank {
            get {
                return ResourceManager.GetString("Blank", resourceCulture);
            }
        }
        
        public static string BlendColor {
            get {
                return ResourceManager.GetString("BlendColor", resourceCulture);
            }
        }
        
        public static string BlendMode {
            get {
                return ResourceManager.GetString("BlendMode", resourceCulture);
            }
        }
        
        public static string BlockArc {
            get {
                return ResourceManager.GetString("BlockArc", resourceCulture);
            }
        }
        
        public static string Blockquote {
            get {
                return ResourceManager.GetString("Blockquote", resourceCulture);
            }
        }
        
        public static string Body {
            get {
                return ResourceManager.GetString("Body", resourceCulture);
            }
        }
        
        public static string Bold {
            get {
                return ResourceManager.GetString("Bold", resourceCulture);
            }
        }
        
        public static string BoldItalic {
            get {
                return ResourceManager.GetString("BoldItalic", resourceCulture);
            }
        }
        
        public static string BorderColor {
            get {
                return ResourceManager.GetString("BorderColor", resourceCulture);
            }
        }
        
        public static string BounceAmount {
            get {
                return ResourceManager.GetString("BounceAmount", resourceCulture);
            }
        }
        
        public static string BounceAnimationName {
            get {
                return ResourceManager.GetString("BounceAnimationName", resourceCulture);
            }
        }
        
        public static string BracketedSlide {
            get {
                return ResourceManager.GetString("BracketedSlide", resourceCulture);
            }
        }
        
        public static string BracketNoneBracket {
            get {
                return ResourceManager.GetString("BracketNoneBracket", resourceCulture);
            }
        }
        
        public static string Brightness {
            get {
                return ResourceManager.GetString("Brightness", resourceCulture);
            }
        }
        
        public static string BringForward {
            get {
                return ResourceManager.GetString("BringForward", resourceCulture);
            }
        }
        
        public static string BringForwardCommandText {
            get {
                return ResourceManager.GetString("BringForwardCommandText", resourceCulture);
            }
        }
        
        public static string BringForwardCommandTransactionName {
            get {
                return ResourceManager.GetString("BringForwardCommandTransactionName", resourceCulture);
            }
        }
        
        public static string BringForwardOrFrontCommandText {
            get {
                return ResourceManager.GetString("BringForwardOrFrontCommandText", resourceCulture);
            }
        }
        
        public static string BringForwardToolTipTitle {
            get {
                return ResourceManager.GetString("BringForwardToolTipTitle", resourceCulture);
            }
        }
        
        public static string BringForwardTransactionName {
            get {
                return ResourceManager.GetString("BringForwardTransactionName", resourceCulture);
            }
        }
        
        public static string BringToFrontCommandText {
            get {
                return ResourceManager.GetString("BringToFrontCommandText", resourceCulture);
            }
        }
        
        public static string BringToFrontCommandTransactionName {
            get {
                return ResourceManager.GetString("BringToFrontCommandTransactionName", resourceCulture);
            }
        }
        
        public static string BringToFrontTransactionName {
            get {
                return ResourceManager.GetString("BringToFrontTransactionName", resourceCulture);
            }
        }
        
        public static string BrowseForThemesDotDotDot {
            get {
                return ResourceManager.GetString("BrowseForThemesDotDotDot", resourceCulture);
            }
        }
        
        public static string BrowseForThemesToolTipTitle {
            get {
                return ResourceManager.GetString("BrowseForThemesToolTipTitle", resourceCulture);
            }
        }
        
        public static string Browser {
            get {
                return ResourceManager.GetString("Browser", resourceCulture);
            }
        }
        
        public static string BrowserControlsTransactionName {
            get {
                return ResourceManager.GetString("BrowserControlsTransactionName", resourceCulture);
            }
        }
        
        public static string BrowserHeightOutOfRange {
            get {
                return ResourceManager.GetString("BrowserHeightOutOfRange", resourceCulture);
            }
        }
        
        public static string BrowserSettingsTransactionName {
            get {
                return ResourceManager.GetString("BrowserSettingsTransactionName", resourceCulture);
            }
        }
        
        public static string BrowserSizeFill {
            get {
                return ResourceManager.GetString("BrowserSizeFill", resourceCulture);
            }
        }
        
        public static string BrowserSizeOptimal {
            get {
                return ResourceManager.GetString("BrowserSizeOptimal", resourceCulture);
            }
        }
        
        public static string BrowserWidthOutOfRange {
            get {
                return ResourceManager.GetString("BrowserWidthOutOfRange", resourceCulture);
            }
        }
        
        public static string BuiltIn {
            get {
                return ResourceManager.GetString("BuiltIn", resourceCulture);
            }
        }
        
        public static string BulkCaptionGenerationInQueue {
            get {
                return ResourceManager.GetString("BulkCaptionGenerationInQueue", resourceCulture);
            }
        }
        
        public static string BulkCcValidationErrorHeader {
            get {
                return ResourceManager.GetString("BulkCcValidationErrorHeader", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsBrowseButton {
            get {
                return ResourceManager.GetString("BulkExportCaptionsBrowseButton", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsCommandText {
            get {
                return ResourceManager.GetString("BulkExportCaptionsCommandText", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("BulkExportCaptionsCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsDestinationLabel {
            get {
                return ResourceManager.GetString("BulkExportCaptionsDestinationLabel", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsDestinationRequiredHelpText {
            get {
                return ResourceManager.GetString("BulkExportCaptionsDestinationRequiredHelpText", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsDialogDescription {
            get {
                return ResourceManager.GetString("BulkExportCaptionsDialogDescription", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsDialogTitle {
            get {
                return ResourceManager.GetString("BulkExportCaptionsDialogTitle", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsExportButton {
            get {
                return ResourceManager.GetString("BulkExportCaptionsExportButton", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsExportFailedMessage {
            get {
                return ResourceManager.GetString("BulkExportCaptionsExportFailedMessage", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsExportLocationMessage {
            get {
                return ResourceManager.GetString("BulkExportCaptionsExportLocationMessage", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsExportPartialSuccessMessage {
            get {
                return ResourceManager.GetString("BulkExportCaptionsExportPartialSuccessMessage", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsExportSuccessMessage {
            get {
                return ResourceManager.GetString("BulkExportCaptionsExportSuccessMessage", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsFormatLabel {
            get {
                return ResourceManager.GetString("BulkExportCaptionsFormatLabel", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsFormatSrt {
            get {
                return ResourceManager.GetString("BulkExportCaptionsFormatSrt", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsFormatWebVtt {
            get {
                return ResourceManager.GetString("BulkExportCaptionsFormatWebVtt", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsNoCaptionsMessage {
            get {
                return ResourceManager.GetString("BulkExportCaptionsNoCaptionsMessage", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsOpenFolderButton {
            get {
                return ResourceManager.GetString("BulkExportCaptionsOpenFolderButton", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsOutputCombinedFile {
            get {
                return ResourceManager.GetString("BulkExportCaptionsOutputCombinedFile", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsOutputIndividualFilesZip {
            get {
                return ResourceManager.GetString("BulkExportCaptionsOutputIndividualFilesZip", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsOutputLabel {
            get {
                return ResourceManager.GetString("BulkExportCaptionsOutputLabel", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsOutputOptionsUpdatedHelpText {
            get {
                return ResourceManager.GetString("BulkExportCaptionsOutputOptionsUpdatedHelpText", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsSrtFilter {
            get {
                return ResourceManager.GetString("BulkExportCaptionsSrtFilter", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsWebVttFilter {
            get {
                return ResourceManager.GetString("BulkExportCaptionsWebVttFilter", resourceCulture);
            }
        }
        
        public static string BulkExportCaptionsZipFilter {
            get {
                return ResourceManager.GetString("BulkExportCaptionsZipFilter", resourceCulture);
            }
        }
        
        public static string BulkOperationCompleteGenericMessage {
            get {
                return ResourceManager.GetString("BulkOperationCompleteGenericMessage", resourceCulture);
            }
        }
        
        public static string BulkOperationValidationErrorsHeader {
            get {
                return ResourceManager.GetString("BulkOperationValidationErrorsHeader", resourceCulture);
            }
        }
        
        public static string BulkOperationValidationErrorsTitle {
            get {
                return ResourceManager.GetString("BulkOperationValidationErrorsTitle", resourceCulture);
            }
        }
        
        public static string BulletsAndNumberingDotDotDot {
            get {
                return ResourceManager.GetString("BulletsAndNumberingDotDotDot", resourceCulture);
            }
        }
        
        public static string Button {
            get {
                return ResourceManager.GetString("Button", resourceCulture);
            }
        }
        
        public static string Button_BG {
            get {
                return ResourceManager.GetString("Button_BG", resourceCulture);
            }
        }
        
        public static string Button_Border {
            get {
                return ResourceManager.GetString("Button_Border", resourceCulture);
            }
        }
        
        public static string Button_Down {
            get {
                return ResourceManager.GetString("Button_Down", resourceCulture);
            }
        }
        
        public static string Button_Glow {
            get {
                return ResourceManager.GetString("Button_Glow", resourceCulture);
            }
        }
        
        public static string Button_Hover {
            get {
                return ResourceManager.GetString("Button_Hover", resourceCulture);
            }
        }
        
        public static string Button_IconColor {
            get {
                return ResourceManager.GetString("Button_IconColor", resourceCulture);
            }
        }
        
        public static string Button_Text {
            get {
                return ResourceManager.GetString("Button_Text", resourceCulture);
            }
        }
        
        public static string Button_TextShadow {
            get {
                return ResourceManager.GetString("Button_TextShadow", resourceCulture);
            }
        }
        
        public static string ButtonBorder {
            get {
                return ResourceManager.GetString("ButtonBorder", resourceCulture);
            }
        }
        
        public static string ButtonBorderToolTipTitle {
            get {
                return ResourceManager.GetString("ButtonBorderToolTipTitle", resourceCulture);
            }
        }
        
        public static string ButtonEffects {
            get {
                return ResourceManager.GetString("ButtonEffects", resourceCulture);
            }
        }
        
        public static string ButtonEffectsToolTipTitle {
            get {
                return ResourceManager.GetString("ButtonEffectsToolTipTitle", resourceCulture);
            }
        }
        
        public static string ButtonEffectsToolTipTitle1 {
            get {
                return ResourceManager.GetString("ButtonEffectsToolTipTitle1", resourceCulture);
            }
        }
        
        public static string ButtonFill {
            get {
                return ResourceManager.GetString("ButtonFill", resourceCulture);
            }
        }
        
        public static string ButtonFillToolTipTitle {
            get {
                return ResourceManager.GetString("ButtonFillToolTipTitle", resourceCulture);
            }
        }
        
        public static string ButtonHeightToolTipTitle {
            get {
                return ResourceManager.GetString("ButtonHeightToolTipTitle", resourceCulture);
            }
        }
        
        public static string ButtonIcon {
            get {
                return ResourceManager.GetString("ButtonIcon", resourceCulture);
            }
        }
        
        public static string ButtonIcons {
            get {
                return ResourceManager.GetString("ButtonIcons", resourceCulture);
            }
        }
        
        public static string ButtonInGerman {
            get {
                return ResourceManager.GetString("ButtonInGerman", resourceCulture);
            }
        }
        
        public static string ButtonNewLine {
            get {
                return ResourceManager.GetString("ButtonNewLine", resourceCulture);
            }
        }
        
        public static string ButtonSet {
            get {
                return ResourceManager.GetString("ButtonSet", resourceCulture);
            }
        }
        
        public static string ButtonsOnThePlayerGroup {
            get {
                return ResourceManager.GetString("ButtonsOnThePlayerGroup", resourceCulture);
            }
        }
        
        public static string ButtonsSlashMessages {
            get {
                return ResourceManager.GetString("ButtonsSlashMessages", resourceCulture);
            }
        }
        
        public static string ButtonStyle {
            get {
                return ResourceManager.GetString("ButtonStyle", resourceCulture);
            }
        }
        
        public static string ButtonStyles {
            get {
                return ResourceManager.GetString("ButtonStyles", resourceCulture);
            }
        }
        
        public static string ButtonTestSettings {
            get {
                return ResourceManager.GetString("ButtonTestSettings", resourceCulture);
            }
        }
        
        public static string ButtonTestSettingsToolTip {
            get {
                return ResourceManager.GetString("ButtonTestSettingsToolTip", resourceCulture);
            }
        }
        
        public static string ButtonWidthToolTipTitle {
            get {
                return ResourceManager.GetString("ButtonWidthToolTipTitle", resourceCulture);
            }
        }
        
        public static string BuyNow {
            get {
                return ResourceManager.GetString("BuyNow", resourceCulture);
            }
        }
        
        public static string ByAction {
            get {
                return ResourceManager.GetString("ByAction", resourceCulture);
            }
        }
        
        public static string ByEvent {
            get {
                return ResourceManager.GetString("ByEvent", resourceCulture);
            }
        }
        
        public static string CalculateAutomatically {
            get {
                return ResourceManager.GetString("CalculateAutomatically", resourceCulture);
            }
        }
        
        public static string Callout {
            get {
                return ResourceManager.GetString("Callout", resourceCulture);
            }
        }
        
        public static string CalloutLanguageSwitcherContent {
            get {
                return ResourceManager.GetString("CalloutLanguageSwitcherContent", resourceCulture);
            }
        }
        
        public static string CalloutLanguageSwitcherTitle {
            get {
                return ResourceManager.GetString("CalloutLanguageSwitcherTitle", resourceCulture);
            }
        }
        
        public static string CalloutVideoTranslationPage1Content {
            get {
                return ResourceManager.GetString("CalloutVideoTranslationPage1Content", resourceCulture);
            }
        }
        
        public static string CalloutVideoTranslationPage1Title {
            get {
                return ResourceManager.GetString("CalloutVideoTranslationPage1Title", resourceCulture);
            }
        }
        
        public static string CalloutVideoTranslationPage2Content {
            get {
                return ResourceManager.GetString("CalloutVideoTranslationPage2Content", resourceCulture);
            }
        }
        
        public static string CalloutVideoTranslationPage2Title {
            get {
                return ResourceManager.GetString("CalloutVideoTranslationPage2Title", resourceCulture);
            }
        }
        
        public static string CalloutVideoTranslationPage3Content {
            get {
                return ResourceManager.GetString("CalloutVideoTranslationPage3Content", resourceCulture);
            }
        }
        
        public static string CalloutVideoTranslationPage3Title {
            get {
                return ResourceManager.GetString("CalloutVideoTranslationPage3Title", resourceCulture);
            }
        }
        
        public static string Can {
            get {
                return ResourceManager.GetString("Can", resourceCulture);
            }
        }
        
        public static string CancelAll {
            get {
                return ResourceManager.GetString("CancelAll", resourceCulture);
            }
        }
        
        public static string CancelConfirm {
            get {
                return ResourceManager.GetString("CancelConfirm", resourceCulture);
            }
        }
        
        public static string CancelInsertMedia {
            get {
                return ResourceManager.GetString("CancelInsertMedia", resourceCulture);
            }
        }
        
        public static string CantCopyShapeState {
            get {
                return ResourceManager.GetString("CantCopyShapeState", resourceCulture);
            }
        }
        
        public static string CantDeleteDialVariableWhileInUse {
            get {
                return ResourceManager.GetString("CantDeleteDialVariableWhileInUse", resourceCulture);
            }
        }
        
        public static string CantDeleteVarXWhileInUsebyX {
            get {
                return ResourceManager.GetString("CantDeleteVarXWhileInUsebyX", resourceCulture);
            }
        }
        
        public static string CantPlayVideoInProjectX {
            get {
                return ResourceManager.GetString("CantPlayVideoInProjectX", resourceCulture);
            }
        }
        
        public static string CapitalIs {
            get {
                return ResourceManager.GetString("CapitalIs", resourceCulture);
            }
        }
        
        public static string CapitalIsNot {
            get {
                return ResourceManager.GetString("CapitalIsNot", resourceCulture);
            }
        }
        
        public static string CapsCurrentSlide {
            get {
                return ResourceManager.GetString("CapsCurrentSlide", resourceCulture);
            }
        }
        
        public static string CapsUnassigned {
            get {
                return ResourceManager.GetString("CapsUnassigned", resourceCulture);
            }
        }
        
        public static string Caption {
            get {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }
        
        public static string CaptionNewLine {
            get {
                return ResourceManager.GetString("CaptionNewLine", resourceCulture);
            }
        }
        
        public static string Captions {
            get {
                return ResourceManager.GetString("Captions", resourceCulture);
            }
        }
        
        public static string CaptionsGenerating {
            get {
                return ResourceManager.GetString("CaptionsGenerating", resourceCulture);
            }
        }
        
        public static string CapTypeFlat {
            get {
                return ResourceManager.GetString("CapTypeFlat", resourceCulture);
            }
        }
        
        public static string CapTypeRound {
            get {
                return ResourceManager.GetString("CapTypeRound", resourceCulture);
            }
        }
        
        public static string CapTypeSquare {
            get {
                return ResourceManager.GetString("CapTypeSquare", resourceCulture);
            }
        }
        
        public static string Center {
            get {
                return ResourceManager.GetString("Center", resourceCulture);
            }
        }
        
        public static string CenterShadowRectangle {
            get {
                return ResourceManager.GetString("CenterShadowRectangle", resourceCulture);
            }
        }
        
        public static string CenterWithText {
            get {
                return ResourceManager.GetString("CenterWithText", resourceCulture);
            }
        }
        
        public static string ChangeAndEmbedCodeDotDotDot {
            get {
                return ResourceManager.GetString("ChangeAndEmbedCodeDotDotDot", resourceCulture);
            }
        }
        
        public static string ChangeAudioCommandText {
            get {
                return ResourceManager.GetString("ChangeAudioCommandText", resourceCulture);
            }
        }
        
        public static string ChangeAudioTransactionName {
            get {
                return ResourceManager.GetString("ChangeAudioTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeCharacter {
            get {
                return ResourceManager.GetString("ChangeCharacter", resourceCulture);
            }
        }
        
        public static string ChangeCharacterCrop {
            get {
                return ResourceManager.GetString("ChangeCharacterCrop", resourceCulture);
            }
        }
    }
}
#pragma warning restore 1591
