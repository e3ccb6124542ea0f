namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        public static string ChangeChoiceTextTransactionName {
            get {
                return ResourceManager.GetString("ChangeChoiceTextTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeCorrectTransactionName {
            get {
                return ResourceManager.GetString("ChangeCorrectTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeDisplayObjects {
            get {
                return ResourceManager.GetString("ChangeDisplayObjects", resourceCulture);
            }
        }
        
        public static string ChangeFeedbackTransactionName {
            get {
                return ResourceManager.GetString("ChangeFeedbackTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeLayout {
            get {
                return ResourceManager.GetString("ChangeLayout", resourceCulture);
            }
        }
        
        public static string ChangeLayoutCommandText {
            get {
                return ResourceManager.GetString("ChangeLayoutCommandText", resourceCulture);
            }
        }
        
        public static string ChangeLayoutCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ChangeLayoutCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ChangeLayoutCommandTransactionName {
            get {
                return ResourceManager.GetString("ChangeLayoutCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeNewLineWidgetType {
            get {
                return ResourceManager.GetString("ChangeNewLineWidgetType", resourceCulture);
            }
        }
        
        public static string ChangePicture {
            get {
                return ResourceManager.GetString("ChangePicture", resourceCulture);
            }
        }
        
        public static string ChangePictureTransactionName {
            get {
                return ResourceManager.GetString("ChangePictureTransactionName", resourceCulture);
            }
        }
        
        public static string ChangePointsTransactionName {
            get {
                return ResourceManager.GetString("ChangePointsTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeResponsivePlaybackTransactionName {
            get {
                return ResourceManager.GetString("ChangeResponsivePlaybackTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeShape {
            get {
                return ResourceManager.GetString("ChangeShape", resourceCulture);
            }
        }
        
        public static string ChangeShapeCommandText {
            get {
                return ResourceManager.GetString("ChangeShapeCommandText", resourceCulture);
            }
        }
        
        public static string ChangeShapeStateName {
            get {
                return ResourceManager.GetString("ChangeShapeStateName", resourceCulture);
            }
        }
        
        public static string ChangeShapeToolTipTitle {
            get {
                return ResourceManager.GetString("ChangeShapeToolTipTitle", resourceCulture);
            }
        }
        
        public static string ChangeShuffleTransactionName {
            get {
                return ResourceManager.GetString("ChangeShuffleTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeSlideThemeCommandText {
            get {
                return ResourceManager.GetString("ChangeSlideThemeCommandText", resourceCulture);
            }
        }
        
        public static string ChangeSlideThemeCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ChangeSlideThemeCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ChangeSound {
            get {
                return ResourceManager.GetString("ChangeSound", resourceCulture);
            }
        }
        
        public static string ChangeTextTransactionName {
            get {
                return ResourceManager.GetString("ChangeTextTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeThemeCommandText {
            get {
                return ResourceManager.GetString("ChangeThemeCommandText", resourceCulture);
            }
        }
        
        public static string ChangeThemeCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ChangeThemeCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ChangeThemeCommandTransactionName {
            get {
                return ResourceManager.GetString("ChangeThemeCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeTriggerAction {
            get {
                return ResourceManager.GetString("ChangeTriggerAction", resourceCulture);
            }
        }
        
        public static string ChangeTriggerBooleanValue {
            get {
                return ResourceManager.GetString("ChangeTriggerBooleanValue", resourceCulture);
            }
        }
        
        public static string ChangeTriggerConditionAndOrValue {
            get {
                return ResourceManager.GetString("ChangeTriggerConditionAndOrValue", resourceCulture);
            }
        }
        
        public static string ChangeTriggerConditionOperator {
            get {
                return ResourceManager.GetString("ChangeTriggerConditionOperator", resourceCulture);
            }
        }
        
        public static string ChangeTriggerConditionStateName {
            get {
                return ResourceManager.GetString("ChangeTriggerConditionStateName", resourceCulture);
            }
        }
        
        public static string ChangeTriggerConditionVariable {
            get {
                return ResourceManager.GetString("ChangeTriggerConditionVariable", resourceCulture);
            }
        }
        
        public static string ChangeTriggerEmailToValue {
            get {
                return ResourceManager.GetString("ChangeTriggerEmailToValue", resourceCulture);
            }
        }
        
        public static string ChangeTriggerOnKeyPress {
            get {
                return ResourceManager.GetString("ChangeTriggerOnKeyPress", resourceCulture);
            }
        }
        
        public static string ChangeTriggerOpenValue {
            get {
                return ResourceManager.GetString("ChangeTriggerOpenValue", resourceCulture);
            }
        }
        
        public static string ChangeTriggerOperator {
            get {
                return ResourceManager.GetString("ChangeTriggerOperator", resourceCulture);
            }
        }
        
        public static string ChangeTriggerTextValue {
            get {
                return ResourceManager.GetString("ChangeTriggerTextValue", resourceCulture);
            }
        }
        
        public static string ChangeTriggerVariable {
            get {
                return ResourceManager.GetString("ChangeTriggerVariable", resourceCulture);
            }
        }
        
        public static string ChangeTriggerX {
            get {
                return ResourceManager.GetString("ChangeTriggerX", resourceCulture);
            }
        }
        
        public static string ChangeUnavailableCharacterCropPerpetual {
            get {
                return ResourceManager.GetString("ChangeUnavailableCharacterCropPerpetual", resourceCulture);
            }
        }
        
        public static string ChangeUnavailableCharacterCropSubscription {
            get {
                return ResourceManager.GetString("ChangeUnavailableCharacterCropSubscription", resourceCulture);
            }
        }
        
        public static string ChangeUnavailableCharacterPerpetual {
            get {
                return ResourceManager.GetString("ChangeUnavailableCharacterPerpetual", resourceCulture);
            }
        }
        
        public static string ChangeUnavailableCharacterPosePerpetual {
            get {
                return ResourceManager.GetString("ChangeUnavailableCharacterPosePerpetual", resourceCulture);
            }
        }
        
        public static string ChangeVariable {
            get {
                return ResourceManager.GetString("ChangeVariable", resourceCulture);
            }
        }
        
        public static string ChangeVariableName {
            get {
                return ResourceManager.GetString("ChangeVariableName", resourceCulture);
            }
        }
        
        public static string ChangeVariableValue {
            get {
                return ResourceManager.GetString("ChangeVariableValue", resourceCulture);
            }
        }
        
        public static string ChangeVideoTransactionName {
            get {
                return ResourceManager.GetString("ChangeVideoTransactionName", resourceCulture);
            }
        }
        
        public static string ChangeWidget {
            get {
                return ResourceManager.GetString("ChangeWidget", resourceCulture);
            }
        }
        
        public static string ChangTriggerEvent {
            get {
                return ResourceManager.GetString("ChangTriggerEvent", resourceCulture);
            }
        }
        
        public static string Character {
            get {
                return ResourceManager.GetString("Character", resourceCulture);
            }
        }
        
        public static string CharacterCommandText {
            get {
                return ResourceManager.GetString("CharacterCommandText", resourceCulture);
            }
        }
        
        public static string CharacterHeightToolTip {
            get {
                return ResourceManager.GetString("CharacterHeightToolTip", resourceCulture);
            }
        }
        
        public static string CharacterNewLine {
            get {
                return ResourceManager.GetString("CharacterNewLine", resourceCulture);
            }
        }
        
        public static string CharacterNotInstalled {
            get {
                return ResourceManager.GetString("CharacterNotInstalled", resourceCulture);
            }
        }
        
        public static string CharacterPoseChange {
            get {
                return ResourceManager.GetString("CharacterPoseChange", resourceCulture);
            }
        }
        
        public static string CharactersNewLine {
            get {
                return ResourceManager.GetString("CharactersNewLine", resourceCulture);
            }
        }
        
        public static string CharacterSpacingToolTip {
            get {
                return ResourceManager.GetString("CharacterSpacingToolTip", resourceCulture);
            }
        }
        
        public static string CharacterToolTip {
            get {
                return ResourceManager.GetString("CharacterToolTip", resourceCulture);
            }
        }
        
        public static string CharacterWidthToolTip {
            get {
                return ResourceManager.GetString("CharacterWidthToolTip", resourceCulture);
            }
        }
        
        public static string CharSpacingLoose {
            get {
                return ResourceManager.GetString("CharSpacingLoose", resourceCulture);
            }
        }
        
        public static string CharSpacingMoreSpacing {
            get {
                return ResourceManager.GetString("CharSpacingMoreSpacing", resourceCulture);
            }
        }
        
        public static string CharSpacingNormal {
            get {
                return ResourceManager.GetString("CharSpacingNormal", resourceCulture);
            }
        }
        
        public static string CharSpacingTight {
            get {
                return ResourceManager.GetString("CharSpacingTight", resourceCulture);
            }
        }
        
        public static string CharSpacingVeryLoose {
            get {
                return ResourceManager.GetString("CharSpacingVeryLoose", resourceCulture);
            }
        }
        
        public static string CharSpacingVeryTight {
            get {
                return ResourceManager.GetString("CharSpacingVeryTight", resourceCulture);
            }
        }
        
        public static string CheckBorder {
            get {
                return ResourceManager.GetString("CheckBorder", resourceCulture);
            }
        }
        
        public static string CheckBorderToolTip {
            get {
                return ResourceManager.GetString("CheckBorderToolTip", resourceCulture);
            }
        }
        
        public static string Checkbox {
            get {
                return ResourceManager.GetString("Checkbox", resourceCulture);
            }
        }
        
        public static string Checkbox_BG {
            get {
                return ResourceManager.GetString("Checkbox_BG", resourceCulture);
            }
        }
        
        public static string Checkbox_Border {
            get {
                return ResourceManager.GetString("Checkbox_Border", resourceCulture);
            }
        }
        
        public static string Checkbox_Check {
            get {
                return ResourceManager.GetString("Checkbox_Check", resourceCulture);
            }
        }
        
        public static string Checkbox_Hover {
            get {
                return ResourceManager.GetString("Checkbox_Hover", resourceCulture);
            }
        }
        
        public static string Checkbox_Text {
            get {
                return ResourceManager.GetString("Checkbox_Text", resourceCulture);
            }
        }
        
        public static string CheckBoxDipForSlideAudio {
            get {
                return ResourceManager.GetString("CheckBoxDipForSlideAudio", resourceCulture);
            }
        }
        
        public static string CheckBoxFade {
            get {
                return ResourceManager.GetString("CheckBoxFade", resourceCulture);
            }
        }
        
        public static string CheckBoxHeightToolTip {
            get {
                return ResourceManager.GetString("CheckBoxHeightToolTip", resourceCulture);
            }
        }
        
        public static string CheckBoxLoop {
            get {
                return ResourceManager.GetString("CheckBoxLoop", resourceCulture);
            }
        }
        
        public static string CheckBoxPauseForSlideVideo {
            get {
                return ResourceManager.GetString("CheckBoxPauseForSlideVideo", resourceCulture);
            }
        }
        
        public static string CheckBoxReportToLMS {
            get {
                return ResourceManager.GetString("CheckBoxReportToLMS", resourceCulture);
            }
        }
        
        public static string CheckBoxReportToLRS {
            get {
                return ResourceManager.GetString("CheckBoxReportToLRS", resourceCulture);
            }
        }
        
        public static string CheckBoxStartPlayback {
            get {
                return ResourceManager.GetString("CheckBoxStartPlayback", resourceCulture);
            }
        }
        
        public static string CheckBoxUsePercentages {
            get {
                return ResourceManager.GetString("CheckBoxUsePercentages", resourceCulture);
            }
        }
        
        public static string CheckBoxWidthToolTip {
            get {
                return ResourceManager.GetString("CheckBoxWidthToolTip", resourceCulture);
            }
        }
        
        public static string CheckColor {
            get {
                return ResourceManager.GetString("CheckColor", resourceCulture);
            }
        }
        
        public static string CheckColorToolTip {
            get {
                return ResourceManager.GetString("CheckColorToolTip", resourceCulture);
            }
        }
        
        public static string Checked {
            get {
                return ResourceManager.GetString("Checked", resourceCulture);
            }
        }
        
        public static string CheckFill {
            get {
                return ResourceManager.GetString("CheckFill", resourceCulture);
            }
        }
        
        public static string CheckFillColor {
            get {
                return ResourceManager.GetString("CheckFillColor", resourceCulture);
            }
        }
        
        public static string CheckFillToolTip {
            get {
                return ResourceManager.GetString("CheckFillToolTip", resourceCulture);
            }
        }
        
        public static string CheckForNewLineUpdates {
            get {
                return ResourceManager.GetString("CheckForNewLineUpdates", resourceCulture);
            }
        }
        
        public static string CheckForUpdates {
            get {
                return ResourceManager.GetString("CheckForUpdates", resourceCulture);
            }
        }
        
        public static string Checkmark {
            get {
                return ResourceManager.GetString("Checkmark", resourceCulture);
            }
        }
        
        public static string CheckmarkBulletToolTip {
            get {
                return ResourceManager.GetString("CheckmarkBulletToolTip", resourceCulture);
            }
        }
        
        public static string CheckStyle {
            get {
                return ResourceManager.GetString("CheckStyle", resourceCulture);
            }
        }
        
        public static string CheckStyles {
            get {
                return ResourceManager.GetString("CheckStyles", resourceCulture);
            }
        }
        
        public static string CheckTheStatusOfLandara {
            get {
                return ResourceManager.GetString("CheckTheStatusOfLandara", resourceCulture);
            }
        }
        
        public static string CheckTransactionName {
            get {
                return ResourceManager.GetString("CheckTransactionName", resourceCulture);
            }
        }
        
        public static string Chevron {
            get {
                return ResourceManager.GetString("Chevron", resourceCulture);
            }
        }
        
        public static string ChoiceLayoutBasicCycle {
            get {
                return ResourceManager.GetString("ChoiceLayoutBasicCycle", resourceCulture);
            }
        }
        
        public static string ChoiceLayoutHorizontalList {
            get {
                return ResourceManager.GetString("ChoiceLayoutHorizontalList", resourceCulture);
            }
        }
        
        public static string ChoiceLayoutPyramidList {
            get {
                return ResourceManager.GetString("ChoiceLayoutPyramidList", resourceCulture);
            }
        }
        
        public static string ChoiceLayoutRadialCycle {
            get {
                return ResourceManager.GetString("ChoiceLayoutRadialCycle", resourceCulture);
            }
        }
        
        public static string ChoiceLayoutTiledMatrix {
            get {
                return ResourceManager.GetString("ChoiceLayoutTiledMatrix", resourceCulture);
            }
        }
        
        public static string ChoiceLayoutVerticalList {
            get {
                return ResourceManager.GetString("ChoiceLayoutVerticalList", resourceCulture);
            }
        }
        
        public static string Chord {
            get {
                return ResourceManager.GetString("Chord", resourceCulture);
            }
        }
        
        public static string ChunkGridsAndGuidesText {
            get {
                return ResourceManager.GetString("ChunkGridsAndGuidesText", resourceCulture);
            }
        }
        
        public static string ChunkShowHideText {
            get {
                return ResourceManager.GetString("ChunkShowHideText", resourceCulture);
            }
        }
        
        public static string CircleMotionPath {
            get {
                return ResourceManager.GetString("CircleMotionPath", resourceCulture);
            }
        }
        
        public static string ClassicPlayerWarningTextKeepModern {
            get {
                return ResourceManager.GetString("ClassicPlayerWarningTextKeepModern", resourceCulture);
            }
        }
        
        public static string ClassicPlayerWarningTextSwitchToModern {
            get {
                return ResourceManager.GetString("ClassicPlayerWarningTextSwitchToModern", resourceCulture);
            }
        }
        
        public static string ClassicTTSUnsupportedLanguageNoAIWarning {
            get {
                return ResourceManager.GetString("ClassicTTSUnsupportedLanguageNoAIWarning", resourceCulture);
            }
        }
        
        public static string ClassicTTSUnsupportedLanguageWarning {
            get {
                return ResourceManager.GetString("ClassicTTSUnsupportedLanguageWarning", resourceCulture);
            }
        }
        
        public static string Clear {
            get {
                return ResourceManager.GetString("Clear", resourceCulture);
            }
        }
        
        public static string ClearAudioHistoryText {
            get {
                return ResourceManager.GetString("ClearAudioHistoryText", resourceCulture);
            }
        }
        
        public static string ClearFormatting {
            get {
                return ResourceManager.GetString("ClearFormatting", resourceCulture);
            }
        }
        
        public static string ClearPaletteMenuItem {
            get {
                return ResourceManager.GetString("ClearPaletteMenuItem", resourceCulture);
            }
        }
        
        public static string ClickEvent {
            get {
                return ResourceManager.GetString("ClickEvent", resourceCulture);
            }
        }
        
        public static string ClickHereToUseTheNewTriggerWorkflow {
            get {
                return ResourceManager.GetString("ClickHereToUseTheNewTriggerWorkflow", resourceCulture);
            }
        }
        
        public static string ClickNewLineBox {
            get {
                return ResourceManager.GetString("ClickNewLineBox", resourceCulture);
            }
        }
        
        public static string ClickSpaceBox {
            get {
                return ResourceManager.GetString("ClickSpaceBox", resourceCulture);
            }
        }
        
        public static string ClickToAddDescription {
            get {
                return ResourceManager.GetString("ClickToAddDescription", resourceCulture);
            }
        }
        
        public static string ClickToAddNotes {
            get {
                return ResourceManager.GetString("ClickToAddNotes", resourceCulture);
            }
        }
        
        public static string ClickToAddText {
            get {
                return ResourceManager.GetString("ClickToAddText", resourceCulture);
            }
        }
        
        public static string ClickToAddTitle {
            get {
                return ResourceManager.GetString("ClickToAddTitle", resourceCulture);
            }
        }
        
        public static string ClickToEditVar {
            get {
                return ResourceManager.GetString("ClickToEditVar", resourceCulture);
            }
        }
        
        public static string ClickToSeeUsageToolTip {
            get {
                return ResourceManager.GetString("ClickToSeeUsageToolTip", resourceCulture);
            }
        }
        
        public static string ClipArtCommandText {
            get {
                return ResourceManager.GetString("ClipArtCommandText", resourceCulture);
            }
        }
        
        public static string Clipboard {
            get {
                return ResourceManager.GetString("Clipboard", resourceCulture);
            }
        }
        
        public static string CloseCommandText {
            get {
                return ResourceManager.GetString("CloseCommandText", resourceCulture);
            }
        }
        
        public static string CloseCommandToolTipTitle {
            get {
                return ResourceManager.GetString("CloseCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ClosedCaptions {
            get {
                return ResourceManager.GetString("ClosedCaptions", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsAddTooltip {
            get {
                return ResourceManager.GetString("ClosedCaptionsAddTooltip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsCreateToolTip {
            get {
                return ResourceManager.GetString("ClosedCaptionsCreateToolTip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsDeleteToolTip {
            get {
                return ResourceManager.GetString("ClosedCaptionsDeleteToolTip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsEditorProcessFailedToStart {
            get {
                return ResourceManager.GetString("ClosedCaptionsEditorProcessFailedToStart", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsEditToolTip {
            get {
                return ResourceManager.GetString("ClosedCaptionsEditToolTip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsExportToolTip {
            get {
                return ResourceManager.GetString("ClosedCaptionsExportToolTip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsFileTooltip {
            get {
                return ResourceManager.GetString("ClosedCaptionsFileTooltip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsHeader {
            get {
                return ResourceManager.GetString("ClosedCaptionsHeader", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsImportToolTip {
            get {
                return ResourceManager.GetString("ClosedCaptionsImportToolTip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsLabel {
            get {
                return ResourceManager.GetString("ClosedCaptionsLabel", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsNoneText {
            get {
                return ResourceManager.GetString("ClosedCaptionsNoneText", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsNotSupportedText {
            get {
                return ResourceManager.GetString("ClosedCaptionsNotSupportedText", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsPreviewText {
            get {
                return ResourceManager.GetString("ClosedCaptionsPreviewText", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsRemoveTooltip {
            get {
                return ResourceManager.GetString("ClosedCaptionsRemoveTooltip", resourceCulture);
            }
        }
        
        public static string ClosedCaptionsReplaceTooltip {
            get {
                return ResourceManager.GetString("ClosedCaptionsReplaceTooltip", resourceCulture);
            }
        }
        
        public static string CloseItemCommandText {
            get {
                return ResourceManager.GetString("CloseItemCommandText", resourceCulture);
            }
        }
        
        public static string CloseNewLinePreview {
            get {
                return ResourceManager.GetString("CloseNewLinePreview", resourceCulture);
            }
        }
        
        public static string CloseNewLineSlideMasterView {
            get {
                return ResourceManager.GetString("CloseNewLineSlideMasterView", resourceCulture);
            }
        }
        
        public static string CloseOtherTabs {
            get {
                return ResourceManager.GetString("CloseOtherTabs", resourceCulture);
            }
        }
        
        public static string CloseOtherTabsCommandText {
            get {
                return ResourceManager.GetString("CloseOtherTabsCommandText", resourceCulture);
            }
        }
        
        public static string CloseTabCommandText {
            get {
                return ResourceManager.GetString("CloseTabCommandText", resourceCulture);
            }
        }
        
        public static string CloseTabCommandToolTipTitle {
            get {
                return ResourceManager.GetString("CloseTabCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string CloudBackup {
            get {
                return ResourceManager.GetString("CloudBackup", resourceCulture);
            }
        }
        
        public static string CloudCaption {
            get {
                return ResourceManager.GetString("CloudCaption", resourceCulture);
            }
        }
        
        public static string Cmi5 {
            get {
                return ResourceManager.GetString("Cmi5", resourceCulture);
            }
        }
        
        public static string Color {
            get {
                return ResourceManager.GetString("Color", resourceCulture);
            }
        }
        
        public static string ColorAlreadyInPaletteMessage {
            get {
                return ResourceManager.GetString("ColorAlreadyInPaletteMessage", resourceCulture);
            }
        }
        
        public static string ColorModes {
            get {
                return ResourceManager.GetString("ColorModes", resourceCulture);
            }
        }
        
        public static string ColorPickerDarkerGraduationFormatString {
            get {
                return ResourceManager.GetString("ColorPickerDarkerGraduationFormatString", resourceCulture);
            }
        }
        
        public static string ColorPickerHueAccessibleName {
            get {
                return ResourceManager.GetString("ColorPickerHueAccessibleName", resourceCulture);
            }
        }
        
        public static string ColorPickerLighterGraduationFormatString {
            get {
                return ResourceManager.GetString("ColorPickerLighterGraduationFormatString", resourceCulture);
            }
        }
        
        public static string ColorPickerLightnessAccessibleName {
            get {
                return ResourceManager.GetString("ColorPickerLightnessAccessibleName", resourceCulture);
            }
        }
        
        public static string ColorPickerSaturationAccessibleName {
            get {
                return ResourceManager.GetString("ColorPickerSaturationAccessibleName", resourceCulture);
            }
        }
        
        public static string ColorRibbonPopupAutomatic {
            get {
                return ResourceManager.GetString("ColorRibbonPopupAutomatic", resourceCulture);
            }
        }
        
        public static string Colors {
            get {
                return ResourceManager.GetString("Colors", resourceCulture);
            }
        }
        
        public static string ColorSchemeBlack {
            get {
                return ResourceManager.GetString("ColorSchemeBlack", resourceCulture);
            }
        }
        
        public static string ColorSchemeDarkBlue {
            get {
                return ResourceManager.GetString("ColorSchemeDarkBlue", resourceCulture);
            }
        }
        
        public static string ColorSchemeDefault {
            get {
                return ResourceManager.GetString("ColorSchemeDefault", resourceCulture);
            }
        }
        
        public static string ColorSchemeForestGreen {
            get {
                return ResourceManager.GetString("ColorSchemeForestGreen", resourceCulture);
            }
        }
        
        public static string ColorSchemeLightBlue {
            get {
                return ResourceManager.GetString("ColorSchemeLightBlue", resourceCulture);
            }
        }
        
        public static string ColorSchemeMediumBlue {
            get {
                return ResourceManager.GetString("ColorSchemeMediumBlue", resourceCulture);
            }
        }
        
        public static string ColorSchemeOliveGreen {
            get {
                return ResourceManager.GetString("ColorSchemeOliveGreen", resourceCulture);
            }
        }
        
        public static string ColorSchemeOrange {
            get {
                return ResourceManager.GetString("ColorSchemeOrange", resourceCulture);
            }
        }
        
        public static string ColorSchemeSilver {
            get {
                return ResourceManager.GetString("ColorSchemeSilver", resourceCulture);
            }
        }
        
        public static string ColorSchemeSlate {
            get {
                return ResourceManager.GetString("ColorSchemeSlate", resourceCulture);
            }
        }
        
        public static string ColorSelector {
            get {
                return ResourceManager.GetString("ColorSelector", resourceCulture);
            }
        }
        
        public static string ColorValueToolTipFormatString {
            get {
                return ResourceManager.GetString("ColorValueToolTipFormatString", resourceCulture);
            }
        }
        
        public static string ColumnHeaderDuration {
            get {
                return ResourceManager.GetString("ColumnHeaderDuration", resourceCulture);
            }
        }
        
        public static string ColumnHeaderTrack {
            get {
                return ResourceManager.GetString("ColumnHeaderTrack", resourceCulture);
            }
        }
        
        public static string Combined {
            get {
                return ResourceManager.GetString("Combined", resourceCulture);
            }
        }
        
        public static string CombinedNewLine {
            get {
                return ResourceManager.GetString("CombinedNewLine", resourceCulture);
            }
        }
        
        public static string CombinedToolTip {
            get {
                return ResourceManager.GetString("CombinedToolTip", resourceCulture);
            }
        }
        
        public static string ComboBox {
            get {
                return ResourceManager.GetString("ComboBox", resourceCulture);
            }
        }
        
        public static string Comma {
            get {
                return ResourceManager.GetString("Comma", resourceCulture);
            }
        }
        
        public static string CommunicateResumeData {
            get {
                return ResourceManager.GetString("CommunicateResumeData", resourceCulture);
            }
        }
        
        public static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        public static string CompletedFailed {
            get {
                return ResourceManager.GetString("CompletedFailed", resourceCulture);
            }
        }
        
        public static string CompletedIncomplete {
            get {
                return ResourceManager.GetString("CompletedIncomplete", resourceCulture);
            }
        }
        
        public static string CompletedPassed {
            get {
                return ResourceManager.GetString("CompletedPassed", resourceCulture);
            }
        }
        
        public static string CompoundFrameBlack {
            get {
                return ResourceManager.GetString("CompoundFrameBlack", resourceCulture);
            }
        }
        
        public static string CompoundType {
            get {
                return ResourceManager.GetString("CompoundType", resourceCulture);
            }
        }
        
        public static string CompressOnPublishTransactionName {
            get {
                return ResourceManager.GetString("CompressOnPublishTransactionName", resourceCulture);
            }
        }
        
        public static string CompressPictures {
            get {
                return ResourceManager.GetString("CompressPictures", resourceCulture);
            }
        }
        
        public static string Condensed {
            get {
                return ResourceManager.GetString("Condensed", resourceCulture);
            }
        }
        
        public static string Condition {
            get {
                return ResourceManager.GetString("Condition", resourceCulture);
            }
        }
        
        public static string ConfirmCancel {
            get {
                return ResourceManager.GetString("ConfirmCancel", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteBackgroundPlaylist {
            get {
                return ResourceManager.GetString("ConfirmDeleteBackgroundPlaylist", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteLayer {
            get {
                return ResourceManager.GetString("ConfirmDeleteLayer", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteMultipleLayers {
            get {
                return ResourceManager.GetString("ConfirmDeleteMultipleLayers", resourceCulture);
            }
        }
        
        public static string ConfirmOwerwrite {
            get {
                return ResourceManager.GetString("ConfirmOwerwrite", resourceCulture);
            }
        }
        
        public static string Content {
            get {
                return ResourceManager.GetString("Content", resourceCulture);
            }
        }
        
        public static string ContentClosing {
            get {
                return ResourceManager.GetString("ContentClosing", resourceCulture);
            }
        }
        
        public static string ContentLibraryCharactersDotDotDot {
            get {
                return ResourceManager.GetString("ContentLibraryCharactersDotDotDot", resourceCulture);
            }
        }
        
        public static string ContentLibraryIconsDotDotDot {
            get {
                return ResourceManager.GetString("ContentLibraryIconsDotDotDot", resourceCulture);
            }
        }
        
        public static string ContentLibraryPhotosDotDotDot {
            get {
                return ResourceManager.GetString("ContentLibraryPhotosDotDotDot", resourceCulture);
            }
        }
        
        public static string ContentLibraryThreeSixtyDotDotDot {
            get {
                return ResourceManager.GetString("ContentLibraryThreeSixtyDotDotDot", resourceCulture);
            }
        }
        
        public static string ContentLibraryVideosDotDotDot {
            get {
                return ResourceManager.GetString("ContentLibraryVideosDotDotDot", resourceCulture);
            }
        }
        
        public static string ContentOpen {
            get {
                return ResourceManager.GetString("ContentOpen", resourceCulture);
            }
        }
        
        public static string ContextMenuConvertCommandText {
            get {
                return ResourceManager.GetString("ContextMenuConvertCommandText", resourceCulture);
            }
        }
        
        public static string Contrast {
            get {
                return ResourceManager.GetString("Contrast", resourceCulture);
            }
        }
        
        public static string Control {
            get {
                return ResourceManager.GetString("Control", resourceCulture);
            }
        }
        
        public static string ControlEvents {
            get {
                return ResourceManager.GetString("ControlEvents", resourceCulture);
            }
        }
        
        public static string ControlsColon {
            get {
                return ResourceManager.GetString("ControlsColon", resourceCulture);
            }
        }
        
        public static string ControlSetCommandText {
            get {
                return ResourceManager.GetString("ControlSetCommandText", resourceCulture);
            }
        }
        
        public static string ControlThemeTransactionName {
            get {
                return ResourceManager.GetString("ControlThemeTransactionName", resourceCulture);
            }
        }
        
        public static string ControlXSize {
            get {
                return ResourceManager.GetString("ControlXSize", resourceCulture);
            }
        }
        
        public static string ConvertToDial {
            get {
                return ResourceManager.GetString("ConvertToDial", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyCommandText {
            get {
                return ResourceManager.GetString("CopyCommandText", resourceCulture);
            }
        }
        
        public static string CopyHyperlinkCommandText {
            get {
                return ResourceManager.GetString("CopyHyperlinkCommandText", resourceCulture);
            }
        }
    }
}
