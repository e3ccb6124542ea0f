namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        public static string ThumbnailTypeInternal {
            get {
                return ResourceManager.GetString("ThumbnailTypeInternal", resourceCulture);
            }
        }
        
        public static string TightReflection10PxOffset {
            get {
                return ResourceManager.GetString("TightReflection10PxOffset", resourceCulture);
            }
        }
        
        public static string TightReflection5PxOffset {
            get {
                return ResourceManager.GetString("TightReflection5PxOffset", resourceCulture);
            }
        }
        
        public static string TightReflectionTouching {
            get {
                return ResourceManager.GetString("TightReflectionTouching", resourceCulture);
            }
        }
        
        public static string TilingOptions {
            get {
                return ResourceManager.GetString("TilingOptions", resourceCulture);
            }
        }
        
        public static string TiltAmount {
            get {
                return ResourceManager.GetString("TiltAmount", resourceCulture);
            }
        }
        
        public static string TiltAndGrowAmount {
            get {
                return ResourceManager.GetString("TiltAndGrowAmount", resourceCulture);
            }
        }
        
        public static string TiltAndGrowAnimationName {
            get {
                return ResourceManager.GetString("TiltAndGrowAnimationName", resourceCulture);
            }
        }
        
        public static string TiltAnimationName {
            get {
                return ResourceManager.GetString("TiltAnimationName", resourceCulture);
            }
        }
        
        public static string time_x_on_y {
            get {
                return ResourceManager.GetString("time_x_on_y", resourceCulture);
            }
        }
        
        public static string TimeFormatElapsed {
            get {
                return ResourceManager.GetString("TimeFormatElapsed", resourceCulture);
            }
        }
        
        public static string TimeFormatElapsedToolTip {
            get {
                return ResourceManager.GetString("TimeFormatElapsedToolTip", resourceCulture);
            }
        }
        
        public static string TimeFormatNone {
            get {
                return ResourceManager.GetString("TimeFormatNone", resourceCulture);
            }
        }
        
        public static string TimeFormatNoneToolTip {
            get {
                return ResourceManager.GetString("TimeFormatNoneToolTip", resourceCulture);
            }
        }
        
        public static string TimeFormatRemaining {
            get {
                return ResourceManager.GetString("TimeFormatRemaining", resourceCulture);
            }
        }
        
        public static string TimeFormatRemainingToolTip {
            get {
                return ResourceManager.GetString("TimeFormatRemainingToolTip", resourceCulture);
            }
        }
        
        public static string TimeFormatTotalElapsed {
            get {
                return ResourceManager.GetString("TimeFormatTotalElapsed", resourceCulture);
            }
        }
        
        public static string TimeFormatTotalElapsedToolTip {
            get {
                return ResourceManager.GetString("TimeFormatTotalElapsedToolTip", resourceCulture);
            }
        }
        
        public static string Timeline {
            get {
                return ResourceManager.GetString("Timeline", resourceCulture);
            }
        }
        
        public static string TimelineCuePointTriggerDisplayName {
            get {
                return ResourceManager.GetString("TimelineCuePointTriggerDisplayName", resourceCulture);
            }
        }
        
        public static string TimelineNewLinePane {
            get {
                return ResourceManager.GetString("TimelineNewLinePane", resourceCulture);
            }
        }
        
        public static string TimelinePane {
            get {
                return ResourceManager.GetString("TimelinePane", resourceCulture);
            }
        }
        
        public static string TimelineReachesCuePoint {
            get {
                return ResourceManager.GetString("TimelineReachesCuePoint", resourceCulture);
            }
        }
        
        public static string TimelineReachesTime {
            get {
                return ResourceManager.GetString("TimelineReachesTime", resourceCulture);
            }
        }
        
        public static string TimelineReachesTimeMinutesSeconds {
            get {
                return ResourceManager.GetString("TimelineReachesTimeMinutesSeconds", resourceCulture);
            }
        }
        
        public static string TimelineRemoveSelectionCommandText {
            get {
                return ResourceManager.GetString("TimelineRemoveSelectionCommandText", resourceCulture);
            }
        }
        
        public static string TimelineRemoveSelectionCommandToolTipTitle {
            get {
                return ResourceManager.GetString("TimelineRemoveSelectionCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string TimelineRemoveSelectionCommandTransactionName {
            get {
                return ResourceManager.GetString("TimelineRemoveSelectionCommandTransactionName", resourceCulture);
            }
        }
        
        public static string TimelineRenameShapeRename {
            get {
                return ResourceManager.GetString("TimelineRenameShapeRename", resourceCulture);
            }
        }
        
        public static string TimelineRenameShapeTypeCommandText {
            get {
                return ResourceManager.GetString("TimelineRenameShapeTypeCommandText", resourceCulture);
            }
        }
        
        public static string TimelineRenameShapeTypeCommandTransactionName {
            get {
                return ResourceManager.GetString("TimelineRenameShapeTypeCommandTransactionName", resourceCulture);
            }
        }
        
        public static string TimelineSecondsTriggerDisplayName {
            get {
                return ResourceManager.GetString("TimelineSecondsTriggerDisplayName", resourceCulture);
            }
        }
        
        public static string Timer_Duration {
            get {
                return ResourceManager.GetString("Timer_Duration", resourceCulture);
            }
        }
        
        public static string Timer_Elapsed {
            get {
                return ResourceManager.GetString("Timer_Elapsed", resourceCulture);
            }
        }
        
        public static string Timer_Inner {
            get {
                return ResourceManager.GetString("Timer_Inner", resourceCulture);
            }
        }
        
        public static string Timer_Stroke {
            get {
                return ResourceManager.GetString("Timer_Stroke", resourceCulture);
            }
        }
        
        public static string Timer_Text {
            get {
                return ResourceManager.GetString("Timer_Text", resourceCulture);
            }
        }
        
        public static string TimerOptions {
            get {
                return ResourceManager.GetString("TimerOptions", resourceCulture);
            }
        }
        
        public static string TimerOptionsToolTip {
            get {
                return ResourceManager.GetString("TimerOptionsToolTip", resourceCulture);
            }
        }
        
        public static string TimingDotDotDot {
            get {
                return ResourceManager.GetString("TimingDotDotDot", resourceCulture);
            }
        }
        
        public static string Title {
            get {
                return ResourceManager.GetString("Title", resourceCulture);
            }
        }
        
        public static string TitleAndContent {
            get {
                return ResourceManager.GetString("TitleAndContent", resourceCulture);
            }
        }
        
        public static string TitleAndDescription {
            get {
                return ResourceManager.GetString("TitleAndDescription", resourceCulture);
            }
        }
        
        public static string TitleOnly {
            get {
                return ResourceManager.GetString("TitleOnly", resourceCulture);
            }
        }
        
        public static string TitleTransactionName {
            get {
                return ResourceManager.GetString("TitleTransactionName", resourceCulture);
            }
        }
        
        public static string ToggleAccessibleText {
            get {
                return ResourceManager.GetString("ToggleAccessibleText", resourceCulture);
            }
        }
        
        public static string ToggleAccessibleTextTooltip {
            get {
                return ResourceManager.GetString("ToggleAccessibleTextTooltip", resourceCulture);
            }
        }
        
        public static string ToggleModernText {
            get {
                return ResourceManager.GetString("ToggleModernText", resourceCulture);
            }
        }
        
        public static string ToggleSimple {
            get {
                return ResourceManager.GetString("ToggleSimple", resourceCulture);
            }
        }
        
        public static string ToggleStateTriggerSubscriptionOnly {
            get {
                return ResourceManager.GetString("ToggleStateTriggerSubscriptionOnly", resourceCulture);
            }
        }
        
        public static string ToolTipThemeName {
            get {
                return ResourceManager.GetString("ToolTipThemeName", resourceCulture);
            }
        }
        
        public static string TopLeftCorner {
            get {
                return ResourceManager.GetString("TopLeftCorner", resourceCulture);
            }
        }
        
        public static string ToSimple {
            get {
                return ResourceManager.GetString("ToSimple", resourceCulture);
            }
        }
        
        public static string Track {
            get {
                return ResourceManager.GetString("Track", resourceCulture);
            }
        }
        
        public static string Tracking {
            get {
                return ResourceManager.GetString("Tracking", resourceCulture);
            }
        }
        
        public static string TrackingOptions {
            get {
                return ResourceManager.GetString("TrackingOptions", resourceCulture);
            }
        }
        
        public static string Transcript_Div {
            get {
                return ResourceManager.GetString("Transcript_Div", resourceCulture);
            }
        }
        
        public static string Transcript_HeadingText {
            get {
                return ResourceManager.GetString("Transcript_HeadingText", resourceCulture);
            }
        }
        
        public static string Transition {
            get {
                return ResourceManager.GetString("Transition", resourceCulture);
            }
        }
        
        public static string TransitionBlinds {
            get {
                return ResourceManager.GetString("TransitionBlinds", resourceCulture);
            }
        }
        
        public static string TransitionCheckerboard {
            get {
                return ResourceManager.GetString("TransitionCheckerboard", resourceCulture);
            }
        }
        
        public static string TransitionCircle {
            get {
                return ResourceManager.GetString("TransitionCircle", resourceCulture);
            }
        }
        
        public static string TransitionClock {
            get {
                return ResourceManager.GetString("TransitionClock", resourceCulture);
            }
        }
        
        public static string TransitionCover {
            get {
                return ResourceManager.GetString("TransitionCover", resourceCulture);
            }
        }
        
        public static string TransitionDiamond {
            get {
                return ResourceManager.GetString("TransitionDiamond", resourceCulture);
            }
        }
        
        public static string TransitionDissolve {
            get {
                return ResourceManager.GetString("TransitionDissolve", resourceCulture);
            }
        }
        
        public static string TransitionFade {
            get {
                return ResourceManager.GetString("TransitionFade", resourceCulture);
            }
        }
        
        public static string TransitionIn {
            get {
                return ResourceManager.GetString("TransitionIn", resourceCulture);
            }
        }
        
        public static string TransitionMorph {
            get {
                return ResourceManager.GetString("TransitionMorph", resourceCulture);
            }
        }
        
        public static string TransitionMorphDisabledTooltip {
            get {
                return ResourceManager.GetString("TransitionMorphDisabledTooltip", resourceCulture);
            }
        }
        
        public static string TransitionNewsflash {
            get {
                return ResourceManager.GetString("TransitionNewsflash", resourceCulture);
            }
        }
        
        public static string TransitionOut {
            get {
                return ResourceManager.GetString("TransitionOut", resourceCulture);
            }
        }
        
        public static string TransitionPlus {
            get {
                return ResourceManager.GetString("TransitionPlus", resourceCulture);
            }
        }
        
        public static string TransitionPush {
            get {
                return ResourceManager.GetString("TransitionPush", resourceCulture);
            }
        }
        
        public static string TransitionRandomBars {
            get {
                return ResourceManager.GetString("TransitionRandomBars", resourceCulture);
            }
        }
        
        public static string TransitionSplit {
            get {
                return ResourceManager.GetString("TransitionSplit", resourceCulture);
            }
        }
        
        public static string TransitionUncover {
            get {
                return ResourceManager.GetString("TransitionUncover", resourceCulture);
            }
        }
        
        public static string TransitionZoom {
            get {
                return ResourceManager.GetString("TransitionZoom", resourceCulture);
            }
        }
        
        public static string TranslateActivityIdentifiers {
            get {
                return ResourceManager.GetString("TranslateActivityIdentifiers", resourceCulture);
            }
        }
        
        public static string TranslateAltText {
            get {
                return ResourceManager.GetString("TranslateAltText", resourceCulture);
            }
        }
        
        public static string TranslateCourseIdentifiers {
            get {
                return ResourceManager.GetString("TranslateCourseIdentifiers", resourceCulture);
            }
        }
        
        public static string TranslateMediaDescription {
            get {
                return ResourceManager.GetString("TranslateMediaDescription", resourceCulture);
            }
        }
        
        public static string TranslateProjectTitle {
            get {
                return ResourceManager.GetString("TranslateProjectTitle", resourceCulture);
            }
        }
        
        public static string TranslationExportDialogTitle {
            get {
                return ResourceManager.GetString("TranslationExportDialogTitle", resourceCulture);
            }
        }
        
        public static string TranslationExportFilter {
            get {
                return ResourceManager.GetString("TranslationExportFilter", resourceCulture);
            }
        }
        
        public static string TranslationItemCommandText {
            get {
                return ResourceManager.GetString("TranslationItemCommandText", resourceCulture);
            }
        }
        
        public static string TranslationItemCommandToolTipTitle {
            get {
                return ResourceManager.GetString("TranslationItemCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string TranslationOverwriteConfirmBody {
            get {
                return ResourceManager.GetString("TranslationOverwriteConfirmBody", resourceCulture);
            }
        }
        
        public static string TranslationOverwriteConfirmCaption {
            get {
                return ResourceManager.GetString("TranslationOverwriteConfirmCaption", resourceCulture);
            }
        }
        
        public static string TranslationProjectTitle {
            get {
                return ResourceManager.GetString("TranslationProjectTitle", resourceCulture);
            }
        }
        
        public static string Trapezoid {
            get {
                return ResourceManager.GetString("Trapezoid", resourceCulture);
            }
        }
        
        public static string TrapezoidMotionPath {
            get {
                return ResourceManager.GetString("TrapezoidMotionPath", resourceCulture);
            }
        }
        
        public static string Triangle {
            get {
                return ResourceManager.GetString("Triangle", resourceCulture);
            }
        }
        
        public static string Trigger {
            get {
                return ResourceManager.GetString("Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///    Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Trigger16x16 {
            get {
                object obj = ResourceManager.GetObject("Trigger16x16", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///    Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Trigger16x16Fade {
            get {
                object obj = ResourceManager.GetObject("Trigger16x16Fade", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///    Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Trigger16x16Selected {
            get {
                object obj = ResourceManager.GetObject("Trigger16x16Selected", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///    Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap Trigger16x16SelectedFade {
            get {
                object obj = ResourceManager.GetObject("Trigger16x16SelectedFade", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string TriggerActionAdjustVarDesc {
            get {
                return ResourceManager.GetString("TriggerActionAdjustVarDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionAdjustVarUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionAdjustVarUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionChangeShapeStateDesc {
            get {
                return ResourceManager.GetString("TriggerActionChangeShapeStateDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionChangeShapeStateUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionChangeShapeStateUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionCloseWindowDesc {
            get {
                return ResourceManager.GetString("TriggerActionCloseWindowDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionCompleteCourseDesc {
            get {
                return ResourceManager.GetString("TriggerActionCompleteCourseDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionEmphasizeDesc {
            get {
                return ResourceManager.GetString("TriggerActionEmphasizeDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionExecuteJavaScriptDesc {
            get {
                return ResourceManager.GetString("TriggerActionExecuteJavaScriptDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionExecuteJavaScriptUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionExecuteJavaScriptUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionHideSubSlideDesc {
            get {
                return ResourceManager.GetString("TriggerActionHideSubSlideDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToFileUrlDesc {
            get {
                return ResourceManager.GetString("TriggerActionJumpToFileUrlDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToFileUrlUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionJumpToFileUrlUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToSceneDesc {
            get {
                return ResourceManager.GetString("TriggerActionJumpToSceneDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToSceneUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionJumpToSceneUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToSlideDesc {
            get {
                return ResourceManager.GetString("TriggerActionJumpToSlideDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToSlideInline {
            get {
                return ResourceManager.GetString("TriggerActionJumpToSlideInline", resourceCulture);
            }
        }
        
        public static string TriggerActionJumpToSlideUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionJumpToSlideUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionLightboxSlideDesc {
            get {
                return ResourceManager.GetString("TriggerActionLightboxSlideDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionLightboxSlideInline {
            get {
                return ResourceManager.GetString("TriggerActionLightboxSlideInline", resourceCulture);
            }
        }
        
        public static string TriggerActionMoveDesc {
            get {
                return ResourceManager.GetString("TriggerActionMoveDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionMoveUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionMoveUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionNoneDesc {
            get {
                return ResourceManager.GetString("TriggerActionNoneDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionOpenFileUrlDesc {
            get {
                return ResourceManager.GetString("TriggerActionOpenFileUrlDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionPauseMediaDesc {
            get {
                return ResourceManager.GetString("TriggerActionPauseMediaDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionPauseTimelineDesc {
            get {
                return ResourceManager.GetString("TriggerActionPauseTimelineDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionPauseTimelineInline {
            get {
                return ResourceManager.GetString("TriggerActionPauseTimelineInline", resourceCulture);
            }
        }
        
        public static string TriggerActionPauseTimelineUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionPauseTimelineUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionPlayMediaDesc {
            get {
                return ResourceManager.GetString("TriggerActionPlayMediaDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionPlayMediaUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionPlayMediaUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionPrintSlide {
            get {
                return ResourceManager.GetString("TriggerActionPrintSlide", resourceCulture);
            }
        }
        
        public static string TriggerActionPrintSlideDesc {
            get {
                return ResourceManager.GetString("TriggerActionPrintSlideDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionResumeTimelineDesc {
            get {
                return ResourceManager.GetString("TriggerActionResumeTimelineDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionResumeTimelineInline {
            get {
                return ResourceManager.GetString("TriggerActionResumeTimelineInline", resourceCulture);
            }
        }
        
        public static string TriggerActionResumeTimelineUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionResumeTimelineUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionSeekTimelineDesc {
            get {
                return ResourceManager.GetString("TriggerActionSeekTimelineDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionSeekTimelineInline {
            get {
                return ResourceManager.GetString("TriggerActionSeekTimelineInline", resourceCulture);
            }
        }
        
        public static string TriggerActionSeekTimelineUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionSeekTimelineUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionSendEmailDesc {
            get {
                return ResourceManager.GetString("TriggerActionSendEmailDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionSendEmailUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionSendEmailUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionSendXapiStatement {
            get {
                return ResourceManager.GetString("TriggerActionSendXapiStatement", resourceCulture);
            }
        }
        
        public static string TriggerActionSendXApiStatementDesc {
            get {
                return ResourceManager.GetString("TriggerActionSendXApiStatementDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionSetFocusDesc {
            get {
                return ResourceManager.GetString("TriggerActionSetFocusDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionShowSubSlideDesc {
            get {
                return ResourceManager.GetString("TriggerActionShowSubSlideDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionShowSubSlideUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionShowSubSlideUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionStatusUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionStatusUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionStopMediaDesc {
            get {
                return ResourceManager.GetString("TriggerActionStopMediaDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionSubmitInteractionDesc {
            get {
                return ResourceManager.GetString("TriggerActionSubmitInteractionDesc", resourceCulture);
            }
        }
        
        public static string TriggerActionSubmitInteractionUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionSubmitInteractionUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerActionToggleShapeState {
            get {
                return ResourceManager.GetString("TriggerActionToggleShapeState", resourceCulture);
            }
        }
        
        public static string TriggerActionToggleShapeStateUiLabel {
            get {
                return ResourceManager.GetString("TriggerActionToggleShapeStateUiLabel", resourceCulture);
            }
        }
        
        public static string TriggerAnd {
            get {
                return ResourceManager.GetString("TriggerAnd", resourceCulture);
            }
        }
        
        public static string TriggerBlank {
            get {
                return ResourceManager.GetString("TriggerBlank", resourceCulture);
            }
        }
        
        public static string TriggerChanges {
            get {
                return ResourceManager.GetString("TriggerChanges", resourceCulture);
            }
        }
        
        public static string TriggerCuePoint {
            get {
                return ResourceManager.GetString("TriggerCuePoint", resourceCulture);
            }
        }
        
        public static string TriggerDefaultNameJavaScript {
            get {
                return ResourceManager.GetString("TriggerDefaultNameJavaScript", resourceCulture);
            }
        }
        
        public static string TriggerDefaultNameJavaScriptXFormatString {
            get {
                return ResourceManager.GetString("TriggerDefaultNameJavaScriptXFormatString", resourceCulture);
            }
        }
        
        public static string TriggerEventsGroupsClickEvents {
            get {
                return ResourceManager.GetString("TriggerEventsGroupsClickEvents", resourceCulture);
            }
        }
        
        public static string TriggerEventsGroupsDragDropEvents {
            get {
                return ResourceManager.GetString("TriggerEventsGroupsDragDropEvents", resourceCulture);
            }
        }
        
        public static string TriggerEventsGroupsTimeLineEvents {
            get {
                return ResourceManager.GetString("TriggerEventsGroupsTimeLineEvents", resourceCulture);
            }
        }
        
        public static string TriggerEventWhenX {
            get {
                return ResourceManager.GetString("TriggerEventWhenX", resourceCulture);
            }
        }
        
        public static string TriggerFormatting {
            get {
                return ResourceManager.GetString("TriggerFormatting", resourceCulture);
            }
        }
        
        public static string TriggerHyperlinkTextX {
            get {
                return ResourceManager.GetString("TriggerHyperlinkTextX", resourceCulture);
            }
        }
        
        public static string TriggerIf {
            get {
                return ResourceManager.GetString("TriggerIf", resourceCulture);
            }
        }
        
        public static string TriggerInvalidConditionX {
            get {
                return ResourceManager.GetString("TriggerInvalidConditionX", resourceCulture);
            }
        }
        
        public static string TriggerKey {
            get {
                return ResourceManager.GetString("TriggerKey", resourceCulture);
            }
        }
        
        public static string TriggerLanguageX {
            get {
                return ResourceManager.GetString("TriggerLanguageX", resourceCulture);
            }
        }
        
        public static string TriggerMathToggle {
            get {
                return ResourceManager.GetString("TriggerMathToggle", resourceCulture);
            }
        }
        
        public static string TriggerMoveOn {
            get {
                return ResourceManager.GetString("TriggerMoveOn", resourceCulture);
            }
        }
        
        public static string TriggerMultiDivXby {
            get {
                return ResourceManager.GetString("TriggerMultiDivXby", resourceCulture);
            }
        }
        
        public static string TriggerMultiplyXBy {
            get {
                return ResourceManager.GetString("TriggerMultiplyXBy", resourceCulture);
            }
        }
        
        public static string TriggerOnFailure {
            get {
                return ResourceManager.GetString("TriggerOnFailure", resourceCulture);
            }
        }
        
        public static string TriggerOnSuccess {
            get {
                return ResourceManager.GetString("TriggerOnSuccess", resourceCulture);
            }
        }
        
        public static string TriggerOptionResetIncorrectOnly {
            get {
                return ResourceManager.GetString("TriggerOptionResetIncorrectOnly", resourceCulture);
            }
        }
        
        public static string TriggerOptionReviewIncorrectOnly {
            get {
                return ResourceManager.GetString("TriggerOptionReviewIncorrectOnly", resourceCulture);
            }
        }
        
        public static string TriggerOr {
            get {
                return ResourceManager.GetString("TriggerOr", resourceCulture);
            }
        }
        
        public static string TriggerOrderChange {
            get {
                return ResourceManager.GetString("TriggerOrderChange", resourceCulture);
            }
        }
        
        public static string TriggersAppliedInOrderShown {
            get {
                return ResourceManager.GetString("TriggersAppliedInOrderShown", resourceCulture);
            }
        }
        
        public static string TriggerSetVar {
            get {
                return ResourceManager.GetString("TriggerSetVar", resourceCulture);
            }
        }
        
        public static string TriggerSetVarEqToValue {
            get {
                return ResourceManager.GetString("TriggerSetVarEqToValue", resourceCulture);
            }
        }
        
        public static string TriggerSetVarEqualToTypedValue {
            get {
                return ResourceManager.GetString("TriggerSetVarEqualToTypedValue", resourceCulture);
            }
        }
        
        public static string TriggerSetVarXEqualTo {
            get {
                return ResourceManager.GetString("TriggerSetVarXEqualTo", resourceCulture);
            }
        }
        
        public static string TriggerShapeXstateX {
            get {
                return ResourceManager.GetString("TriggerShapeXstateX", resourceCulture);
            }
        }
        
        public static string TriggerShapeXstateXX {
            get {
                return ResourceManager.GetString("TriggerShapeXstateXX", resourceCulture);
            }
        }
        
        public static string TriggerSlideIsInPlayerFrameX {
            get {
                return ResourceManager.GetString("TriggerSlideIsInPlayerFrameX", resourceCulture);
            }
        }
        
        public static string TriggerSlideIsInsidePlayerFrame {
            get {
                return ResourceManager.GetString("TriggerSlideIsInsidePlayerFrame", resourceCulture);
            }
        }
        
        public static string TriggerSlideIsLightBoxedX {
            get {
                return ResourceManager.GetString("TriggerSlideIsLightBoxedX", resourceCulture);
            }
        }
        
        public static string TriggersManagerButtonVariablesTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerButtonVariablesTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerCopyButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerCopyButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerDeleteButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerDeleteButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerDownButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerDownButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerEditButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerEditButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerMultipleDeleteButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerMultipleDeleteButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerMultipleDownButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerMultipleDownButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerMultipleUpButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerMultipleUpButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerNewButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerNewButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerPasteButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerPasteButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggersManagerUpButtonTooltip {
            get {
                return ResourceManager.GetString("TriggersManagerUpButtonTooltip", resourceCulture);
            }
        }
        
        public static string TriggerSStateIsX {
            get {
                return ResourceManager.GetString("TriggerSStateIsX", resourceCulture);
            }
        }
        
        public static string TriggerStateIs {
            get {
                return ResourceManager.GetString("TriggerStateIs", resourceCulture);
            }
        }
        
        public static string TriggerTextX {
            get {
                return ResourceManager.GetString("TriggerTextX", resourceCulture);
            }
        }
        
        public static string TriggerTheLanguage {
            get {
                return ResourceManager.GetString("TriggerTheLanguage", resourceCulture);
            }
        }
        
        public static string TriggerTheNextButton {
            get {
                return ResourceManager.GetString("TriggerTheNextButton", resourceCulture);
            }
        }
        
        public static string TriggerThePreviousButton {
            get {
                return ResourceManager.GetString("TriggerThePreviousButton", resourceCulture);
            }
        }
        
        public static string TriggerTheSubmitButton {
            get {
                return ResourceManager.GetString("TriggerTheSubmitButton", resourceCulture);
            }
        }
        
        public static string TriggerTheValueOf {
            get {
                return ResourceManager.GetString("TriggerTheValueOf", resourceCulture);
            }
        }
        
        public static string TriggerTheValueOfX {
            get {
                return ResourceManager.GetString("TriggerTheValueOfX", resourceCulture);
            }
        }
        
        public static string TriggerThisSlideIsLightBoxed {
            get {
                return ResourceManager.GetString("TriggerThisSlideIsLightBoxed", resourceCulture);
            }
        }
        
        public static string TriggerTime {
            get {
                return ResourceManager.GetString("TriggerTime", resourceCulture);
            }
        }
        
        public static string TriggerToggleVariableX {
            get {
                return ResourceManager.GetString("TriggerToggleVariableX", resourceCulture);
            }
        }
        
        public static string TriggerTranslationSetVarX {
            get {
                return ResourceManager.GetString("TriggerTranslationSetVarX", resourceCulture);
            }
        }
        
        public static string TriggerVarAndXXXX {
            get {
                return ResourceManager.GetString("TriggerVarAndXXXX", resourceCulture);
            }
        }
    }
}
