namespace Zaldaren.Design.Properties {
    public partial class Resources {

        public static string LabelPlaylistSlideRelatedSettings {
            get {
                return ResourceManager.GetString("LabelPlaylistSlideRelatedSettings", resourceCulture);
            }
        }

        public static string labelReporting {
            get {
                return ResourceManager.GetString("labelReporting", resourceCulture);
            }
        }

        public static string labelReportingHeader {
            get {
                return ResourceManager.GetString("labelReportingHeader", resourceCulture);
            }
        }

        public static string labelResults {
            get {
                return ResourceManager.GetString("labelResults", resourceCulture);
            }
        }

        public static string labelScormEdition {
            get {
                return ResourceManager.GetString("labelScormEdition", resourceCulture);
            }
        }

        public static string labelSecret {
            get {
                return ResourceManager.GetString("labelSecret", resourceCulture);
            }
        }

        public static string labelUrl {
            get {
                return ResourceManager.GetString("labelUrl", resourceCulture);
            }
        }

        public static string labelVersion {
            get {
                return ResourceManager.GetString("labelVersion", resourceCulture);
            }
        }

        public static string Labs {
            get {
                return ResourceManager.GetString("Labs", resourceCulture);
            }
        }

        public static string Language {
            get {
                return ResourceManager.GetString("Language", resourceCulture);
            }
        }

        public static string LanguageCommandTooltip {
            get {
                return ResourceManager.GetString("LanguageCommandTooltip", resourceCulture);
            }
        }

        public static string LanguagePopupHeaderText {
            get {
                return ResourceManager.GetString("LanguagePopupHeaderText", resourceCulture);
            }
        }

        public static string LanguageToolTipTitle {
            get {
                return ResourceManager.GetString("LanguageToolTipTitle", resourceCulture);
            }
        }

        public static string LastPublished {
            get {
                return ResourceManager.GetString("LastPublished", resourceCulture);
            }
        }

        public static string LastSubmittedOnFormatString {
            get {
                return ResourceManager.GetString("LastSubmittedOnFormatString", resourceCulture);
            }
        }

        public static string LastTransactionName {
            get {
                return ResourceManager.GetString("LastTransactionName", resourceCulture);
            }
        }

        public static string Layer {
            get {
                return ResourceManager.GetString("Layer", resourceCulture);
            }
        }

        public static string LayerTriggers {
            get {
                return ResourceManager.GetString("LayerTriggers", resourceCulture);
            }
        }

        public static string Layout {
            get {
                return ResourceManager.GetString("Layout", resourceCulture);
            }
        }

        public static string LayoutIssueTextBoundsIsNowLargerShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextBoundsIsNowLargerShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextBoundsIsNowSmallerShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextBoundsIsNowSmallerShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextLineCountIsNowLargerShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextLineCountIsNowLargerShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextLineCountIsNowSmallerShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextLineCountIsNowSmallerShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextOverflowWithAppearanceShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextOverflowWithAppearanceShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextOverflowWithoutAppearanceShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextOverflowWithoutAppearanceShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextScrollBarsAddedShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextScrollBarsAddedShortName", resourceCulture);
            }
        }

        public static string LayoutIssueTextScrollBarsRemovedShortName {
            get {
                return ResourceManager.GetString("LayoutIssueTextScrollBarsRemovedShortName", resourceCulture);
            }
        }

        public static string Layouts {
            get {
                return ResourceManager.GetString("Layouts", resourceCulture);
            }
        }

        public static string LayoutShowTitleCommandText {
            get {
                return ResourceManager.GetString("LayoutShowTitleCommandText", resourceCulture);
            }
        }

        public static string LayoutShowTitleCommandToolTipTitle {
            get {
                return ResourceManager.GetString("LayoutShowTitleCommandToolTipTitle", resourceCulture);
            }
        }

        public static string LayoutXUsedByNoSlides {
            get {
                return ResourceManager.GetString("LayoutXUsedByNoSlides", resourceCulture);
            }
        }

        public static string LayoutXUsedByOneSlide {
            get {
                return ResourceManager.GetString("LayoutXUsedByOneSlide", resourceCulture);
            }
        }

        public static string LayoutXUsedXSlides {
            get {
                return ResourceManager.GetString("LayoutXUsedXSlides", resourceCulture);
            }
        }

        public static string LearnMoreAboutFonts {
            get {
                return ResourceManager.GetString("LearnMoreAboutFonts", resourceCulture);
            }
        }

        public static string LearnMoreAboutHtml5 {
            get {
                return ResourceManager.GetString("LearnMoreAboutHtml5", resourceCulture);
            }
        }

        public static string LearnMoreAboutPublishingFailure {
            get {
                return ResourceManager.GetString("LearnMoreAboutPublishingFailure", resourceCulture);
            }
        }

        public static string LearnMoreAboutPublising {
            get {
                return ResourceManager.GetString("LearnMoreAboutPublising", resourceCulture);
            }
        }

        public static string LearnMoreAboutReportingAndTracking {
            get {
                return ResourceManager.GetString("LearnMoreAboutReportingAndTracking", resourceCulture);
            }
        }

        public static string LearnMoreAboutReportingAndTrackingLMS {
            get {
                return ResourceManager.GetString("LearnMoreAboutReportingAndTrackingLMS", resourceCulture);
            }
        }

        public static string LearnMoreDotDotDot {
            get {
                return ResourceManager.GetString("LearnMoreDotDotDot", resourceCulture);
            }
        }

        public static string LeftArrow {
            get {
                return ResourceManager.GetString("LeftArrow", resourceCulture);
            }
        }

        public static string LeftRightArrow {
            get {
                return ResourceManager.GetString("LeftRightArrow", resourceCulture);
            }
        }

        public static string LefttoRight {
            get {
                return ResourceManager.GetString("LefttoRight", resourceCulture);
            }
        }

        public static string LegacyPanelElseTriggerFormatString {
            get {
                return ResourceManager.GetString("LegacyPanelElseTriggerFormatString", resourceCulture);
            }
        }

        public static string LengthColon {
            get {
                return ResourceManager.GetString("LengthColon", resourceCulture);
            }
        }

        public static string LicensingDisabledForBuild {
            get {
                return ResourceManager.GetString("LicensingDisabledForBuild", resourceCulture);
            }
        }

        public static string LightningBolt {
            get {
                return ResourceManager.GetString("LightningBolt", resourceCulture);
            }
        }

        public static string LightVariations {
            get {
                return ResourceManager.GetString("LightVariations", resourceCulture);
            }
        }

        public static string LightX {
            get {
                return ResourceManager.GetString("LightX", resourceCulture);
            }
        }

        public static string LikertScale {
            get {
                return ResourceManager.GetString("LikertScale", resourceCulture);
            }
        }

        public static string LikertScaleAgree {
            get {
                return ResourceManager.GetString("LikertScaleAgree", resourceCulture);
            }
        }

        public static string LikertScaleDisagree {
            get {
                return ResourceManager.GetString("LikertScaleDisagree", resourceCulture);
            }
        }

        public static string LikertScaleNeutral {
            get {
                return ResourceManager.GetString("LikertScaleNeutral", resourceCulture);
            }
        }

        public static string LikertScaleStronglyAgree {
            get {
                return ResourceManager.GetString("LikertScaleStronglyAgree", resourceCulture);
            }
        }

        public static string LikertScaleStronglyDisagree {
            get {
                return ResourceManager.GetString("LikertScaleStronglyDisagree", resourceCulture);
            }
        }

        public static string Line {
            get {
                return ResourceManager.GetString("Line", resourceCulture);
            }
        }

        public static string LinearDiagonalX {
            get {
                return ResourceManager.GetString("LinearDiagonalX", resourceCulture);
            }
        }

        public static string LinearDown90 {
            get {
                return ResourceManager.GetString("LinearDown90", resourceCulture);
            }
        }

        public static string LinearLeft180 {
            get {
                return ResourceManager.GetString("LinearLeft180", resourceCulture);
            }
        }

        public static string LinearRightZero {
            get {
                return ResourceManager.GetString("LinearRightZero", resourceCulture);
            }
        }

        public static string LinearUp270 {
            get {
                return ResourceManager.GetString("LinearUp270", resourceCulture);
            }
        }

        public static string LineCallout1 {
            get {
                return ResourceManager.GetString("LineCallout1", resourceCulture);
            }
        }

        public static string LineCallout1AccentBarShape {
            get {
                return ResourceManager.GetString("LineCallout1AccentBarShape", resourceCulture);
            }
        }

        public static string LineCallout1BorderAndAccentBarShape {
            get {
                return ResourceManager.GetString("LineCallout1BorderAndAccentBarShape", resourceCulture);
            }
        }

        public static string LineCallout1NoBorderShape {
            get {
                return ResourceManager.GetString("LineCallout1NoBorderShape", resourceCulture);
            }
        }

        public static string LineCallout2AccentBarShape {
            get {
                return ResourceManager.GetString("LineCallout2AccentBarShape", resourceCulture);
            }
        }

        public static string LineCallout2BorderAndAccentBarShape {
            get {
                return ResourceManager.GetString("LineCallout2BorderAndAccentBarShape", resourceCulture);
            }
        }

        public static string LineCallout2NoBorderShape {
            get {
                return ResourceManager.GetString("LineCallout2NoBorderShape", resourceCulture);
            }
        }

        public static string LineCallout2Shape {
            get {
                return ResourceManager.GetString("LineCallout2Shape", resourceCulture);
            }
        }

        public static string LineCallout3AccentBarShape {
            get {
                return ResourceManager.GetString("LineCallout3AccentBarShape", resourceCulture);
            }
        }

        public static string LineCallout3BorderAndAccentBarShape {
            get {
                return ResourceManager.GetString("LineCallout3BorderAndAccentBarShape", resourceCulture);
            }
        }

        public static string LineCallout3NoBorderShape {
            get {
                return ResourceManager.GetString("LineCallout3NoBorderShape", resourceCulture);
            }
        }

        public static string LineCallout3Shape {
            get {
                return ResourceManager.GetString("LineCallout3Shape", resourceCulture);
            }
        }

        public static string LineColor {
            get {
                return ResourceManager.GetString("LineColor", resourceCulture);
            }
        }

        public static string LineMotionPath {
            get {
                return ResourceManager.GetString("LineMotionPath", resourceCulture);
            }
        }

        public static string LineSpacing {
            get {
                return ResourceManager.GetString("LineSpacing", resourceCulture);
            }
        }

        public static string LineSpacing20CommandText {
            get {
                return ResourceManager.GetString("LineSpacing20CommandText", resourceCulture);
            }
        }

        public static string LineSpacing30CommandText {
            get {
                return ResourceManager.GetString("LineSpacing30CommandText", resourceCulture);
            }
        }

        public static string LineSpacing40CommandText {
            get {
                return ResourceManager.GetString("LineSpacing40CommandText", resourceCulture);
            }
        }

        public static string LineSpacing50CommandText {
            get {
                return ResourceManager.GetString("LineSpacing50CommandText", resourceCulture);
            }
        }

        public static string LineSpacing60CommandText {
            get {
                return ResourceManager.GetString("LineSpacing60CommandText", resourceCulture);
            }
        }

        public static string LineSpacingOptionsDotDotDot {
            get {
                return ResourceManager.GetString("LineSpacingOptionsDotDotDot", resourceCulture);
            }
        }

        public static string LineStyle {
            get {
                return ResourceManager.GetString("LineStyle", resourceCulture);
            }
        }

        public static string LineStyleTransactionName {
            get {
                return ResourceManager.GetString("LineStyleTransactionName", resourceCulture);
            }
        }

        public static string LineWidth {
            get {
                return ResourceManager.GetString("LineWidth", resourceCulture);
            }
        }

        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }

        public static string LinkedItemsHeader {
            get {
                return ResourceManager.GetString("LinkedItemsHeader", resourceCulture);
            }
        }

        public static string LinkedItemsPlaceholder {
            get {
                return ResourceManager.GetString("LinkedItemsPlaceholder", resourceCulture);
            }
        }

        public static string LinkNotActiveWhenPreviewing {
            get {
                return ResourceManager.GetString("LinkNotActiveWhenPreviewing", resourceCulture);
            }
        }

        public static string Links {
            get {
                return ResourceManager.GetString("Links", resourceCulture);
            }
        }

        public static string ListItem_Hover {
            get {
                return ResourceManager.GetString("ListItem_Hover", resourceCulture);
            }
        }

        public static string ListItem_Lines {
            get {
                return ResourceManager.GetString("ListItem_Lines", resourceCulture);
            }
        }

        public static string ListItem_Selected {
            get {
                return ResourceManager.GetString("ListItem_Selected", resourceCulture);
            }
        }

        public static string ListItem_SelectedText {
            get {
                return ResourceManager.GetString("ListItem_SelectedText", resourceCulture);
            }
        }

        public static string ListItem_Shadow {
            get {
                return ResourceManager.GetString("ListItem_Shadow", resourceCulture);
            }
        }

        public static string ListItem_Text {
            get {
                return ResourceManager.GetString("ListItem_Text", resourceCulture);
            }
        }

        public static string ListItem_Viewed {
            get {
                return ResourceManager.GetString("ListItem_Viewed", resourceCulture);
            }
        }

        public static string LMS {
            get {
                return ResourceManager.GetString("LMS", resourceCulture);
            }
        }

        public static string LmsLrsTrackingToolTip {
            get {
                return ResourceManager.GetString("LmsLrsTrackingToolTip", resourceCulture);
            }
        }

        public static string LmsLrsTrackingTwoLines {
            get {
                return ResourceManager.GetString("LmsLrsTrackingTwoLines", resourceCulture);
            }
        }

        public static string LmsTracked {
            get {
                return ResourceManager.GetString("LmsTracked", resourceCulture);
            }
        }

        public static string LmsTrackingLabelText {
            get {
                return ResourceManager.GetString("LmsTrackingLabelText", resourceCulture);
            }
        }

        public static string LoadAutomatically {
            get {
                return ResourceManager.GetString("LoadAutomatically", resourceCulture);
            }
        }

        public static string LoadDotDotDot {
            get {
                return ResourceManager.GetString("LoadDotDotDot", resourceCulture);
            }
        }

        public static string LoadFileDotDotDot {
            get {
                return ResourceManager.GetString("LoadFileDotDotDot", resourceCulture);
            }
        }

        public static string LoadFullScreen {
            get {
                return ResourceManager.GetString("LoadFullScreen", resourceCulture);
            }
        }

        public static string LoadingAudioDotDotDot {
            get {
                return ResourceManager.GetString("LoadingAudioDotDotDot", resourceCulture);
            }
        }

        public static string LoadingComments {
            get {
                return ResourceManager.GetString("LoadingComments", resourceCulture);
            }
        }

        public static string LoadLabel {
            get {
                return ResourceManager.GetString("LoadLabel", resourceCulture);
            }
        }

        public static string LoadModeTransactionName {
            get {
                return ResourceManager.GetString("LoadModeTransactionName", resourceCulture);
            }
        }

        public static string LoadVideoColon {
            get {
                return ResourceManager.GetString("LoadVideoColon", resourceCulture);
            }
        }

        public static string LoadWebObjectToolTipTitle {
            get {
                return ResourceManager.GetString("LoadWebObjectToolTipTitle", resourceCulture);
            }
        }

        public static string LocalAndFolderColon {
            get {
                return ResourceManager.GetString("LocalAndFolderColon", resourceCulture);
            }
        }

        public static string LocalizationCalloutButtonText {
            get {
                return ResourceManager.GetString("LocalizationCalloutButtonText", resourceCulture);
            }
        }

        public static string LocalizationCalloutContent {
            get {
                return ResourceManager.GetString("LocalizationCalloutContent", resourceCulture);
            }
        }

        public static string LocalizationCalloutDownloadButtonText {
            get {
                return ResourceManager.GetString("LocalizationCalloutDownloadButtonText", resourceCulture);
            }
        }

        public static string LocalizationCsatClose {
            get {
                return ResourceManager.GetString("LocalizationCsatClose", resourceCulture);
            }
        }

        public static string LocalizationCsatCopyLink {
            get {
                return ResourceManager.GetString("LocalizationCsatCopyLink", resourceCulture);
            }
        }

        public static string LocalizationCsatDissatisfied {
            get {
                return ResourceManager.GetString("LocalizationCsatDissatisfied", resourceCulture);
            }
        }

        public static string LocalizationCsatJoinResearchProgram {
            get {
                return ResourceManager.GetString("LocalizationCsatJoinResearchProgram", resourceCulture);
            }
        }

        public static string LocalizationCsatLearnMore {
            get {
                return ResourceManager.GetString("LocalizationCsatLearnMore", resourceCulture);
            }
        }

        public static string LocalizationCsatLinkCopied {
            get {
                return ResourceManager.GetString("LocalizationCsatLinkCopied", resourceCulture);
            }
        }

        public static string LocalizationCsatNeutral {
            get {
                return ResourceManager.GetString("LocalizationCsatNeutral", resourceCulture);
            }
        }

        public static string LocalizationCsatPleaseExplain {
            get {
                return ResourceManager.GetString("LocalizationCsatPleaseExplain", resourceCulture);
            }
        }

        public static string LocalizationCsatPublishSuccessful {
            get {
                return ResourceManager.GetString("LocalizationCsatPublishSuccessful", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingConfidence {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingConfidence", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingContribution {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingContribution", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingFactorContribution {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingFactorContribution", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingHeader {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingHeader", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingLocaleCustomization {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingLocaleCustomization", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingMediaTranslations {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingMediaTranslations", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingOther {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingOther", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingPerformance {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingPerformance", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingThirdParty {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingThirdParty", resourceCulture);
            }
        }

        public static string LocalizationCsatRatingTranslationAccuracy {
            get {
                return ResourceManager.GetString("LocalizationCsatRatingTranslationAccuracy", resourceCulture);
            }
        }

        public static string LocalizationCsatSatisfied {
            get {
                return ResourceManager.GetString("LocalizationCsatSatisfied", resourceCulture);
            }
        }

        public static string LocalizationCsatSendFeedback {
            get {
                return ResourceManager.GetString("LocalizationCsatSendFeedback", resourceCulture);
            }
        }

        public static string LocalizationCsatShare {
            get {
                return ResourceManager.GetString("LocalizationCsatShare", resourceCulture);
            }
        }

        public static string LocalizationCsatSignUp {
            get {
                return ResourceManager.GetString("LocalizationCsatSignUp", resourceCulture);
            }
        }

        public static string LocalizationCsatSubmitFeedback {
            get {
                return ResourceManager.GetString("LocalizationCsatSubmitFeedback", resourceCulture);
            }
        }

        public static string LocalizationCsatSurveyHeader {
            get {
                return ResourceManager.GetString("LocalizationCsatSurveyHeader", resourceCulture);
            }
        }

        public static string LocalizationCsatThankYou {
            get {
                return ResourceManager.GetString("LocalizationCsatThankYou", resourceCulture);
            }
        }

        public static string LocalizationCsatVeryDissatisfied {
            get {
                return ResourceManager.GetString("LocalizationCsatVeryDissatisfied", resourceCulture);
            }
        }

        public static string LocalizationCsatVerySatisfied {
            get {
                return ResourceManager.GetString("LocalizationCsatVerySatisfied", resourceCulture);
            }
        }

        public static string LocalizationDemoDownloadFailed {
            get {
                return ResourceManager.GetString("LocalizationDemoDownloadFailed", resourceCulture);
            }
        }

        public static string LocalizationDemoDownloadPreparing {
            get {
                return ResourceManager.GetString("LocalizationDemoDownloadPreparing", resourceCulture);
            }
        }

        public static string LocalizationDemoOpening {
            get {
                return ResourceManager.GetString("LocalizationDemoOpening", resourceCulture);
            }
        }

        public static string LocalizationDemoPublishHeaderBody {
            get {
                return ResourceManager.GetString("LocalizationDemoPublishHeaderBody", resourceCulture);
            }
        }

        public static string LocalizationDemoPublishHeaderContactSalesButton {
            get {
                return ResourceManager.GetString("LocalizationDemoPublishHeaderContactSalesButton", resourceCulture);
            }
        }

        public static string LocalizationDemoPublishHeaderTitle {
            get {
                return ResourceManager.GetString("LocalizationDemoPublishHeaderTitle", resourceCulture);
            }
        }

        public static string LocalizationHelpFeedback {
            get {
                return ResourceManager.GetString("LocalizationHelpFeedback", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsAddToContinue {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsAddToContinue", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsContactSales {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsContactSales", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsDismissBanner {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsDismissBanner", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsLearnMore {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsLearnMore", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsLowBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsLowBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsLowDualRoleBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsLowDualRoleBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsLowTitle {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsLowTitle", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsOutBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsOutBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsOutDualRoleBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsOutDualRoleBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsOutTitle {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsOutTitle", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsPurchase {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsPurchase", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsUpdateBlockedBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsUpdateBlockedBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsUpdateBlockedDualRoleBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsUpdateBlockedDualRoleBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsUsageBody {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsUsageBody", resourceCulture);
            }
        }

        public static string LocalizationNovaCreditsUsageTitle {
            get {
                return ResourceManager.GetString("LocalizationNovaCreditsUsageTitle", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsBody {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsBody", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsCreatorBody {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsCreatorBody", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsEmailAdminButton {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsEmailAdminButton", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsEmailAdminButtonAccessibleName {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsEmailAdminButtonAccessibleName", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsGoToAllocationButton {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsGoToAllocationButton", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsPublishSourceOnlyButton {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsPublishSourceOnlyButton", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsSourceOnlyNote {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsSourceOnlyNote", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsTitle {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsTitle", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsWithNovaCreditsBody {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsWithNovaCreditsBody", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsWithNovaCreditsCreatorBody {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsWithNovaCreditsCreatorBody", resourceCulture);
            }
        }

        public static string LocalizationOutOfCreditsYourAdminLabel {
            get {
                return ResourceManager.GetString("LocalizationOutOfCreditsYourAdminLabel", resourceCulture);
            }
        }

        public static string LocalizationPlgPublishHeaderBody {
            get {
                return ResourceManager.GetString("LocalizationPlgPublishHeaderBody", resourceCulture);
            }
        }

        public static string LocalizationPlgPublishHeaderTitle {
            get {
                return ResourceManager.GetString("LocalizationPlgPublishHeaderTitle", resourceCulture);
            }
        }

        public static string LocalizationUserResearch {
            get {
                return ResourceManager.GetString("LocalizationUserResearch", resourceCulture);
            }
        }

        public static string LockChange {
            get {
                return ResourceManager.GetString("LockChange", resourceCulture);
            }
        }

        public static string LockChangeTransactionName {
            get {
                return ResourceManager.GetString("LockChangeTransactionName", resourceCulture);
            }
        }

        public static string LockedLastGroupCheckText {
            get {
                return ResourceManager.GetString("LockedLastGroupCheckText", resourceCulture);
            }
        }

        public static string LockNextPreviousButtons {
            get {
                return ResourceManager.GetString("LockNextPreviousButtons", resourceCulture);
            }
        }

        public static string LockVisibility {
            get {
                return ResourceManager.GetString("LockVisibility", resourceCulture);
            }
        }

        public static string Logo_BG {
            get {
                return ResourceManager.GetString("Logo_BG", resourceCulture);
            }
        }

        public static string Logo_Shadow {
            get {
                return ResourceManager.GetString("Logo_Shadow", resourceCulture);
            }
        }

        public static string LogoAssetName {
            get {
                return ResourceManager.GetString("LogoAssetName", resourceCulture);
            }
        }

        public static string LongDescriptionForFormatString {
            get {
                return ResourceManager.GetString("LongDescriptionForFormatString", resourceCulture);
            }
        }

        public static string Loop {
            get {
                return ResourceManager.GetString("Loop", resourceCulture);
            }
        }

        public static string LoopTransactionName {
            get {
                return ResourceManager.GetString("LoopTransactionName", resourceCulture);
            }
        }

        public static string LoopUntilStopped {
            get {
                return ResourceManager.GetString("LoopUntilStopped", resourceCulture);
            }
        }

        public static string LRS {
            get {
                return ResourceManager.GetString("LRS", resourceCulture);
            }
        }

        public static string LrsActorJavaScript {
            get {
                return ResourceManager.GetString("LrsActorJavaScript", resourceCulture);
            }
        }

        public static string LrsActorRandomAccountJavaScript {
            get {
                return ResourceManager.GetString("LrsActorRandomAccountJavaScript", resourceCulture);
            }
        }

        public static string LrsActorStaticAccountJavaScript {
            get {
                return ResourceManager.GetString("LrsActorStaticAccountJavaScript", resourceCulture);
            }
        }

        public static string LrsActorStaticMailboxJavaScript {
            get {
                return ResourceManager.GetString("LrsActorStaticMailboxJavaScript", resourceCulture);
            }
        }

        public static string LrsEndpointExample {
            get {
                return ResourceManager.GetString("LrsEndpointExample", resourceCulture);
            }
        }

        public static string LShape {
            get {
                return ResourceManager.GetString("LShape", resourceCulture);
            }
        }

        public static string MainFormCaptionPreview {
            get {
                return ResourceManager.GetString("MainFormCaptionPreview", resourceCulture);
            }
        }

        public static string MainFormCaptionRecovered {
            get {
                return ResourceManager.GetString("MainFormCaptionRecovered", resourceCulture);
            }
        }

        public static string MainFormCaptionRepaired {
            get {
                return ResourceManager.GetString("MainFormCaptionRepaired", resourceCulture);
            }
        }

        public static string MakeSameHeightCommandText {
            get {
                return ResourceManager.GetString("MakeSameHeightCommandText", resourceCulture);
            }
        }

        public static string MakeSameSizeCommandText {
            get {
                return ResourceManager.GetString("MakeSameSizeCommandText", resourceCulture);
            }
        }

        public static string MakeSameWidthCommandText {
            get {
                return ResourceManager.GetString("MakeSameWidthCommandText", resourceCulture);
            }
        }

        public static string Male {
            get {
                return ResourceManager.GetString("Male", resourceCulture);
            }
        }

        public static string ManageCaptions {
            get {
                return ResourceManager.GetString("ManageCaptions", resourceCulture);
            }
        }

        public static string ManageCaptionsContextMenu {
            get {
                return ResourceManager.GetString("ManageCaptionsContextMenu", resourceCulture);
            }
        }

        public static string ManageInReachThreeSixty {
            get {
                return ResourceManager.GetString("ManageInReachThreeSixty", resourceCulture);
            }
        }

        public static string ManyScenes {
            get {
                return ResourceManager.GetString("ManyScenes", resourceCulture);
            }
        }
    }
}
