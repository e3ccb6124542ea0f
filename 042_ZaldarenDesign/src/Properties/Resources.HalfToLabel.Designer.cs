namespace Zaldaren.Design.Properties {
    public partial class Resources {

        public static string HalfReflectionTouching {
            get {
                return ResourceManager.GetString("HalfReflectionTouching", resourceCulture);
            }
        }
        
        public static string HasUnpublishableContentWarning {
            get {
                return ResourceManager.GetString("HasUnpublishableContentWarning", resourceCulture);
            }
        }
        
        public static string Heading {
            get {
                return ResourceManager.GetString("Heading", resourceCulture);
            }
        }
        
        public static string Heading1 {
            get {
                return ResourceManager.GetString("Heading1", resourceCulture);
            }
        }
        
        public static string Heading2 {
            get {
                return ResourceManager.GetString("Heading2", resourceCulture);
            }
        }
        
        public static string Heading3 {
            get {
                return ResourceManager.GetString("Heading3", resourceCulture);
            }
        }
        
        public static string Heading4 {
            get {
                return ResourceManager.GetString("Heading4", resourceCulture);
            }
        }
        
        public static string HeightColon {
            get {
                return ResourceManager.GetString("HeightColon", resourceCulture);
            }
        }
        
        public static string Help {
            get {
                return ResourceManager.GetString("Help", resourceCulture);
            }
        }
        
        public static string HiddenChange {
            get {
                return ResourceManager.GetString("HiddenChange", resourceCulture);
            }
        }
        
        public static string HiddenChangeTransactionName {
            get {
                return ResourceManager.GetString("HiddenChangeTransactionName", resourceCulture);
            }
        }
        
        public static string HideAccessibilityIssue {
            get {
                return ResourceManager.GetString("HideAccessibilityIssue", resourceCulture);
            }
        }
        
        public static string HideAccessibilityIssueTooltip {
            get {
                return ResourceManager.GetString("HideAccessibilityIssueTooltip", resourceCulture);
            }
        }
        
        public static string HideAllAccessibilityIssues {
            get {
                return ResourceManager.GetString("HideAllAccessibilityIssues", resourceCulture);
            }
        }
        
        public static string HideAllAccessibilityIssuesTooltip {
            get {
                return ResourceManager.GetString("HideAllAccessibilityIssuesTooltip", resourceCulture);
            }
        }
        
        public static string HideBackgroundGraphics {
            get {
                return ResourceManager.GetString("HideBackgroundGraphics", resourceCulture);
            }
        }
        
        public static string HideBackgroundGraphicsCommandText {
            get {
                return ResourceManager.GetString("HideBackgroundGraphicsCommandText", resourceCulture);
            }
        }
        
        public static string HideBackgroundGraphicsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("HideBackgroundGraphicsCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string HideBackgroundGraphicsToolTip {
            get {
                return ResourceManager.GetString("HideBackgroundGraphicsToolTip", resourceCulture);
            }
        }
        
        public static string HideLayerAtEnd {
            get {
                return ResourceManager.GetString("HideLayerAtEnd", resourceCulture);
            }
        }
        
        public static string HideObjectsOnBaseLayer {
            get {
                return ResourceManager.GetString("HideObjectsOnBaseLayer", resourceCulture);
            }
        }
        
        public static string HideOtherLayersOnStart {
            get {
                return ResourceManager.GetString("HideOtherLayersOnStart", resourceCulture);
            }
        }
        
        public static string Highlight {
            get {
                return ResourceManager.GetString("Highlight", resourceCulture);
            }
        }
        
        public static string HlsFailurePrompt {
            get {
                return ResourceManager.GetString("HlsFailurePrompt", resourceCulture);
            }
        }
        
        public static string HollowRoundBulletToolTip {
            get {
                return ResourceManager.GetString("HollowRoundBulletToolTip", resourceCulture);
            }
        }
        
        public static string HollowSquareBulletToolTip {
            get {
                return ResourceManager.GetString("HollowSquareBulletToolTip", resourceCulture);
            }
        }
        
        public static string Horizontal {
            get {
                return ResourceManager.GetString("Horizontal", resourceCulture);
            }
        }
        
        public static string HorizontalIn {
            get {
                return ResourceManager.GetString("HorizontalIn", resourceCulture);
            }
        }
        
        public static string HorizontalOut {
            get {
                return ResourceManager.GetString("HorizontalOut", resourceCulture);
            }
        }
        
        public static string Hotspot {
            get {
                return ResourceManager.GetString("Hotspot", resourceCulture);
            }
        }
        
        public static string Hover {
            get {
                return ResourceManager.GetString("Hover", resourceCulture);
            }
        }
        
        public static string HowItWorks {
            get {
                return ResourceManager.GetString("HowItWorks", resourceCulture);
            }
        }
        
        public static string Hyperlink {
            get {
                return ResourceManager.GetString("Hyperlink", resourceCulture);
            }
        }
        
        public static string Icon {
            get {
                return ResourceManager.GetString("Icon", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap icon_magic {
            get {
                object obj = ResourceManager.GetObject("icon_magic", resourceCulture);
                return ((global::System.Drawing.Bitmap)(obj));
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
        
        public static string IgnoreText {
            get {
                return ResourceManager.GetString("IgnoreText", resourceCulture);
            }
        }
        
        public static string Image {
            get {
                return ResourceManager.GetString("Image", resourceCulture);
            }
        }
        
        public static string ImageAssetSource {
            get {
                return ResourceManager.GetString("ImageAssetSource", resourceCulture);
            }
        }
        
        public static string ImageFromFileDotDotDot {
            get {
                return ResourceManager.GetString("ImageFromFileDotDotDot", resourceCulture);
            }
        }
        
        public static string Images {
            get {
                return ResourceManager.GetString("Images", resourceCulture);
            }
        }
        
        public static string ImportAllUpdates {
            get {
                return ResourceManager.GetString("ImportAllUpdates", resourceCulture);
            }
        }
        
        public static string ImportAllUpdatesParenthesisCount {
            get {
                return ResourceManager.GetString("ImportAllUpdatesParenthesisCount", resourceCulture);
            }
        }
        
        public static string ImportCommandText {
            get {
                return ResourceManager.GetString("ImportCommandText", resourceCulture);
            }
        }
        
        public static string ImportCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ImportCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossary {
            get {
                return ResourceManager.GetString("ImportPlayerGlossary", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossaryFailed {
            get {
                return ResourceManager.GetString("ImportPlayerGlossaryFailed", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossaryFileLocked {
            get {
                return ResourceManager.GetString("ImportPlayerGlossaryFileLocked", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossaryInvalidData {
            get {
                return ResourceManager.GetString("ImportPlayerGlossaryInvalidData", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossaryMissingOneTerm {
            get {
                return ResourceManager.GetString("ImportPlayerGlossaryMissingOneTerm", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossaryMissingTerms {
            get {
                return ResourceManager.GetString("ImportPlayerGlossaryMissingTerms", resourceCulture);
            }
        }
        
        public static string ImportPlayerGlossarySuccess {
            get {
                return ResourceManager.GetString("ImportPlayerGlossarySuccess", resourceCulture);
            }
        }
        
        public static string ImportUpdates {
            get {
                return ResourceManager.GetString("ImportUpdates", resourceCulture);
            }
        }
        
        public static string ImportUpdatesParenthesesCount {
            get {
                return ResourceManager.GetString("ImportUpdatesParenthesesCount", resourceCulture);
            }
        }
        
        public static string IncludeHTML5Output {
            get {
                return ResourceManager.GetString("IncludeHTML5Output", resourceCulture);
            }
        }
        
        public static string IncompleteFailed {
            get {
                return ResourceManager.GetString("IncompleteFailed", resourceCulture);
            }
        }
        
        public static string Incorrect {
            get {
                return ResourceManager.GetString("Incorrect", resourceCulture);
            }
        }
        
        public static string InCorrectFeedback {
            get {
                return ResourceManager.GetString("InCorrectFeedback", resourceCulture);
            }
        }
        
        public static string InfoPanelPopup_BioText {
            get {
                return ResourceManager.GetString("InfoPanelPopup_BioText", resourceCulture);
            }
        }
        
        public static string InfoPanelPopup_NameText {
            get {
                return ResourceManager.GetString("InfoPanelPopup_NameText", resourceCulture);
            }
        }
        
        public static string InfoPanelPopup_TextLink {
            get {
                return ResourceManager.GetString("InfoPanelPopup_TextLink", resourceCulture);
            }
        }
        
        public static string InfoPanelPopup_TextLinkHover {
            get {
                return ResourceManager.GetString("InfoPanelPopup_TextLinkHover", resourceCulture);
            }
        }
        
        public static string InfoPanelPopup_WindowBackground {
            get {
                return ResourceManager.GetString("InfoPanelPopup_WindowBackground", resourceCulture);
            }
        }
        
        public static string InfoPanelPopup_WindowShadow {
            get {
                return ResourceManager.GetString("InfoPanelPopup_WindowShadow", resourceCulture);
            }
        }
        
        public static string Insert {
            get {
                return ResourceManager.GetString("Insert", resourceCulture);
            }
        }
        
        public static string InsertAiAvatarPlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertAiAvatarPlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertAiImagePlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertAiImagePlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertAiTextPlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertAiTextPlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertANewLayer {
            get {
                return ResourceManager.GetString("InsertANewLayer", resourceCulture);
            }
        }
        
        public static string InsertButton {
            get {
                return ResourceManager.GetString("InsertButton", resourceCulture);
            }
        }
        
        public static string InsertCaptionToolTip {
            get {
                return ResourceManager.GetString("InsertCaptionToolTip", resourceCulture);
            }
        }
        
        public static string InsertCharacter {
            get {
                return ResourceManager.GetString("InsertCharacter", resourceCulture);
            }
        }
        
        public static string InsertCharacterToolTip {
            get {
                return ResourceManager.GetString("InsertCharacterToolTip", resourceCulture);
            }
        }
        
        public static string InsertClipArt {
            get {
                return ResourceManager.GetString("InsertClipArt", resourceCulture);
            }
        }
        
        public static string InsertFlash {
            get {
                return ResourceManager.GetString("InsertFlash", resourceCulture);
            }
        }
        
        public static string InsertFlashToolTip {
            get {
                return ResourceManager.GetString("InsertFlashToolTip", resourceCulture);
            }
        }
        
        public static string InsertFromProject {
            get {
                return ResourceManager.GetString("InsertFromProject", resourceCulture);
            }
        }
        
        public static string InsertHyperlink {
            get {
                return ResourceManager.GetString("InsertHyperlink", resourceCulture);
            }
        }
        
        public static string InsertImageCommandTransactionName {
            get {
                return ResourceManager.GetString("InsertImageCommandTransactionName", resourceCulture);
            }
        }
        
        public static string InsertingSvg {
            get {
                return ResourceManager.GetString("InsertingSvg", resourceCulture);
            }
        }
        
        public static string InsertLayout {
            get {
                return ResourceManager.GetString("InsertLayout", resourceCulture);
            }
        }
        
        public static string InsertLayoutCommandText {
            get {
                return ResourceManager.GetString("InsertLayoutCommandText", resourceCulture);
            }
        }
        
        public static string InsertLayoutCommandToolTipTitle {
            get {
                return ResourceManager.GetString("InsertLayoutCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string InsertMediaLibraryPlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertMediaLibraryPlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertMovieToolTip {
            get {
                return ResourceManager.GetString("InsertMovieToolTip", resourceCulture);
            }
        }
        
        public static string InsertNewlineLayout {
            get {
                return ResourceManager.GetString("InsertNewlineLayout", resourceCulture);
            }
        }
        
        public static string InsertNewLinePlaceHolder {
            get {
                return ResourceManager.GetString("InsertNewLinePlaceHolder", resourceCulture);
            }
        }
        
        public static string InsertNewSlideMaster {
            get {
                return ResourceManager.GetString("InsertNewSlideMaster", resourceCulture);
            }
        }
        
        public static string InsertPictureCommandTransactionName {
            get {
                return ResourceManager.GetString("InsertPictureCommandTransactionName", resourceCulture);
            }
        }
        
        public static string InsertPictureFromFileTooltip {
            get {
                return ResourceManager.GetString("InsertPictureFromFileTooltip", resourceCulture);
            }
        }
        
        public static string InsertPictureRibbonToolTip {
            get {
                return ResourceManager.GetString("InsertPictureRibbonToolTip", resourceCulture);
            }
        }
        
        public static string InsertPictureToolTip {
            get {
                return ResourceManager.GetString("InsertPictureToolTip", resourceCulture);
            }
        }
        
        public static string InsertPictureTransactionName {
            get {
                return ResourceManager.GetString("InsertPictureTransactionName", resourceCulture);
            }
        }
        
        public static string InsertPlaceholder {
            get {
                return ResourceManager.GetString("InsertPlaceholder", resourceCulture);
            }
        }
        
        public static string InsertPlaceholderCommandText {
            get {
                return ResourceManager.GetString("InsertPlaceholderCommandText", resourceCulture);
            }
        }
        
        public static string InsertPlaceholderCommandToolTipTitle {
            get {
                return ResourceManager.GetString("InsertPlaceholderCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string InsertPlaceholderToolTipTitle {
            get {
                return ResourceManager.GetString("InsertPlaceholderToolTipTitle", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingBasicShapes {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingBasicShapes", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingBlockArrows {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingBlockArrows", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingCallouts {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingCallouts", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingEquationShapes {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingEquationShapes", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingLines {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingLines", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingRectangles {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingRectangles", resourceCulture);
            }
        }
        
        public static string InsertShapePopuHeadingStars {
            get {
                return ResourceManager.GetString("InsertShapePopuHeadingStars", resourceCulture);
            }
        }
        
        public static string InsertShapeToolTip {
            get {
                return ResourceManager.GetString("InsertShapeToolTip", resourceCulture);
            }
        }
        
        public static string InsertShapeTransactioName {
            get {
                return ResourceManager.GetString("InsertShapeTransactioName", resourceCulture);
            }
        }
        
        public static string InsertSlideDialogInsertQuestion {
            get {
                return ResourceManager.GetString("InsertSlideDialogInsertQuestion", resourceCulture);
            }
        }
        
        public static string InsertSlideMasterCommandText {
            get {
                return ResourceManager.GetString("InsertSlideMasterCommandText", resourceCulture);
            }
        }
        
        public static string InsertSlideMasterCommandToolTipTitle {
            get {
                return ResourceManager.GetString("InsertSlideMasterCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string InsertSlideNewLineMaster {
            get {
                return ResourceManager.GetString("InsertSlideNewLineMaster", resourceCulture);
            }
        }
        
        public static string InsertSound {
            get {
                return ResourceManager.GetString("InsertSound", resourceCulture);
            }
        }
        
        public static string InsertSounds {
            get {
                return ResourceManager.GetString("InsertSounds", resourceCulture);
            }
        }
        
        public static string InsertStockMediaPlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertStockMediaPlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertStockPhotoPlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertStockPhotoPlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertStockVideoPlaceholderTooltip {
            get {
                return ResourceManager.GetString("InsertStockVideoPlaceholderTooltip", resourceCulture);
            }
        }
        
        public static string InsertTextBoxTransationName {
            get {
                return ResourceManager.GetString("InsertTextBoxTransationName", resourceCulture);
            }
        }
        
        public static string InsertTextToolTip {
            get {
                return ResourceManager.GetString("InsertTextToolTip", resourceCulture);
            }
        }
        
        public static string InsertTextToSpeech {
            get {
                return ResourceManager.GetString("InsertTextToSpeech", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeImage {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeImage", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeMediaHotspotContextMenuText {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeMediaHotspotContextMenuText", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeMediaHotspotText {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeMediaHotspotText", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeMediaHotspotTooltip {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeMediaHotspotTooltip", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeMediaMarkerContextMenuText {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeMediaMarkerContextMenuText", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeMediaMarkerText {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeMediaMarkerText", resourceCulture);
            }
        }
        
        public static string InsertThreeSixtyDegreeMediaMarkerTooltip {
            get {
                return ResourceManager.GetString("InsertThreeSixtyDegreeMediaMarkerTooltip", resourceCulture);
            }
        }
        
        public static string InsertVideo {
            get {
                return ResourceManager.GetString("InsertVideo", resourceCulture);
            }
        }
        
        public static string InsertVideoFromSiteToolTip {
            get {
                return ResourceManager.GetString("InsertVideoFromSiteToolTip", resourceCulture);
            }
        }
        
        public static string InsertWebObject {
            get {
                return ResourceManager.GetString("InsertWebObject", resourceCulture);
            }
        }
        
        public static string InsertWebObjectToolTip {
            get {
                return ResourceManager.GetString("InsertWebObjectToolTip", resourceCulture);
            }
        }
        
        public static string InsertWebObjectToolTip2 {
            get {
                return ResourceManager.GetString("InsertWebObjectToolTip2", resourceCulture);
            }
        }
        
        public static string InsideBottom {
            get {
                return ResourceManager.GetString("InsideBottom", resourceCulture);
            }
        }
        
        public static string InsideCenter {
            get {
                return ResourceManager.GetString("InsideCenter", resourceCulture);
            }
        }
        
        public static string InsideDiagonalBottomLeft {
            get {
                return ResourceManager.GetString("InsideDiagonalBottomLeft", resourceCulture);
            }
        }
        
        public static string InsideDiagonalBottomRight {
            get {
                return ResourceManager.GetString("InsideDiagonalBottomRight", resourceCulture);
            }
        }
        
        public static string InsideDiagonalTopLeft {
            get {
                return ResourceManager.GetString("InsideDiagonalTopLeft", resourceCulture);
            }
        }
        
        public static string InsideDiagonalTopRight {
            get {
                return ResourceManager.GetString("InsideDiagonalTopRight", resourceCulture);
            }
        }
        
        public static string InsideLeft {
            get {
                return ResourceManager.GetString("InsideLeft", resourceCulture);
            }
        }
        
        public static string InsideRight {
            get {
                return ResourceManager.GetString("InsideRight", resourceCulture);
            }
        }
        
        public static string InsideTop {
            get {
                return ResourceManager.GetString("InsideTop", resourceCulture);
            }
        }
        
        public static string Interaction {
            get {
                return ResourceManager.GetString("Interaction", resourceCulture);
            }
        }
        
        public static string InternetDisconnectedWarning {
            get {
                return ResourceManager.GetString("InternetDisconnectedWarning", resourceCulture);
            }
        }
        
        public static string IntroSlideName {
            get {
                return ResourceManager.GetString("IntroSlideName", resourceCulture);
            }
        }
        
        public static string InvalidFullscreenVariableEvent {
            get {
                return ResourceManager.GetString("InvalidFullscreenVariableEvent", resourceCulture);
            }
        }
        
        public static string InvalidReviewItemTarget {
            get {
                return ResourceManager.GetString("InvalidReviewItemTarget", resourceCulture);
            }
        }
        
        public static string InvalidState {
            get {
                return ResourceManager.GetString("InvalidState", resourceCulture);
            }
        }
        
        public static string InvalidThreeSixtyDegreeImagePrompt {
            get {
                return ResourceManager.GetString("InvalidThreeSixtyDegreeImagePrompt", resourceCulture);
            }
        }
        
        public static string InvalidURLOrfileNotFound {
            get {
                return ResourceManager.GetString("InvalidURLOrfileNotFound", resourceCulture);
            }
        }
        
        public static string InvalidXApiStatementExceptionMessage {
            get {
                return ResourceManager.GetString("InvalidXApiStatementExceptionMessage", resourceCulture);
            }
        }
        
        public static string InvalidXApiStatementMessage {
            get {
                return ResourceManager.GetString("InvalidXApiStatementMessage", resourceCulture);
            }
        }
        
        public static string IoFailedToSaveUserFriendlyMessage {
            get {
                return ResourceManager.GetString("IoFailedToSaveUserFriendlyMessage", resourceCulture);
            }
        }
        
        public static string IpadPublish {
            get {
                return ResourceManager.GetString("IpadPublish", resourceCulture);
            }
        }
        
        public static string Is {
            get {
                return ResourceManager.GetString("Is", resourceCulture);
            }
        }
        
        public static string IsNot {
            get {
                return ResourceManager.GetString("IsNot", resourceCulture);
            }
        }
        
        public static string IssueCodeTB0005 {
            get {
                return ResourceManager.GetString("IssueCodeTB0005", resourceCulture);
            }
        }
        
        public static string IssueCodeTB0006 {
            get {
                return ResourceManager.GetString("IssueCodeTB0006", resourceCulture);
            }
        }
        
        public static string IssueCodeTL0001 {
            get {
                return ResourceManager.GetString("IssueCodeTL0001", resourceCulture);
            }
        }
        
        public static string IssueCodeTL0002 {
            get {
                return ResourceManager.GetString("IssueCodeTL0002", resourceCulture);
            }
        }
        
        public static string IssueCodeTS0003 {
            get {
                return ResourceManager.GetString("IssueCodeTS0003", resourceCulture);
            }
        }
        
        public static string IssueCodeTS0004 {
            get {
                return ResourceManager.GetString("IssueCodeTS0004", resourceCulture);
            }
        }
        
        public static string IssueCodeTS0007 {
            get {
                return ResourceManager.GetString("IssueCodeTS0007", resourceCulture);
            }
        }
        
        public static string IssueCodeTS0008 {
            get {
                return ResourceManager.GetString("IssueCodeTS0008", resourceCulture);
            }
        }
        
        public static string IssueComplexityAi {
            get {
                return ResourceManager.GetString("IssueComplexityAi", resourceCulture);
            }
        }
        
        public static string IssueComplexityManual {
            get {
                return ResourceManager.GetString("IssueComplexityManual", resourceCulture);
            }
        }
        
        public static string IssueComplexityOneClick {
            get {
                return ResourceManager.GetString("IssueComplexityOneClick", resourceCulture);
            }
        }
        
        public static string IssueConformanceLevelA {
            get {
                return ResourceManager.GetString("IssueConformanceLevelA", resourceCulture);
            }
        }
        
        public static string IssueConformanceLevelAA {
            get {
                return ResourceManager.GetString("IssueConformanceLevelAA", resourceCulture);
            }
        }
        
        public static string IssueConformanceLevelAAA {
            get {
                return ResourceManager.GetString("IssueConformanceLevelAAA", resourceCulture);
            }
        }
        
        public static string IssueConformanceLevelNone {
            get {
                return ResourceManager.GetString("IssueConformanceLevelNone", resourceCulture);
            }
        }
        
        public static string IssueConformanceLevelRecommended {
            get {
                return ResourceManager.GetString("IssueConformanceLevelRecommended", resourceCulture);
            }
        }
        
        public static string IssueSeverityError {
            get {
                return ResourceManager.GetString("IssueSeverityError", resourceCulture);
            }
        }
        
        public static string IssueSeverityMessage {
            get {
                return ResourceManager.GetString("IssueSeverityMessage", resourceCulture);
            }
        }
        
        public static string IssueSeverityWarning {
            get {
                return ResourceManager.GetString("IssueSeverityWarning", resourceCulture);
            }
        }
        
        public static string Italic {
            get {
                return ResourceManager.GetString("Italic", resourceCulture);
            }
        }
        
        public static string ItsValue {
            get {
                return ResourceManager.GetString("ItsValue", resourceCulture);
            }
        }
        
        public static string JavaScript {
            get {
                return ResourceManager.GetString("JavaScript", resourceCulture);
            }
        }
        
        public static string JoinTypeBevel {
            get {
                return ResourceManager.GetString("JoinTypeBevel", resourceCulture);
            }
        }
        
        public static string JoinTypeMiter {
            get {
                return ResourceManager.GetString("JoinTypeMiter", resourceCulture);
            }
        }
        
        public static string JoinTypeRound {
            get {
                return ResourceManager.GetString("JoinTypeRound", resourceCulture);
            }
        }
        
        public static string JPegQualityBounds {
            get {
                return ResourceManager.GetString("JPegQualityBounds", resourceCulture);
            }
        }
        
        public static string Jump {
            get {
                return ResourceManager.GetString("Jump", resourceCulture);
            }
        }
        
        public static string Keep {
            get {
                return ResourceManager.GetString("Keep", resourceCulture);
            }
        }
        
        public static string KeepMenuChildren {
            get {
                return ResourceManager.GetString("KeepMenuChildren", resourceCulture);
            }
        }
        
        public static string KeepObjectAnimations {
            get {
                return ResourceManager.GetString("KeepObjectAnimations", resourceCulture);
            }
        }
        
        public static string KeepObjectDuration {
            get {
                return ResourceManager.GetString("KeepObjectDuration", resourceCulture);
            }
        }
        
        public static string KeepObjectStartTime {
            get {
                return ResourceManager.GetString("KeepObjectStartTime", resourceCulture);
            }
        }
        
        public static string KeepObjectTriggers {
            get {
                return ResourceManager.GetString("KeepObjectTriggers", resourceCulture);
            }
        }
        
        public static string KeyPress {
            get {
                return ResourceManager.GetString("KeyPress", resourceCulture);
            }
        }
        
        public static string KnowledgeCheck {
            get {
                return ResourceManager.GetString("KnowledgeCheck", resourceCulture);
            }
        }
        
        public static string KnowledgeCheckNewLine {
            get {
                return ResourceManager.GetString("KnowledgeCheckNewLine", resourceCulture);
            }
        }
        
        public static string KnowledgeCheckToolTip {
            get {
                return ResourceManager.GetString("KnowledgeCheckToolTip", resourceCulture);
            }
        }
        
        public static string labelActivityId {
            get {
                return ResourceManager.GetString("labelActivityId", resourceCulture);
            }
        }
        
        public static string labelAuId {
            get {
                return ResourceManager.GetString("labelAuId", resourceCulture);
            }
        }
        
        public static string labelAuIdAmpersand {
            get {
                return ResourceManager.GetString("labelAuIdAmpersand", resourceCulture);
            }
        }
        
        public static string labelConnectedToLrs {
            get {
                return ResourceManager.GetString("labelConnectedToLrs", resourceCulture);
            }
        }
        
        public static string labelCourseHeader {
            get {
                return ResourceManager.GetString("labelCourseHeader", resourceCulture);
            }
        }
        
        public static string labelCourseId {
            get {
                return ResourceManager.GetString("labelCourseId", resourceCulture);
            }
        }
        
        public static string labelCourseIdAmpersand {
            get {
                return ResourceManager.GetString("labelCourseIdAmpersand", resourceCulture);
            }
        }
        
        public static string labelCourseIdentifier {
            get {
                return ResourceManager.GetString("labelCourseIdentifier", resourceCulture);
            }
        }
        
        public static string labelCourseIdentifierAmpersand {
            get {
                return ResourceManager.GetString("labelCourseIdentifierAmpersand", resourceCulture);
            }
        }
        
        public static string labelCreator {
            get {
                return ResourceManager.GetString("labelCreator", resourceCulture);
            }
        }
        
        public static string labelDuration {
            get {
                return ResourceManager.GetString("labelDuration", resourceCulture);
            }
        }
        
        public static string labelEndpoint {
            get {
                return ResourceManager.GetString("labelEndpoint", resourceCulture);
            }
        }
        
        public static string labelHHMMSS {
            get {
                return ResourceManager.GetString("labelHHMMSS", resourceCulture);
            }
        }
        
        public static string labelKey {
            get {
                return ResourceManager.GetString("labelKey", resourceCulture);
            }
        }
        
        public static string labelKeywords {
            get {
                return ResourceManager.GetString("labelKeywords", resourceCulture);
            }
        }
        
        public static string labelLanguageCode {
            get {
                return ResourceManager.GetString("labelLanguageCode", resourceCulture);
            }
        }
        
        public static string labelLaunchUrl {
            get {
                return ResourceManager.GetString("labelLaunchUrl", resourceCulture);
            }
        }
        
        public static string labelLessonHeader {
            get {
                return ResourceManager.GetString("labelLessonHeader", resourceCulture);
            }
        }
        
        public static string labelLessonIdentifier {
            get {
                return ResourceManager.GetString("labelLessonIdentifier", resourceCulture);
            }
        }
        
        public static string labelLessonTitle {
            get {
                return ResourceManager.GetString("labelLessonTitle", resourceCulture);
            }
        }
        
        public static string labelLMSSettingsHeader {
            get {
                return ResourceManager.GetString("labelLMSSettingsHeader", resourceCulture);
            }
        }
        
        public static string labelLRSActorSettingsHeader {
            get {
                return ResourceManager.GetString("labelLRSActorSettingsHeader", resourceCulture);
            }
        }
        
        public static string labelLRSConfigurationHeader {
            get {
                return ResourceManager.GetString("labelLRSConfigurationHeader", resourceCulture);
            }
        }
        
        public static string labelLRSCourseInformationHeader {
            get {
                return ResourceManager.GetString("labelLRSCourseInformationHeader", resourceCulture);
            }
        }
        
        public static string labelLRSSettingsTopHeader {
            get {
                return ResourceManager.GetString("labelLRSSettingsTopHeader", resourceCulture);
            }
        }
        
        public static string labelMinSlides {
            get {
                return ResourceManager.GetString("labelMinSlides", resourceCulture);
            }
        }
        
        public static string LabelPlaylistName {
            get {
                return ResourceManager.GetString("LabelPlaylistName", resourceCulture);
            }
        }
        
        public static string LabelPlaylistSettings {
            get {
                return ResourceManager.GetString("LabelPlaylistSettings", resourceCulture);
            }
        }
    }
}
