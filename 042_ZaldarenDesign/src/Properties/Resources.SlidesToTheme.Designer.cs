namespace Zaldaren.Design.Properties {
    using System;
    
    
    public partial class Resources {
        
        public static string SlidesViewedInProjectOrMenu {
            get {
                return ResourceManager.GetString("SlidesViewedInProjectOrMenu", resourceCulture);
            }
        }
        
        public static string SlideTransition {
            get {
                return ResourceManager.GetString("SlideTransition", resourceCulture);
            }
        }
        
        public static string SlideTransitionTransactionName {
            get {
                return ResourceManager.GetString("SlideTransitionTransactionName", resourceCulture);
            }
        }
        
        public static string SlideTriggers {
            get {
                return ResourceManager.GetString("SlideTriggers", resourceCulture);
            }
        }
        
        public static string SlideXofY {
            get {
                return ResourceManager.GetString("SlideXofY", resourceCulture);
            }
        }
        
        public static string SmartArt {
            get {
                return ResourceManager.GetString("SmartArt", resourceCulture);
            }
        }
        
        public static string SmileyFace {
            get {
                return ResourceManager.GetString("SmileyFace", resourceCulture);
            }
        }
        
        public static string SnipAndRoundSingleCornerShape {
            get {
                return ResourceManager.GetString("SnipAndRoundSingleCornerShape", resourceCulture);
            }
        }
        
        public static string SnipDiagonalCornerShape {
            get {
                return ResourceManager.GetString("SnipDiagonalCornerShape", resourceCulture);
            }
        }
        
        public static string SnipSameSideCornerShape {
            get {
                return ResourceManager.GetString("SnipSameSideCornerShape", resourceCulture);
            }
        }
        
        public static string SnipSingleCornerShape {
            get {
                return ResourceManager.GetString("SnipSingleCornerShape", resourceCulture);
            }
        }
        
        public static string SoftEdge {
            get {
                return ResourceManager.GetString("SoftEdge", resourceCulture);
            }
        }
        
        public static string SoftEdgeOnePixel {
            get {
                return ResourceManager.GetString("SoftEdgeOnePixel", resourceCulture);
            }
        }
        
        public static string SoftEdgeRectangle {
            get {
                return ResourceManager.GetString("SoftEdgeRectangle", resourceCulture);
            }
        }
        
        public static string SoftEdges {
            get {
                return ResourceManager.GetString("SoftEdges", resourceCulture);
            }
        }
        
        public static string SoftEdgeSevenPixel {
            get {
                return ResourceManager.GetString("SoftEdgeSevenPixel", resourceCulture);
            }
        }
        
        public static string SoftEdgeSixtySevenPixel {
            get {
                return ResourceManager.GetString("SoftEdgeSixtySevenPixel", resourceCulture);
            }
        }
        
        public static string SoftEdgeThirteenPixel {
            get {
                return ResourceManager.GetString("SoftEdgeThirteenPixel", resourceCulture);
            }
        }
        
        public static string SoftEdgeThirtyThreePixel {
            get {
                return ResourceManager.GetString("SoftEdgeThirtyThreePixel", resourceCulture);
            }
        }
        
        public static string SoftEdgeThreePixel {
            get {
                return ResourceManager.GetString("SoftEdgeThreePixel", resourceCulture);
            }
        }
        
        public static string Sound {
            get {
                return ResourceManager.GetString("Sound", resourceCulture);
            }
        }
        
        public static string SoundEdit {
            get {
                return ResourceManager.GetString("SoundEdit", resourceCulture);
            }
        }
        
        public static string SoundFileName {
            get {
                return ResourceManager.GetString("SoundFileName", resourceCulture);
            }
        }
        
        public static string SoundFromAndFileDotDotDot {
            get {
                return ResourceManager.GetString("SoundFromAndFileDotDotDot", resourceCulture);
            }
        }
        
        public static string SoundNewLine {
            get {
                return ResourceManager.GetString("SoundNewLine", resourceCulture);
            }
        }
        
        public static string SoundOptions {
            get {
                return ResourceManager.GetString("SoundOptions", resourceCulture);
            }
        }
        
        public static string SoundVolume {
            get {
                return ResourceManager.GetString("SoundVolume", resourceCulture);
            }
        }
        
        public static string SoundVolumeCustom {
            get {
                return ResourceManager.GetString("SoundVolumeCustom", resourceCulture);
            }
        }
        
        public static string SoundVolumeHigh {
            get {
                return ResourceManager.GetString("SoundVolumeHigh", resourceCulture);
            }
        }
        
        public static string SoundVolumeLow {
            get {
                return ResourceManager.GetString("SoundVolumeLow", resourceCulture);
            }
        }
        
        public static string SoundVolumeMedium {
            get {
                return ResourceManager.GetString("SoundVolumeMedium", resourceCulture);
            }
        }
        
        public static string SoundVolumeMute {
            get {
                return ResourceManager.GetString("SoundVolumeMute", resourceCulture);
            }
        }
        
        public static string SpaceDashSpaceCopy {
            get {
                return ResourceManager.GetString("SpaceDashSpaceCopy", resourceCulture);
            }
        }
        
        public static string SpaceOr {
            get {
                return ResourceManager.GetString("SpaceOr", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap sparkles_16x16 {
            get {
                object obj = ResourceManager.GetObject("sparkles_16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string SpellingCommandText {
            get {
                return ResourceManager.GetString("SpellingCommandText", resourceCulture);
            }
        }
        
        public static string SpellingCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SpellingCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string SpellingCommandTransactionName {
            get {
                return ResourceManager.GetString("SpellingCommandTransactionName", resourceCulture);
            }
        }
        
        public static string SpellingLinkX {
            get {
                return ResourceManager.GetString("SpellingLinkX", resourceCulture);
            }
        }
        
        public static string SpellingOptionsCommandText {
            get {
                return ResourceManager.GetString("SpellingOptionsCommandText", resourceCulture);
            }
        }
        
        public static string SpellingOptionsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SpellingOptionsCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string SpellingText {
            get {
                return ResourceManager.GetString("SpellingText", resourceCulture);
            }
        }
        
        public static string SplitTimingToNewSlide {
            get {
                return ResourceManager.GetString("SplitTimingToNewSlide", resourceCulture);
            }
        }
        
        public static string Square {
            get {
                return ResourceManager.GetString("Square", resourceCulture);
            }
        }
        
        public static string SquareMotionPath {
            get {
                return ResourceManager.GetString("SquareMotionPath", resourceCulture);
            }
        }
        
        public static string SsmlFormatting {
            get {
                return ResourceManager.GetString("SsmlFormatting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap StageShadow {
            get {
                object obj = ResourceManager.GetObject("StageShadow", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string StandardColorsPaletteName {
            get {
                return ResourceManager.GetString("StandardColorsPaletteName", resourceCulture);
            }
        }
        
        public static string StandardVoices {
            get {
                return ResourceManager.GetString("StandardVoices", resourceCulture);
            }
        }
        
        public static string Star {
            get {
                return ResourceManager.GetString("Star", resourceCulture);
            }
        }
        
        public static string StarBulletToolTip {
            get {
                return ResourceManager.GetString("StarBulletToolTip", resourceCulture);
            }
        }
        
        public static string StarDesignStar {
            get {
                return ResourceManager.GetString("StarDesignStar", resourceCulture);
            }
        }
        
        public static string StarFormatStar {
            get {
                return ResourceManager.GetString("StarFormatStar", resourceCulture);
            }
        }
        
        public static string StarOptionsStar {
            get {
                return ResourceManager.GetString("StarOptionsStar", resourceCulture);
            }
        }
        
        public static string StarOptionsStarVideo {
            get {
                return ResourceManager.GetString("StarOptionsStarVideo", resourceCulture);
            }
        }
        
        public static string StartFreeAOTrial {
            get {
                return ResourceManager.GetString("StartFreeAOTrial", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] StartPagesPerpetual {
            get {
                object obj = ResourceManager.GetObject("StartPagesPerpetual", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Byte[].
        /// </summary>
        public static byte[] StartPagesSubscription {
            get {
                object obj = ResourceManager.GetObject("StartPagesSubscription", resourceCulture);
                return ((byte[])(obj));
            }
        }
        
        public static string StartPlaying {
            get {
                return ResourceManager.GetString("StartPlaying", resourceCulture);
            }
        }
        
        public static string StartTime {
            get {
                return ResourceManager.GetString("StartTime", resourceCulture);
            }
        }
        
        public static string StartTimeColon {
            get {
                return ResourceManager.GetString("StartTimeColon", resourceCulture);
            }
        }
        
        public static string State {
            get {
                return ResourceManager.GetString("State", resourceCulture);
            }
        }
        
        public static string StateChange {
            get {
                return ResourceManager.GetString("StateChange", resourceCulture);
            }
        }
        
        public static string StateDefaultName {
            get {
                return ResourceManager.GetString("StateDefaultName", resourceCulture);
            }
        }
        
        public static string StateDisabledName {
            get {
                return ResourceManager.GetString("StateDisabledName", resourceCulture);
            }
        }
        
        public static string StateDownName {
            get {
                return ResourceManager.GetString("StateDownName", resourceCulture);
            }
        }
        
        public static string StateDragOverName {
            get {
                return ResourceManager.GetString("StateDragOverName", resourceCulture);
            }
        }
        
        public static string StateDropCorrectName {
            get {
                return ResourceManager.GetString("StateDropCorrectName", resourceCulture);
            }
        }
        
        public static string StateDropIncorrectName {
            get {
                return ResourceManager.GetString("StateDropIncorrectName", resourceCulture);
            }
        }
        
        public static string StateHiddenName {
            get {
                return ResourceManager.GetString("StateHiddenName", resourceCulture);
            }
        }
        
        public static string StateHoverName {
            get {
                return ResourceManager.GetString("StateHoverName", resourceCulture);
            }
        }
        
        public static string StateNameInvalidChars {
            get {
                return ResourceManager.GetString("StateNameInvalidChars", resourceCulture);
            }
        }
        
        public static string StateReset {
            get {
                return ResourceManager.GetString("StateReset", resourceCulture);
            }
        }
        
        public static string StateReviewName {
            get {
                return ResourceManager.GetString("StateReviewName", resourceCulture);
            }
        }
        
        public static string StatesColon {
            get {
                return ResourceManager.GetString("StatesColon", resourceCulture);
            }
        }
        
        public static string StateSelectedName {
            get {
                return ResourceManager.GetString("StateSelectedName", resourceCulture);
            }
        }
        
        public static string StateVisitedName {
            get {
                return ResourceManager.GetString("StateVisitedName", resourceCulture);
            }
        }
        
        public static string StateWithNameExists {
            get {
                return ResourceManager.GetString("StateWithNameExists", resourceCulture);
            }
        }
        
        public static string StaticAccount {
            get {
                return ResourceManager.GetString("StaticAccount", resourceCulture);
            }
        }
        
        public static string StaticMailbox {
            get {
                return ResourceManager.GetString("StaticMailbox", resourceCulture);
            }
        }
        
        public static string StopTracking {
            get {
                return ResourceManager.GetString("StopTracking", resourceCulture);
            }
        }
        
        public static string StoryFilter {
            get {
                return ResourceManager.GetString("StoryFilter", resourceCulture);
            }
        }
        
        public static string StorylineLabsAvailableFeatures {
            get {
                return ResourceManager.GetString("StorylineLabsAvailableFeatures", resourceCulture);
            }
        }
        
        public static string StorylineLabsDescription {
            get {
                return ResourceManager.GetString("StorylineLabsDescription", resourceCulture);
            }
        }
        
        public static string StorylineLabsDisableAll {
            get {
                return ResourceManager.GetString("StorylineLabsDisableAll", resourceCulture);
            }
        }
        
        public static string StorylineLabsNoFeaturesAvailable {
            get {
                return ResourceManager.GetString("StorylineLabsNoFeaturesAvailable", resourceCulture);
            }
        }
        
        public static string StorylineLabsSeeDetailsFor {
            get {
                return ResourceManager.GetString("StorylineLabsSeeDetailsFor", resourceCulture);
            }
        }
        
        public static string StorylineLabsSharedFeatureNotChanged {
            get {
                return ResourceManager.GetString("StorylineLabsSharedFeatureNotChanged", resourceCulture);
            }
        }
        
        public static string StorylineLabsSharedFeatureOffline {
            get {
                return ResourceManager.GetString("StorylineLabsSharedFeatureOffline", resourceCulture);
            }
        }
        
        public static string StorylineLabsTooltip {
            get {
                return ResourceManager.GetString("StorylineLabsTooltip", resourceCulture);
            }
        }
        
        public static string StripedRightArrow {
            get {
                return ResourceManager.GetString("StripedRightArrow", resourceCulture);
            }
        }
        
        public static string Style {
            get {
                return ResourceManager.GetString("Style", resourceCulture);
            }
        }
        
        public static string Styles {
            get {
                return ResourceManager.GetString("Styles", resourceCulture);
            }
        }
        
        public static string SubmitANewVersion {
            get {
                return ResourceManager.GetString("SubmitANewVersion", resourceCulture);
            }
        }
        
        public static string SubmitButton {
            get {
                return ResourceManager.GetString("SubmitButton", resourceCulture);
            }
        }
        
        public static string Subtitle {
            get {
                return ResourceManager.GetString("Subtitle", resourceCulture);
            }
        }
        
        public static string SuggestedByAiAssistantMessage {
            get {
                return ResourceManager.GetString("SuggestedByAiAssistantMessage", resourceCulture);
            }
        }
        
        public static string SvgDefaultTypeName {
            get {
                return ResourceManager.GetString("SvgDefaultTypeName", resourceCulture);
            }
        }
        
        public static string SWF {
            get {
                return ResourceManager.GetString("SWF", resourceCulture);
            }
        }
        
        public static string SwipeNext {
            get {
                return ResourceManager.GetString("SwipeNext", resourceCulture);
            }
        }
        
        public static string SwipePrevious {
            get {
                return ResourceManager.GetString("SwipePrevious", resourceCulture);
            }
        }
        
        public static string Symbol {
            get {
                return ResourceManager.GetString("Symbol", resourceCulture);
            }
        }
        
        public static string SymbolEncodingAsciiDecimal {
            get {
                return ResourceManager.GetString("SymbolEncodingAsciiDecimal", resourceCulture);
            }
        }
        
        public static string SymbolEncodingAsciiHex {
            get {
                return ResourceManager.GetString("SymbolEncodingAsciiHex", resourceCulture);
            }
        }
        
        public static string SymbolEncodingUnicode {
            get {
                return ResourceManager.GetString("SymbolEncodingUnicode", resourceCulture);
            }
        }
        
        public static string TabAccessibility {
            get {
                return ResourceManager.GetString("TabAccessibility", resourceCulture);
            }
        }
        
        public static string TabAltText {
            get {
                return ResourceManager.GetString("TabAltText", resourceCulture);
            }
        }
        
        public static string Tabglossary {
            get {
                return ResourceManager.GetString("Tabglossary", resourceCulture);
            }
        }
        
        public static string TableLightStyle1 {
            get {
                return ResourceManager.GetString("TableLightStyle1", resourceCulture);
            }
        }
        
        public static string TableLightStyle2 {
            get {
                return ResourceManager.GetString("TableLightStyle2", resourceCulture);
            }
        }
        
        public static string TableLightStyle3 {
            get {
                return ResourceManager.GetString("TableLightStyle3", resourceCulture);
            }
        }
        
        public static string TableMediumStyle1 {
            get {
                return ResourceManager.GetString("TableMediumStyle1", resourceCulture);
            }
        }
        
        public static string TableMediumStyle2 {
            get {
                return ResourceManager.GetString("TableMediumStyle2", resourceCulture);
            }
        }
        
        public static string TableMediumStyle3 {
            get {
                return ResourceManager.GetString("TableMediumStyle3", resourceCulture);
            }
        }
        
        public static string TabPosition {
            get {
                return ResourceManager.GetString("TabPosition", resourceCulture);
            }
        }
        
        public static string TabPosTopBar {
            get {
                return ResourceManager.GetString("TabPosTopBar", resourceCulture);
            }
        }
        
        public static string TabPosTopBarLeft {
            get {
                return ResourceManager.GetString("TabPosTopBarLeft", resourceCulture);
            }
        }
        
        public static string TabPosTopBarRight {
            get {
                return ResourceManager.GetString("TabPosTopBarRight", resourceCulture);
            }
        }
        
        public static string TabPosTopBarSidebar {
            get {
                return ResourceManager.GetString("TabPosTopBarSidebar", resourceCulture);
            }
        }
        
        public static string Tabs_BG {
            get {
                return ResourceManager.GetString("Tabs_BG", resourceCulture);
            }
        }
        
        public static string Tabs_Hover {
            get {
                return ResourceManager.GetString("Tabs_Hover", resourceCulture);
            }
        }
        
        public static string Tabs_Selected {
            get {
                return ResourceManager.GetString("Tabs_Selected", resourceCulture);
            }
        }
        
        public static string Tabs_Shadow {
            get {
                return ResourceManager.GetString("Tabs_Shadow", resourceCulture);
            }
        }
        
        public static string Tabs_Text {
            get {
                return ResourceManager.GetString("Tabs_Text", resourceCulture);
            }
        }
        
        public static string TabSize {
            get {
                return ResourceManager.GetString("TabSize", resourceCulture);
            }
        }
        
        public static string Target {
            get {
                return ResourceManager.GetString("Target", resourceCulture);
            }
        }
        
        public static string TargetContextInitializing {
            get {
                return ResourceManager.GetString("TargetContextInitializing", resourceCulture);
            }
        }
        
        public static string TeAndxt {
            get {
                return ResourceManager.GetString("TeAndxt", resourceCulture);
            }
        }
        
        public static string TeeterAmount {
            get {
                return ResourceManager.GetString("TeeterAmount", resourceCulture);
            }
        }
        
        public static string TeeterAnimationName {
            get {
                return ResourceManager.GetString("TeeterAnimationName", resourceCulture);
            }
        }
        
        public static string Term {
            get {
                return ResourceManager.GetString("Term", resourceCulture);
            }
        }
        
        public static string TermXExistConfirm {
            get {
                return ResourceManager.GetString("TermXExistConfirm", resourceCulture);
            }
        }
        
        public static string Text {
            get {
                return ResourceManager.GetString("Text", resourceCulture);
            }
        }
        
        public static string TextAlignBaseCommandTransactionName {
            get {
                return ResourceManager.GetString("TextAlignBaseCommandTransactionName", resourceCulture);
            }
        }
        
        public static string TextAlignBottom {
            get {
                return ResourceManager.GetString("TextAlignBottom", resourceCulture);
            }
        }
        
        public static string TextAlignBottomCenteredCommandText {
            get {
                return ResourceManager.GetString("TextAlignBottomCenteredCommandText", resourceCulture);
            }
        }
        
        public static string TextAlignCenter {
            get {
                return ResourceManager.GetString("TextAlignCenter", resourceCulture);
            }
        }
        
        public static string TextAlignLeft {
            get {
                return ResourceManager.GetString("TextAlignLeft", resourceCulture);
            }
        }
        
        public static string TextAlignMiddle {
            get {
                return ResourceManager.GetString("TextAlignMiddle", resourceCulture);
            }
        }
        
        public static string TextAlignMiddleCenteredCommandText {
            get {
                return ResourceManager.GetString("TextAlignMiddleCenteredCommandText", resourceCulture);
            }
        }
        
        public static string TextAlignRight {
            get {
                return ResourceManager.GetString("TextAlignRight", resourceCulture);
            }
        }
        
        public static string TextAlignTop {
            get {
                return ResourceManager.GetString("TextAlignTop", resourceCulture);
            }
        }
        
        public static string TextAlignTopCenteredCommandText {
            get {
                return ResourceManager.GetString("TextAlignTopCenteredCommandText", resourceCulture);
            }
        }
        
        public static string TextBox {
            get {
                return ResourceManager.GetString("TextBox", resourceCulture);
            }
        }
        
        public static string TextChangeTransactionName {
            get {
                return ResourceManager.GetString("TextChangeTransactionName", resourceCulture);
            }
        }
        
        public static string TextColorColon {
            get {
                return ResourceManager.GetString("TextColorColon", resourceCulture);
            }
        }
        
        public static string TextColorPickerAccessibleName {
            get {
                return ResourceManager.GetString("TextColorPickerAccessibleName", resourceCulture);
            }
        }
        
        public static string TextDirection {
            get {
                return ResourceManager.GetString("TextDirection", resourceCulture);
            }
        }
        
        public static string TextDirectionTransactionName {
            get {
                return ResourceManager.GetString("TextDirectionTransactionName", resourceCulture);
            }
        }
        
        public static string TextEntry {
            get {
                return ResourceManager.GetString("TextEntry", resourceCulture);
            }
        }
        
        public static string TextLabelRevertedAnnouncement {
            get {
                return ResourceManager.GetString("TextLabelRevertedAnnouncement", resourceCulture);
            }
        }
        
        public static string TextLabelsFilterXX {
            get {
                return ResourceManager.GetString("TextLabelsFilterXX", resourceCulture);
            }
        }
        
        public static string TextNewLineBox {
            get {
                return ResourceManager.GetString("TextNewLineBox", resourceCulture);
            }
        }
        
        public static string TextShadowTransactionName {
            get {
                return ResourceManager.GetString("TextShadowTransactionName", resourceCulture);
            }
        }
        
        public static string TextStylesNewline {
            get {
                return ResourceManager.GetString("TextStylesNewline", resourceCulture);
            }
        }
        
        public static string TextStylesRibbonTooltip {
            get {
                return ResourceManager.GetString("TextStylesRibbonTooltip", resourceCulture);
            }
        }
        
        public static string TextToSpeech {
            get {
                return ResourceManager.GetString("TextToSpeech", resourceCulture);
            }
        }
        
        public static string TextToSpeechAssetName {
            get {
                return ResourceManager.GetString("TextToSpeechAssetName", resourceCulture);
            }
        }
        
        public static string TextToSpeechDotDotDot {
            get {
                return ResourceManager.GetString("TextToSpeechDotDotDot", resourceCulture);
            }
        }
        
        public static string TextToSpeechFailedWarning {
            get {
                return ResourceManager.GetString("TextToSpeechFailedWarning", resourceCulture);
            }
        }
        
        public static string TextToSpeechSsmlWarning {
            get {
                return ResourceManager.GetString("TextToSpeechSsmlWarning", resourceCulture);
            }
        }
        
        public static string TextToSpeechToolTip {
            get {
                return ResourceManager.GetString("TextToSpeechToolTip", resourceCulture);
            }
        }
        
        public static string TextToSpeechTwoLine {
            get {
                return ResourceManager.GetString("TextToSpeechTwoLine", resourceCulture);
            }
        }
        
        public static string Texture {
            get {
                return ResourceManager.GetString("Texture", resourceCulture);
            }
        }
        
        public static string TextureAsparagusFern {
            get {
                return ResourceManager.GetString("TextureAsparagusFern", resourceCulture);
            }
        }
        
        public static string TextureAutumnLeaf {
            get {
                return ResourceManager.GetString("TextureAutumnLeaf", resourceCulture);
            }
        }
        
        public static string TextureBark {
            get {
                return ResourceManager.GetString("TextureBark", resourceCulture);
            }
        }
        
        public static string TextureBlueTissuePaper {
            get {
                return ResourceManager.GetString("TextureBlueTissuePaper", resourceCulture);
            }
        }
        
        public static string TextureBouquet {
            get {
                return ResourceManager.GetString("TextureBouquet", resourceCulture);
            }
        }
        
        public static string TextureBrownMarble {
            get {
                return ResourceManager.GetString("TextureBrownMarble", resourceCulture);
            }
        }
        
        public static string TextureCanvas {
            get {
                return ResourceManager.GetString("TextureCanvas", resourceCulture);
            }
        }
        
        public static string TextureCobblestones {
            get {
                return ResourceManager.GetString("TextureCobblestones", resourceCulture);
            }
        }
        
        public static string TextureCork {
            get {
                return ResourceManager.GetString("TextureCork", resourceCulture);
            }
        }
        
        public static string TextureDenim {
            get {
                return ResourceManager.GetString("TextureDenim", resourceCulture);
            }
        }
        
        public static string TextureFenceVines {
            get {
                return ResourceManager.GetString("TextureFenceVines", resourceCulture);
            }
        }
        
        public static string TextureFillCommandText {
            get {
                return ResourceManager.GetString("TextureFillCommandText", resourceCulture);
            }
        }
        
        public static string TextureFishFossil {
            get {
                return ResourceManager.GetString("TextureFishFossil", resourceCulture);
            }
        }
        
        public static string TextureGranite {
            get {
                return ResourceManager.GetString("TextureGranite", resourceCulture);
            }
        }
        
        public static string TextureGrass {
            get {
                return ResourceManager.GetString("TextureGrass", resourceCulture);
            }
        }
        
        public static string TextureGreenMarble {
            get {
                return ResourceManager.GetString("TextureGreenMarble", resourceCulture);
            }
        }
        
        public static string TextureMediumWood {
            get {
                return ResourceManager.GetString("TextureMediumWood", resourceCulture);
            }
        }
        
        public static string TextureMusicPaper {
            get {
                return ResourceManager.GetString("TextureMusicPaper", resourceCulture);
            }
        }
        
        public static string TextureNewsprint {
            get {
                return ResourceManager.GetString("TextureNewsprint", resourceCulture);
            }
        }
        
        public static string TextureOak {
            get {
                return ResourceManager.GetString("TextureOak", resourceCulture);
            }
        }
        
        public static string TexturePaperBag {
            get {
                return ResourceManager.GetString("TexturePaperBag", resourceCulture);
            }
        }
        
        public static string TexturePapyrus {
            get {
                return ResourceManager.GetString("TexturePapyrus", resourceCulture);
            }
        }
        
        public static string TextureParchment {
            get {
                return ResourceManager.GetString("TextureParchment", resourceCulture);
            }
        }
        
        public static string TexturePebbles {
            get {
                return ResourceManager.GetString("TexturePebbles", resourceCulture);
            }
        }
        
        public static string TexturePinkTissuePaper {
            get {
                return ResourceManager.GetString("TexturePinkTissuePaper", resourceCulture);
            }
        }
        
        public static string TexturePool {
            get {
                return ResourceManager.GetString("TexturePool", resourceCulture);
            }
        }
        
        public static string TexturePurpleMesh {
            get {
                return ResourceManager.GetString("TexturePurpleMesh", resourceCulture);
            }
        }
        
        public static string TextureRecycledPaper {
            get {
                return ResourceManager.GetString("TextureRecycledPaper", resourceCulture);
            }
        }
        
        public static string TextureSand {
            get {
                return ResourceManager.GetString("TextureSand", resourceCulture);
            }
        }
        
        public static string TextureScrews {
            get {
                return ResourceManager.GetString("TextureScrews", resourceCulture);
            }
        }
        
        public static string TextureStationery {
            get {
                return ResourceManager.GetString("TextureStationery", resourceCulture);
            }
        }
        
        public static string TextureWalnut {
            get {
                return ResourceManager.GetString("TextureWalnut", resourceCulture);
            }
        }
        
        public static string TextureWaterDroplets {
            get {
                return ResourceManager.GetString("TextureWaterDroplets", resourceCulture);
            }
        }
        
        public static string TextureWhiteGranite {
            get {
                return ResourceManager.GetString("TextureWhiteGranite", resourceCulture);
            }
        }
        
        public static string TextureWhiteMarble {
            get {
                return ResourceManager.GetString("TextureWhiteMarble", resourceCulture);
            }
        }
        
        public static string TextureWovenMat {
            get {
                return ResourceManager.GetString("TextureWovenMat", resourceCulture);
            }
        }
        
        public static string ThankyouFeedback {
            get {
                return ResourceManager.GetString("ThankyouFeedback", resourceCulture);
            }
        }
        
        public static string TheArcs {
            get {
                return ResourceManager.GetString("TheArcs", resourceCulture);
            }
        }
        
        public static string TheArrows {
            get {
                return ResourceManager.GetString("TheArrows", resourceCulture);
            }
        }
        
        public static string TheBevels {
            get {
                return ResourceManager.GetString("TheBevels", resourceCulture);
            }
        }
        
        public static string TheBlockArcs {
            get {
                return ResourceManager.GetString("TheBlockArcs", resourceCulture);
            }
        }
        
        public static string TheButtons {
            get {
                return ResourceManager.GetString("TheButtons", resourceCulture);
            }
        }
        
        public static string TheCallouts {
            get {
                return ResourceManager.GetString("TheCallouts", resourceCulture);
            }
        }
        
        public static string TheCharacters {
            get {
                return ResourceManager.GetString("TheCharacters", resourceCulture);
            }
        }
        
        public static string TheCheckBoxes {
            get {
                return ResourceManager.GetString("TheCheckBoxes", resourceCulture);
            }
        }
        
        public static string TheCheckmarks {
            get {
                return ResourceManager.GetString("TheCheckmarks", resourceCulture);
            }
        }
        
        public static string TheChords {
            get {
                return ResourceManager.GetString("TheChords", resourceCulture);
            }
        }
        
        public static string TheCrosses {
            get {
                return ResourceManager.GetString("TheCrosses", resourceCulture);
            }
        }
        
        public static string TheCubes {
            get {
                return ResourceManager.GetString("TheCubes", resourceCulture);
            }
        }
        
        public static string TheCurves {
            get {
                return ResourceManager.GetString("TheCurves", resourceCulture);
            }
        }
        
        public static string TheCylinders {
            get {
                return ResourceManager.GetString("TheCylinders", resourceCulture);
            }
        }
        
        public static string TheDiagonalStripes {
            get {
                return ResourceManager.GetString("TheDiagonalStripes", resourceCulture);
            }
        }
        
        public static string TheDiamonds {
            get {
                return ResourceManager.GetString("TheDiamonds", resourceCulture);
            }
        }
        
        public static string TheDivides {
            get {
                return ResourceManager.GetString("TheDivides", resourceCulture);
            }
        }
        
        public static string TheDonuts {
            get {
                return ResourceManager.GetString("TheDonuts", resourceCulture);
            }
        }
        
        public static string TheEquals {
            get {
                return ResourceManager.GetString("TheEquals", resourceCulture);
            }
        }
        
        public static string TheExplosions {
            get {
                return ResourceManager.GetString("TheExplosions", resourceCulture);
            }
        }
        
        public static string TheFoldedCornerShapes {
            get {
                return ResourceManager.GetString("TheFoldedCornerShapes", resourceCulture);
            }
        }
        
        public static string TheFrames {
            get {
                return ResourceManager.GetString("TheFrames", resourceCulture);
            }
        }
        
        public static string TheFreeforms {
            get {
                return ResourceManager.GetString("TheFreeforms", resourceCulture);
            }
        }
        
        public static string TheGroups {
            get {
                return ResourceManager.GetString("TheGroups", resourceCulture);
            }
        }
        
        public static string TheHalfFrames {
            get {
                return ResourceManager.GetString("TheHalfFrames", resourceCulture);
            }
        }
        
        public static string TheImages {
            get {
                return ResourceManager.GetString("TheImages", resourceCulture);
            }
        }
        
        public static string TheLightningBolts {
            get {
                return ResourceManager.GetString("TheLightningBolts", resourceCulture);
            }
        }
        
        public static string TheLikertScales {
            get {
                return ResourceManager.GetString("TheLikertScales", resourceCulture);
            }
        }
        
        public static string TheLines {
            get {
                return ResourceManager.GetString("TheLines", resourceCulture);
            }
        }
        
        public static string TheLShapes {
            get {
                return ResourceManager.GetString("TheLShapes", resourceCulture);
            }
        }
        
        public static string TheMarkers {
            get {
                return ResourceManager.GetString("TheMarkers", resourceCulture);
            }
        }
        
        public static string TheMatchingItems {
            get {
                return ResourceManager.GetString("TheMatchingItems", resourceCulture);
            }
        }
        
        public static string ThemeColorNameApex {
            get {
                return ResourceManager.GetString("ThemeColorNameApex", resourceCulture);
            }
        }
        
        public static string ThemeColorNameAspect {
            get {
                return ResourceManager.GetString("ThemeColorNameAspect", resourceCulture);
            }
        }
        
        public static string ThemeColorNameCivic {
            get {
                return ResourceManager.GetString("ThemeColorNameCivic", resourceCulture);
            }
        }
        
        public static string ThemeColorNameConcourse {
            get {
                return ResourceManager.GetString("ThemeColorNameConcourse", resourceCulture);
            }
        }
        
        public static string ThemeColorNameEquity {
            get {
                return ResourceManager.GetString("ThemeColorNameEquity", resourceCulture);
            }
        }
    }
}
