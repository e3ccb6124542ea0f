namespace Zaldaren.Design.Properties {
    
    public partial class Resources {

        public static string AiTranscriptionBackgroundJobCancelledActionText {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobCancelledActionText", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobCancelledMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobCancelledMessage", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobTimeoutMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobTimeoutMessage", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobCompleteActionText {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobCompleteActionText", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobCompleteMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobCompleteMessage", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobCompleteOffSlideActionText {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobCompleteOffSlideActionText", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobFailedActionText {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobFailedActionText", resourceCulture);
            }
        }

        public static string AiTranscriptionBackgroundJobFailedMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionBackgroundJobFailedMessage", resourceCulture);
            }
        }

        public static string AiTranscriptionFailedToastMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionFailedToastMessage", resourceCulture);
            }
        }

        public static string AiTranscriptionSuccessOffSlideToastMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionSuccessOffSlideToastMessage", resourceCulture);
            }
        }

        public static string AiTranscriptionSuccessToastMessage {
            get {
                return ResourceManager.GetString("AiTranscriptionSuccessToastMessage", resourceCulture);
            }
        }

        public static string AiTutorUnavailablePrompt {
            get {
                return ResourceManager.GetString("AiTutorUnavailablePrompt", resourceCulture);
            }
        }

        public static string Align {
            get {
                return ResourceManager.GetString("Align", resourceCulture);
            }
        }

        public static string AlignBottomCommandText {
            get {
                return ResourceManager.GetString("AlignBottomCommandText", resourceCulture);
            }
        }

        public static string AlignCenterCommandText {
            get {
                return ResourceManager.GetString("AlignCenterCommandText", resourceCulture);
            }
        }

        public static string AlignCommandText {
            get {
                return ResourceManager.GetString("AlignCommandText", resourceCulture);
            }
        }

        public static string AlignIcon {
            get {
                return ResourceManager.GetString("AlignIcon", resourceCulture);
            }
        }

        public static string AlignIconToolTipTitle {
            get {
                return ResourceManager.GetString("AlignIconToolTipTitle", resourceCulture);
            }
        }

        public static string AlignLeft {
            get {
                return ResourceManager.GetString("AlignLeft", resourceCulture);
            }
        }

        public static string AlignLeftCommandText {
            get {
                return ResourceManager.GetString("AlignLeftCommandText", resourceCulture);
            }
        }

        public static string AlignMiddleCommandText {
            get {
                return ResourceManager.GetString("AlignMiddleCommandText", resourceCulture);
            }
        }

        public static string AlignObjects {
            get {
                return ResourceManager.GetString("AlignObjects", resourceCulture);
            }
        }

        public static string AlignObjectsTransactionName {
            get {
                return ResourceManager.GetString("AlignObjectsTransactionName", resourceCulture);
            }
        }

        public static string AlignObjectToPlayheadCommandText {
            get {
                return ResourceManager.GetString("AlignObjectToPlayheadCommandText", resourceCulture);
            }
        }

        public static string AlignObjectTransactionName {
            get {
                return ResourceManager.GetString("AlignObjectTransactionName", resourceCulture);
            }
        }

        public static string AlignPlayheadToObjectEndCommandText {
            get {
                return ResourceManager.GetString("AlignPlayheadToObjectEndCommandText", resourceCulture);
            }
        }

        public static string AlignPlayheadToObjectStartCommandText {
            get {
                return ResourceManager.GetString("AlignPlayheadToObjectStartCommandText", resourceCulture);
            }
        }

        public static string AlignRight {
            get {
                return ResourceManager.GetString("AlignRight", resourceCulture);
            }
        }

        public static string AlignRightCommandText {
            get {
                return ResourceManager.GetString("AlignRightCommandText", resourceCulture);
            }
        }

        public static string AlignSelectedObjectsCommandText {
            get {
                return ResourceManager.GetString("AlignSelectedObjectsCommandText", resourceCulture);
            }
        }

        public static string AlignToMarkerCommandText {
            get {
                return ResourceManager.GetString("AlignToMarkerCommandText", resourceCulture);
            }
        }

        public static string AlignToMarkerCommandTransactionName {
            get {
                return ResourceManager.GetString("AlignToMarkerCommandTransactionName", resourceCulture);
            }
        }

        public static string AlignTopCommandText {
            get {
                return ResourceManager.GetString("AlignTopCommandText", resourceCulture);
            }
        }

        public static string AlignToPlayheadCommandTransactionName {
            get {
                return ResourceManager.GetString("AlignToPlayheadCommandTransactionName", resourceCulture);
            }
        }

        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }

        public static string AllowDragSeekbar {
            get {
                return ResourceManager.GetString("AllowDragSeekbar", resourceCulture);
            }
        }

        public static string AllowOfflineDownload {
            get {
                return ResourceManager.GetString("AllowOfflineDownload", resourceCulture);
            }
        }

        public static string AllSlidesInProject {
            get {
                return ResourceManager.GetString("AllSlidesInProject", resourceCulture);
            }
        }

        public static string AlreadyAStyleWithName {
            get {
                return ResourceManager.GetString("AlreadyAStyleWithName", resourceCulture);
            }
        }

        public static string AlternateText {
            get {
                return ResourceManager.GetString("AlternateText", resourceCulture);
            }
        }

        public static string AlternateTextLabel {
            get {
                return ResourceManager.GetString("AlternateTextLabel", resourceCulture);
            }
        }

        public static string AltText {
            get {
                return ResourceManager.GetString("AltText", resourceCulture);
            }
        }

        public static string AltTextChangeTransactionName {
            get {
                return ResourceManager.GetString("AltTextChangeTransactionName", resourceCulture);
            }
        }

        public static string AltTextCheckboxTooltip {
            get {
                return ResourceManager.GetString("AltTextCheckboxTooltip", resourceCulture);
            }
        }

        public static string AltTextForFormatString {
            get {
                return ResourceManager.GetString("AltTextForFormatString", resourceCulture);
            }
        }

        public static string AltTextForXDashXState {
            get {
                return ResourceManager.GetString("AltTextForXDashXState", resourceCulture);
            }
        }

        public static string AltTextLabel {
            get {
                return ResourceManager.GetString("AltTextLabel", resourceCulture);
            }
        }

        public static string AltTextLengthTip {
            get {
                return ResourceManager.GetString("AltTextLengthTip", resourceCulture);
            }
        }

        public static string AltTextTooltip {
            get {
                return ResourceManager.GetString("AltTextTooltip", resourceCulture);
            }
        }

        public static string AlwaysOn {
            get {
                return ResourceManager.GetString("AlwaysOn", resourceCulture);
            }
        }

        public static string AlwaysShowOnTimelineCommandText {
            get {
                return ResourceManager.GetString("AlwaysShowOnTimelineCommandText", resourceCulture);
            }
        }

        public static string AlwaysShowOnTimelineCommandToolTipTitle {
            get {
                return ResourceManager.GetString("AlwaysShowOnTimelineCommandToolTipTitle", resourceCulture);
            }
        }

        public static string AlwaysShowOnTimelineCommandTransactionName {
            get {
                return ResourceManager.GetString("AlwaysShowOnTimelineCommandTransactionName", resourceCulture);
            }
        }

        public static string AnchorTransactionName {
            get {
                return ResourceManager.GetString("AnchorTransactionName", resourceCulture);
            }
        }

        public static string AndAccountURLColon {
            get {
                return ResourceManager.GetString("AndAccountURLColon", resourceCulture);
            }
        }

        public static string AndAdd {
            get {
                return ResourceManager.GetString("AndAdd", resourceCulture);
            }
        }

        public static string AndAddToDictionary {
            get {
                return ResourceManager.GetString("AndAddToDictionary", resourceCulture);
            }
        }

        public static string AndAngleColon {
            get {
                return ResourceManager.GetString("AndAngleColon", resourceCulture);
            }
        }

        public static string AndApply {
            get {
                return ResourceManager.GetString("AndApply", resourceCulture);
            }
        }

        public static string AndApplyToAll {
            get {
                return ResourceManager.GetString("AndApplyToAll", resourceCulture);
            }
        }

        public static string AndBlurColon {
            get {
                return ResourceManager.GetString("AndBlurColon", resourceCulture);
            }
        }

        public static string AndBrightnessColon {
            get {
                return ResourceManager.GetString("AndBrightnessColon", resourceCulture);
            }
        }

        public static string AndButton {
            get {
                return ResourceManager.GetString("AndButton", resourceCulture);
            }
        }

        public static string AndCancel {
            get {
                return ResourceManager.GetString("AndCancel", resourceCulture);
            }
        }

        public static string AndCaps {
            get {
                return ResourceManager.GetString("AndCaps", resourceCulture);
            }
        }

        public static string AndChangeCharacterDotDotDot {
            get {
                return ResourceManager.GetString("AndChangeCharacterDotDotDot", resourceCulture);
            }
        }

        public static string AndChangeCurve {
            get {
                return ResourceManager.GetString("AndChangeCurve", resourceCulture);
            }
        }

        public static string AndChangeFreeform {
            get {
                return ResourceManager.GetString("AndChangeFreeform", resourceCulture);
            }
        }

        public static string AndChangeScribble {
            get {
                return ResourceManager.GetString("AndChangeScribble", resourceCulture);
            }
        }

        public static string AndCharacter {
            get {
                return ResourceManager.GetString("AndCharacter", resourceCulture);
            }
        }

        public static string AndClicksOutSideColon {
            get {
                return ResourceManager.GetString("AndClicksOutSideColon", resourceCulture);
            }
        }

        public static string AndClockwise {
            get {
                return ResourceManager.GetString("AndClockwise", resourceCulture);
            }
        }

        public static string AndClose {
            get {
                return ResourceManager.GetString("AndClose", resourceCulture);
            }
        }

        public static string AndContent {
            get {
                return ResourceManager.GetString("AndContent", resourceCulture);
            }
        }

        public static string AndContrastColon {
            get {
                return ResourceManager.GetString("AndContrastColon", resourceCulture);
            }
        }

        public static string AndCounterclockwise {
            get {
                return ResourceManager.GetString("AndCounterclockwise", resourceCulture);
            }
        }

        public static string AndCreateNewThemeColorsDotDotDot {
            get {
                return ResourceManager.GetString("AndCreateNewThemeColorsDotDotDot", resourceCulture);
            }
        }

        public static string AndCreateNewThemeFontsDotDotDot {
            get {
                return ResourceManager.GetString("AndCreateNewThemeFontsDotDotDot", resourceCulture);
            }
        }

        public static string AndDeleteDotDotDot {
            get {
                return ResourceManager.GetString("AndDeleteDotDotDot", resourceCulture);
            }
        }

        public static string AndDeleteLayout {
            get {
                return ResourceManager.GetString("AndDeleteLayout", resourceCulture);
            }
        }

        public static string AndDeleteMaster {
            get {
                return ResourceManager.GetString("AndDeleteMaster", resourceCulture);
            }
        }

        public static string AndDescriptionColon {
            get {
                return ResourceManager.GetString("AndDescriptionColon", resourceCulture);
            }
        }

        public static string AndDialColon {
            get {
                return ResourceManager.GetString("AndDialColon", resourceCulture);
            }
        }

        public static string AndDistanceColon {
            get {
                return ResourceManager.GetString("AndDistanceColon", resourceCulture);
            }
        }

        public static string AndDownload {
            get {
                return ResourceManager.GetString("AndDownload", resourceCulture);
            }
        }

        public static string AndDroppedOnColon {
            get {
                return ResourceManager.GetString("AndDroppedOnColon", resourceCulture);
            }
        }

        public static string AndDuplicateLayout {
            get {
                return ResourceManager.GetString("AndDuplicateLayout", resourceCulture);
            }
        }

        public static string AndDuplicateSlideMaster {
            get {
                return ResourceManager.GetString("AndDuplicateSlideMaster", resourceCulture);
            }
        }

        public static string AndEditDotDotDot {
            get {
                return ResourceManager.GetString("AndEditDotDotDot", resourceCulture);
            }
        }

        public static string AndEMailColon {
            get {
                return ResourceManager.GetString("AndEMailColon", resourceCulture);
            }
        }

        public static string AndFill {
            get {
                return ResourceManager.GetString("AndFill", resourceCulture);
            }
        }

        public static string AndFlash {
            get {
                return ResourceManager.GetString("AndFlash", resourceCulture);
            }
        }

        public static string AndFontDotDotDot {
            get {
                return ResourceManager.GetString("AndFontDotDotDot", resourceCulture);
            }
        }

        public static string AndFormatShapeDotDotDot {
            get {
                return ResourceManager.GetString("AndFormatShapeDotDotDot", resourceCulture);
            }
        }

        public static string AndGlow {
            get {
                return ResourceManager.GetString("AndGlow", resourceCulture);
            }
        }

        public static string AndGreaterThanColon {
            get {
                return ResourceManager.GetString("AndGreaterThanColon", resourceCulture);
            }
        }

        public static string AndHideConditions {
            get {
                return ResourceManager.GetString("AndHideConditions", resourceCulture);
            }
        }

        public static string AndHorizontal {
            get {
                return ResourceManager.GetString("AndHorizontal", resourceCulture);
            }
        }

        public static string AndHorizontalAlignmentColon {
            get {
                return ResourceManager.GetString("AndHorizontalAlignmentColon", resourceCulture);
            }
        }

        public static string AndHoverOverColon {
            get {
                return ResourceManager.GetString("AndHoverOverColon", resourceCulture);
            }
        }

        public static string AndHyperlinkDotDotDot {
            get {
                return ResourceManager.GetString("AndHyperlinkDotDotDot", resourceCulture);
            }
        }

        public static string AndIgnore {
            get {
                return ResourceManager.GetString("AndIgnore", resourceCulture);
            }
        }

        public static string AndIgnoreAll {
            get {
                return ResourceManager.GetString("AndIgnoreAll", resourceCulture);
            }
        }

        public static string AndIn {
            get {
                return ResourceManager.GetString("AndIn", resourceCulture);
            }
        }

        public static string AndInsertLayout {
            get {
                return ResourceManager.GetString("AndInsertLayout", resourceCulture);
            }
        }

        public static string AndInsertSlideMaster {
            get {
                return ResourceManager.GetString("AndInsertSlideMaster", resourceCulture);
            }
        }

        public static string AndIntersectsWithColon {
            get {
                return ResourceManager.GetString("AndIntersectsWithColon", resourceCulture);
            }
        }

        public static string AndKeep {
            get {
                return ResourceManager.GetString("AndKeep", resourceCulture);
            }
        }

        public static string AndLanguageColon {
            get {
                return ResourceManager.GetString("AndLanguageColon", resourceCulture);
            }
        }

        public static string AndLMSColon {
            get {
                return ResourceManager.GetString("AndLMSColon", resourceCulture);
            }
        }

        public static string AndMasterNameColon {
            get {
                return ResourceManager.GetString("AndMasterNameColon", resourceCulture);
            }
        }

        public static string AndMedia {
            get {
                return ResourceManager.GetString("AndMedia", resourceCulture);
            }
        }

        public static string AndMoreButtons {
            get {
                return ResourceManager.GetString("AndMoreButtons", resourceCulture);
            }
        }

        public static string AndMoreButtonsDotDotDot {
            get {
                return ResourceManager.GetString("AndMoreButtonsDotDotDot", resourceCulture);
            }
        }

        public static string AndMovie {
            get {
                return ResourceManager.GetString("AndMovie", resourceCulture);
            }
        }

        public static string AndNone {
            get {
                return ResourceManager.GetString("AndNone", resourceCulture);
            }
        }

        public static string AndObjectColon {
            get {
                return ResourceManager.GetString("AndObjectColon", resourceCulture);
            }
        }

        public static string AndOnColon {
            get {
                return ResourceManager.GetString("AndOnColon", resourceCulture);
            }
        }

        public static string AndOut {
            get {
                return ResourceManager.GetString("AndOut", resourceCulture);
            }
        }

        public static string AndParagraphDotDotDot {
            get {
                return ResourceManager.GetString("AndParagraphDotDotDot", resourceCulture);
            }
        }

        public static string AndPasswordColon {
            get {
                return ResourceManager.GetString("AndPasswordColon", resourceCulture);
            }
        }

        public static string AndPicture {
            get {
                return ResourceManager.GetString("AndPicture", resourceCulture);
            }
        }

        public static string AndRecordMicDotDotDot {
            get {
                return ResourceManager.GetString("AndRecordMicDotDotDot", resourceCulture);
            }
        }

        public static string AndReflection {
            get {
                return ResourceManager.GetString("AndReflection", resourceCulture);
            }
        }

        public static string AndRemove {
            get {
                return ResourceManager.GetString("AndRemove", resourceCulture);
            }
        }

        public static string AndRename {
            get {
                return ResourceManager.GetString("AndRename", resourceCulture);
            }
        }

        public static string AndRenameLayout {
            get {
                return ResourceManager.GetString("AndRenameLayout", resourceCulture);
            }
        }

        public static string AndRenameMaster {
            get {
                return ResourceManager.GetString("AndRenameMaster", resourceCulture);
            }
        }

        public static string AndReportingDotDotDot {
            get {
                return ResourceManager.GetString("AndReportingDotDotDot", resourceCulture);
            }
        }

        public static string AndResetBackGround {
            get {
                return ResourceManager.GetString("AndResetBackGround", resourceCulture);
            }
        }

        public static string AndSaveMyPassword {
            get {
                return ResourceManager.GetString("AndSaveMyPassword", resourceCulture);
            }
        }

        public static string AndSelectAll {
            get {
                return ResourceManager.GetString("AndSelectAll", resourceCulture);
            }
        }

        public static string AndShadow {
            get {
                return ResourceManager.GetString("AndShadow", resourceCulture);
            }
        }

        public static string AndShowConditions {
            get {
                return ResourceManager.GetString("AndShowConditions", resourceCulture);
            }
        }

        public static string AndSizeColon {
            get {
                return ResourceManager.GetString("AndSizeColon", resourceCulture);
            }
        }

        public static string AndSliderColon {
            get {
                return ResourceManager.GetString("AndSliderColon", resourceCulture);
            }
        }

        public static string AndSoftEdges {
            get {
                return ResourceManager.GetString("AndSoftEdges", resourceCulture);
            }
        }

        public static string AndSoundFromClipOrganizerDotDotDot {
            get {
                return ResourceManager.GetString("AndSoundFromClipOrganizerDotDotDot", resourceCulture);
            }
        }

        public static string AndSpellingDotDotDot {
            get {
                return ResourceManager.GetString("AndSpellingDotDotDot", resourceCulture);
            }
        }

        public static string AndStateColon {
            get {
                return ResourceManager.GetString("AndStateColon", resourceCulture);
            }
        }

        public static string AndStopPositionColon {
            get {
                return ResourceManager.GetString("AndStopPositionColon", resourceCulture);
            }
        }

        public static string AndText {
            get {
                return ResourceManager.GetString("AndText", resourceCulture);
            }
        }

        public static string AndTransparencyColon {
            get {
                return ResourceManager.GetString("AndTransparencyColon", resourceCulture);
            }
        }

        public static string AndTypeColon {
            get {
                return ResourceManager.GetString("AndTypeColon", resourceCulture);
            }
        }

        public static string AndUpdate {
            get {
                return ResourceManager.GetString("AndUpdate", resourceCulture);
            }
        }

        public static string AndValue {
            get {
                return ResourceManager.GetString("AndValue", resourceCulture);
            }
        }

        public static string AndValueColon {
            get {
                return ResourceManager.GetString("AndValueColon", resourceCulture);
            }
        }

        public static string AndVariableColon {
            get {
                return ResourceManager.GetString("AndVariableColon", resourceCulture);
            }
        }

        public static string AndVertical {
            get {
                return ResourceManager.GetString("AndVertical", resourceCulture);
            }
        }

        public static string AndVerticalAlignmentColon {
            get {
                return ResourceManager.GetString("AndVerticalAlignmentColon", resourceCulture);
            }
        }

        public static string AndVideoFromMediaGallery {
            get {
                return ResourceManager.GetString("AndVideoFromMediaGallery", resourceCulture);
            }
        }

        public static string AndWebObject {
            get {
                return ResourceManager.GetString("AndWebObject", resourceCulture);
            }
        }

        public static string AndWithColon {
            get {
                return ResourceManager.GetString("AndWithColon", resourceCulture);
            }
        }

        public static string AngleRangeError {
            get {
                return ResourceManager.GetString("AngleRangeError", resourceCulture);
            }
        }

        public static string AniDirectionFromBottom {
            get {
                return ResourceManager.GetString("AniDirectionFromBottom", resourceCulture);
            }
        }

        public static string AniDirectionFromBottomLeft {
            get {
                return ResourceManager.GetString("AniDirectionFromBottomLeft", resourceCulture);
            }
        }

        public static string AniDirectionFromBottomRight {
            get {
                return ResourceManager.GetString("AniDirectionFromBottomRight", resourceCulture);
            }
        }

        public static string AniDirectionFromLeft {
            get {
                return ResourceManager.GetString("AniDirectionFromLeft", resourceCulture);
            }
        }

        public static string AniDirectionFromRight {
            get {
                return ResourceManager.GetString("AniDirectionFromRight", resourceCulture);
            }
        }

        public static string AniDirectionFromTop {
            get {
                return ResourceManager.GetString("AniDirectionFromTop", resourceCulture);
            }
        }

        public static string AniDirectionFromTopLeft {
            get {
                return ResourceManager.GetString("AniDirectionFromTopLeft", resourceCulture);
            }
        }

        public static string AniDirectionFromTopRight {
            get {
                return ResourceManager.GetString("AniDirectionFromTopRight", resourceCulture);
            }
        }

        public static string AniDirectionToBottom {
            get {
                return ResourceManager.GetString("AniDirectionToBottom", resourceCulture);
            }
        }

        public static string AniDirectionToBottomLeft {
            get {
                return ResourceManager.GetString("AniDirectionToBottomLeft", resourceCulture);
            }
        }

        public static string AniDirectionToBottomRight {
            get {
                return ResourceManager.GetString("AniDirectionToBottomRight", resourceCulture);
            }
        }

        public static string AniDirectionToLeft {
            get {
                return ResourceManager.GetString("AniDirectionToLeft", resourceCulture);
            }
        }

        public static string AniDirectionToRight {
            get {
                return ResourceManager.GetString("AniDirectionToRight", resourceCulture);
            }
        }

        public static string AniDirectionToTop {
            get {
                return ResourceManager.GetString("AniDirectionToTop", resourceCulture);
            }
        }

        public static string AniDirectionToTopLeft {
            get {
                return ResourceManager.GetString("AniDirectionToTopLeft", resourceCulture);
            }
        }

        public static string AniDirectionToTopRight {
            get {
                return ResourceManager.GetString("AniDirectionToTopRight", resourceCulture);
            }
        }

        public static string Animation {
            get {
                return ResourceManager.GetString("Animation", resourceCulture);
            }
        }

        public static string AnimationBox {
            get {
                return ResourceManager.GetString("AnimationBox", resourceCulture);
            }
        }

        public static string AnimationCircle {
            get {
                return ResourceManager.GetString("AnimationCircle", resourceCulture);
            }
        }

        public static string AnimationClockwise {
            get {
                return ResourceManager.GetString("AnimationClockwise", resourceCulture);
            }
        }

        public static string AnimationCompleteEntrance {
            get {
                return ResourceManager.GetString("AnimationCompleteEntrance", resourceCulture);
            }
        }

        public static string AnimationCompleteExit {
            get {
                return ResourceManager.GetString("AnimationCompleteExit", resourceCulture);
            }
        }

        public static string AnimationCompleteMotionPath {
            get {
                return ResourceManager.GetString("AnimationCompleteMotionPath", resourceCulture);
            }
        }

        public static string AnimationCompleteUnknown {
            get {
                return ResourceManager.GetString("AnimationCompleteUnknown", resourceCulture);
            }
        }

        public static string AnimationCounterClockwise {
            get {
                return ResourceManager.GetString("AnimationCounterClockwise", resourceCulture);
            }
        }

        public static string AnimationDiamond {
            get {
                return ResourceManager.GetString("AnimationDiamond", resourceCulture);
            }
        }

        public static string AnimationDown {
            get {
                return ResourceManager.GetString("AnimationDown", resourceCulture);
            }
        }

        public static string AnimationDurationTransactionName {
            get {
                return ResourceManager.GetString("AnimationDurationTransactionName", resourceCulture);
            }
        }

        public static string AnimationEasing {
            get {
                return ResourceManager.GetString("AnimationEasing", resourceCulture);
            }
        }

        public static string AnimationEasingDirection {
            get {
                return ResourceManager.GetString("AnimationEasingDirection", resourceCulture);
            }
        }

        public static string AnimationEasingSpeed {
            get {
                return ResourceManager.GetString("AnimationEasingSpeed", resourceCulture);
            }
        }

        public static string AnimationFullSpin {
            get {
                return ResourceManager.GetString("AnimationFullSpin", resourceCulture);
            }
        }

        public static string AnimationHalfSpin {
            get {
                return ResourceManager.GetString("AnimationHalfSpin", resourceCulture);
            }
        }

        public static string AnimationHorizontal {
            get {
                return ResourceManager.GetString("AnimationHorizontal", resourceCulture);
            }
        }

        public static string AnimationHorizontalIn {
            get {
                return ResourceManager.GetString("AnimationHorizontalIn", resourceCulture);
            }
        }

        public static string AnimationHorizontalOut {
            get {
                return ResourceManager.GetString("AnimationHorizontalOut", resourceCulture);
            }
        }

        public static string AnimationIn {
            get {
                return ResourceManager.GetString("AnimationIn", resourceCulture);
            }
        }

        public static string AnimationLeft {
            get {
                return ResourceManager.GetString("AnimationLeft", resourceCulture);
            }
        }

        public static string AnimationOrigin {
            get {
                return ResourceManager.GetString("AnimationOrigin", resourceCulture);
            }
        }

        public static string AnimationOut {
            get {
                return ResourceManager.GetString("AnimationOut", resourceCulture);
            }
        }

        public static string AnimationPath {
            get {
                return ResourceManager.GetString("AnimationPath", resourceCulture);
            }
        }

        public static string AnimationPlus {
            get {
                return ResourceManager.GetString("AnimationPlus", resourceCulture);
            }
        }

        public static string AnimationQuarterSpin {
            get {
                return ResourceManager.GetString("AnimationQuarterSpin", resourceCulture);
            }
        }

        public static string AnimationRight {
            get {
                return ResourceManager.GetString("AnimationRight", resourceCulture);
            }
        }

        public static string AnimationScheme {
            get {
                return ResourceManager.GetString("AnimationScheme", resourceCulture);
            }
        }

        public static string AnimationSchemeTransactionName {
            get {
                return ResourceManager.GetString("AnimationSchemeTransactionName", resourceCulture);
            }
        }

        public static string AnimationsOnX {
            get {
                return ResourceManager.GetString("AnimationsOnX", resourceCulture);
            }
        }

        public static string AnimationTwoSpins {
            get {
                return ResourceManager.GetString("AnimationTwoSpins", resourceCulture);
            }
        }

        public static string AnimationUp {
            get {
                return ResourceManager.GetString("AnimationUp", resourceCulture);
            }
        }

        public static string AnimationVertical {
            get {
                return ResourceManager.GetString("AnimationVertical", resourceCulture);
            }
        }

        public static string AnimationVerticalIn {
            get {
                return ResourceManager.GetString("AnimationVerticalIn", resourceCulture);
            }
        }

        public static string AnimationVerticalOut {
            get {
                return ResourceManager.GetString("AnimationVerticalOut", resourceCulture);
            }
        }

        public static string AnimationWheel1Spoke {
            get {
                return ResourceManager.GetString("AnimationWheel1Spoke", resourceCulture);
            }
        }

        public static string AnimationWheel2Spokes {
            get {
                return ResourceManager.GetString("AnimationWheel2Spokes", resourceCulture);
            }
        }

        public static string AnimationWheel3Spokes {
            get {
                return ResourceManager.GetString("AnimationWheel3Spokes", resourceCulture);
            }
        }

        public static string AnimationWheel4Spokes {
            get {
                return ResourceManager.GetString("AnimationWheel4Spokes", resourceCulture);
            }
        }

        public static string AnimationWheel8Spokes {
            get {
                return ResourceManager.GetString("AnimationWheel8Spokes", resourceCulture);
            }
        }

        public static string AniSpinAmount {
            get {
                return ResourceManager.GetString("AniSpinAmount", resourceCulture);
            }
        }

        public static string AniSpokes {
            get {
                return ResourceManager.GetString("AniSpokes", resourceCulture);
            }
        }

        public static string AniZoomVanishingPoint {
            get {
                return ResourceManager.GetString("AniZoomVanishingPoint", resourceCulture);
            }
        }

        public static string Answer {
            get {
                return ResourceManager.GetString("Answer", resourceCulture);
            }
        }

        public static string Answers {
            get {
                return ResourceManager.GetString("Answers", resourceCulture);
            }
        }

        public static string AODoesNotSupportExpandedTracking {
            get {
                return ResourceManager.GetString("AODoesNotSupportExpandedTracking", resourceCulture);
            }
        }

        public static string AoEolConfirmation {
            get {
                return ResourceManager.GetString("AoEolConfirmation", resourceCulture);
            }
        }

        public static string AoEolWarning {
            get {
                return ResourceManager.GetString("AoEolWarning", resourceCulture);
            }
        }

        public static string AoEolWarningBrief {
            get {
                return ResourceManager.GetString("AoEolWarningBrief", resourceCulture);
            }
        }

        public static string Appearance {
            get {
                return ResourceManager.GetString("Appearance", resourceCulture);
            }
        }

        public static string AppearanceFormat3D {
            get {
                return ResourceManager.GetString("AppearanceFormat3D", resourceCulture);
            }
        }

        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }

        public static string ApplyAiSuggestedAltTextPrompt {
            get {
                return ResourceManager.GetString("ApplyAiSuggestedAltTextPrompt", resourceCulture);
            }
        }

        public static string ApplyAltText {
            get {
                return ResourceManager.GetString("ApplyAltText", resourceCulture);
            }
        }

        public static string ApplyNormalAllSlides {
            get {
                return ResourceManager.GetString("ApplyNormalAllSlides", resourceCulture);
            }
        }

        public static string ApplyNormalAllSlidesKeepFormattingToolTip {
            get {
                return ResourceManager.GetString("ApplyNormalAllSlidesKeepFormattingToolTip", resourceCulture);
            }
        }

        public static string ApplyNormalAllSlidesToolTip {
            get {
                return ResourceManager.GetString("ApplyNormalAllSlidesToolTip", resourceCulture);
            }
        }

        public static string ApplyNormalThisSlide {
            get {
                return ResourceManager.GetString("ApplyNormalThisSlide", resourceCulture);
            }
        }
    }
}
