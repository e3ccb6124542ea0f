namespace ElbeLia.Triggers.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal class PanelResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal PanelResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("ElbeLia.Triggers.Properties.PanelResources", typeof(PanelResources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        internal static string AddRandomToTarget {
            get {
                return ResourceManager.GetString("AddRandomToTarget", resourceCulture);
            }
        }
        
        internal static string AddValueToTarget {
            get {
                return ResourceManager.GetString("AddValueToTarget", resourceCulture);
            }
        }
        
        internal static string AddVariableToTarget {
            get {
                return ResourceManager.GetString("AddVariableToTarget", resourceCulture);
            }
        }
        
        internal static string ChangeState {
            get {
                return ResourceManager.GetString("ChangeState", resourceCulture);
            }
        }
        
        internal static string ChangeStateofTargetToggleState {
            get {
                return ResourceManager.GetString("ChangeStateofTargetToggleState", resourceCulture);
            }
        }
        
        internal static string ChangeStateofTargetToState {
            get {
                return ResourceManager.GetString("ChangeStateofTargetToState", resourceCulture);
            }
        }
        
        internal static string CloseLightbox {
            get {
                return ResourceManager.GetString("CloseLightbox", resourceCulture);
            }
        }
        
        internal static string CompleteCourseAsStatus {
            get {
                return ResourceManager.GetString("CompleteCourseAsStatus", resourceCulture);
            }
        }
        
        internal static string cue_point {
            get {
                return ResourceManager.GetString("cue_point", resourceCulture);
            }
        }
        
        internal static string CuePointDisplayText {
            get {
                return ResourceManager.GetString("CuePointDisplayText", resourceCulture);
            }
        }
        
        internal static string DialTurns {
            get {
                return ResourceManager.GetString("DialTurns", resourceCulture);
            }
        }
        
        internal static string DivideTargetByRandom {
            get {
                return ResourceManager.GetString("DivideTargetByRandom", resourceCulture);
            }
        }
        
        internal static string DivideTargetByValue {
            get {
                return ResourceManager.GetString("DivideTargetByValue", resourceCulture);
            }
        }
        
        internal static string DivideTargetByVariable {
            get {
                return ResourceManager.GetString("DivideTargetByVariable", resourceCulture);
            }
        }
        
        internal static string ElseFullActionFormatString {
            get {
                return ResourceManager.GetString("ElseFullActionFormatString", resourceCulture);
            }
        }
        
        internal static string Emphasize {
            get {
                return ResourceManager.GetString("Emphasize", resourceCulture);
            }
        }
        
        internal static string end_of_timeline {
            get {
                return ResourceManager.GetString("end_of_timeline", resourceCulture);
            }
        }
        
        internal static string ExecuteJavaScript {
            get {
                return ResourceManager.GetString("ExecuteJavaScript", resourceCulture);
            }
        }
        
        internal static string ExitCourse {
            get {
                return ResourceManager.GetString("ExitCourse", resourceCulture);
            }
        }
        
        internal static string HideLayer {
            get {
                return ResourceManager.GetString("HideLayer", resourceCulture);
            }
        }
        
        internal static string JumpToFileUrl {
            get {
                return ResourceManager.GetString("JumpToFileUrl", resourceCulture);
            }
        }
        
        internal static string JumpToScene {
            get {
                return ResourceManager.GetString("JumpToScene", resourceCulture);
            }
        }
        
        internal static string JumpToSlide {
            get {
                return ResourceManager.GetString("JumpToSlide", resourceCulture);
            }
        }
        
        internal static string LanguageEquals {
            get {
                return ResourceManager.GetString("LanguageEquals", resourceCulture);
            }
        }
        
        internal static string LanguageEqualsNoIf {
            get {
                return ResourceManager.GetString("LanguageEqualsNoIf", resourceCulture);
            }
        }
        
        internal static string LanguageNotEquals {
            get {
                return ResourceManager.GetString("LanguageNotEquals", resourceCulture);
            }
        }
        
        internal static string LanguageNotEqualsNoIf {
            get {
                return ResourceManager.GetString("LanguageNotEqualsNoIf", resourceCulture);
            }
        }
        
        internal static string LightboxSlide {
            get {
                return ResourceManager.GetString("LightboxSlide", resourceCulture);
            }
        }
        
        internal static string MediaCompletes {
            get {
                return ResourceManager.GetString("MediaCompletes", resourceCulture);
            }
        }
        
        internal static string Move {
            get {
                return ResourceManager.GetString("Move", resourceCulture);
            }
        }
        
        internal static string MultiplyTargetByRandom {
            get {
                return ResourceManager.GetString("MultiplyTargetByRandom", resourceCulture);
            }
        }
        
        internal static string MultiplyTargetByValue {
            get {
                return ResourceManager.GetString("MultiplyTargetByValue", resourceCulture);
            }
        }
        
        internal static string MultiplyTargetByVariable {
            get {
                return ResourceManager.GetString("MultiplyTargetByVariable", resourceCulture);
            }
        }
        
        internal static string ObjectAnimationCompletes {
            get {
                return ResourceManager.GetString("ObjectAnimationCompletes", resourceCulture);
            }
        }
        
        internal static string ObjectDraggedMany {
            get {
                return ResourceManager.GetString("ObjectDraggedMany", resourceCulture);
            }
        }
        
        internal static string ObjectDraggedSingle {
            get {
                return ResourceManager.GetString("ObjectDraggedSingle", resourceCulture);
            }
        }
        
        internal static string ObjectDraggedTwo {
            get {
                return ResourceManager.GetString("ObjectDraggedTwo", resourceCulture);
            }
        }
        
        internal static string ObjectDroppedMany {
            get {
                return ResourceManager.GetString("ObjectDroppedMany", resourceCulture);
            }
        }
        
        internal static string ObjectDroppedSingle {
            get {
                return ResourceManager.GetString("ObjectDroppedSingle", resourceCulture);
            }
        }
        
        internal static string ObjectDroppedTwo {
            get {
                return ResourceManager.GetString("ObjectDroppedTwo", resourceCulture);
            }
        }
        
        internal static string ObjectEntersSlide {
            get {
                return ResourceManager.GetString("ObjectEntersSlide", resourceCulture);
            }
        }
        
        internal static string ObjectIntersectsMany {
            get {
                return ResourceManager.GetString("ObjectIntersectsMany", resourceCulture);
            }
        }
        
        internal static string ObjectIntersectsSingle {
            get {
                return ResourceManager.GetString("ObjectIntersectsSingle", resourceCulture);
            }
        }
        
        internal static string ObjectIntersectsTwo {
            get {
                return ResourceManager.GetString("ObjectIntersectsTwo", resourceCulture);
            }
        }
        
        internal static string ObjectLeavesSlide {
            get {
                return ResourceManager.GetString("ObjectLeavesSlide", resourceCulture);
            }
        }
        
        internal static string ObjectLosesFocus {
            get {
                return ResourceManager.GetString("ObjectLosesFocus", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesManyAllAre {
            get {
                return ResourceManager.GetString("ObjectStateChangesManyAllAre", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesManyAllAreNot {
            get {
                return ResourceManager.GetString("ObjectStateChangesManyAllAreNot", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesManyAnyAre {
            get {
                return ResourceManager.GetString("ObjectStateChangesManyAnyAre", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesManyAnyAreNot {
            get {
                return ResourceManager.GetString("ObjectStateChangesManyAnyAreNot", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesManyNoneAre {
            get {
                return ResourceManager.GetString("ObjectStateChangesManyNoneAre", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesManyNoneAreNot {
            get {
                return ResourceManager.GetString("ObjectStateChangesManyNoneAreNot", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesSingleIs {
            get {
                return ResourceManager.GetString("ObjectStateChangesSingleIs", resourceCulture);
            }
        }
        
        internal static string ObjectStateChangesSingleIsNot {
            get {
                return ResourceManager.GetString("ObjectStateChangesSingleIsNot", resourceCulture);
            }
        }
        
        internal static string ObjectStopsIntersectingMany {
            get {
                return ResourceManager.GetString("ObjectStopsIntersectingMany", resourceCulture);
            }
        }
        
        internal static string ObjectStopsIntersectingSingle {
            get {
                return ResourceManager.GetString("ObjectStopsIntersectingSingle", resourceCulture);
            }
        }
        
        internal static string ObjectStopsIntersectingTwo {
            get {
                return ResourceManager.GetString("ObjectStopsIntersectingTwo", resourceCulture);
            }
        }
        
        internal static string PauseAudio {
            get {
                return ResourceManager.GetString("PauseAudio", resourceCulture);
            }
        }
        
        internal static string PauseMedia {
            get {
                return ResourceManager.GetString("PauseMedia", resourceCulture);
            }
        }
        
        internal static string PauseTimeline {
            get {
                return ResourceManager.GetString("PauseTimeline", resourceCulture);
            }
        }
        
        internal static string PauseVideo {
            get {
                return ResourceManager.GetString("PauseVideo", resourceCulture);
            }
        }
        
        internal static string PlayAudio {
            get {
                return ResourceManager.GetString("PlayAudio", resourceCulture);
            }
        }
        
        internal static string PlayMedia {
            get {
                return ResourceManager.GetString("PlayMedia", resourceCulture);
            }
        }
        
        internal static string PlayVideo {
            get {
                return ResourceManager.GetString("PlayVideo", resourceCulture);
            }
        }
        
        internal static string PrintResultsByEvent {
            get {
                return ResourceManager.GetString("PrintResultsByEvent", resourceCulture);
            }
        }
        
        internal static string PrintSlide {
            get {
                return ResourceManager.GetString("PrintSlide", resourceCulture);
            }
        }
        
        internal static string RelativeSeekAheadTimeSecondsDisplayText {
            get {
                return ResourceManager.GetString("RelativeSeekAheadTimeSecondsDisplayText", resourceCulture);
            }
        }
        
        internal static string ResetResultsByEvent {
            get {
                return ResourceManager.GetString("ResetResultsByEvent", resourceCulture);
            }
        }
        
        internal static string RestartCourse {
            get {
                return ResourceManager.GetString("RestartCourse", resourceCulture);
            }
        }
        
        internal static string ResumeTimeline {
            get {
                return ResourceManager.GetString("ResumeTimeline", resourceCulture);
            }
        }
        
        internal static string ReviewResultsByEvent {
            get {
                return ResourceManager.GetString("ReviewResultsByEvent", resourceCulture);
            }
        }
        
        internal static string seekPlayback {
            get {
                return ResourceManager.GetString("seekPlayback", resourceCulture);
            }
        }
        
        internal static string SeekTimelineRelativeTimeWithType {
            get {
                return ResourceManager.GetString("SeekTimelineRelativeTimeWithType", resourceCulture);
            }
        }
        
        internal static string SeekTimelineRelativeToTime {
            get {
                return ResourceManager.GetString("SeekTimelineRelativeToTime", resourceCulture);
            }
        }
        
        internal static string SeekTimelineToTime {
            get {
                return ResourceManager.GetString("SeekTimelineToTime", resourceCulture);
            }
        }
        
        internal static string SeekTimelineToTimeMinutesSeconds {
            get {
                return ResourceManager.GetString("SeekTimelineToTimeMinutesSeconds", resourceCulture);
            }
        }
        
        internal static string SeekTimelineToTimeSingleAction {
            get {
                return ResourceManager.GetString("SeekTimelineToTimeSingleAction", resourceCulture);
            }
        }
        
        internal static string SeekTimelineToTimeWithType {
            get {
                return ResourceManager.GetString("SeekTimelineToTimeWithType", resourceCulture);
            }
        }
        
        internal static string SendEmail {
            get {
                return ResourceManager.GetString("SendEmail", resourceCulture);
            }
        }
        
        internal static string SendXapiStatement {
            get {
                return ResourceManager.GetString("SendXapiStatement", resourceCulture);
            }
        }
        
        internal static string SendXapiStatementAdvanced {
            get {
                return ResourceManager.GetString("SendXapiStatementAdvanced", resourceCulture);
            }
        }
        
        internal static string SetFocus {
            get {
                return ResourceManager.GetString("SetFocus", resourceCulture);
            }
        }
        
        internal static string SetTargetToRandom {
            get {
                return ResourceManager.GetString("SetTargetToRandom", resourceCulture);
            }
        }
        
        internal static string SetTargetToValue {
            get {
                return ResourceManager.GetString("SetTargetToValue", resourceCulture);
            }
        }
        
        internal static string SetTargetToVariable {
            get {
                return ResourceManager.GetString("SetTargetToVariable", resourceCulture);
            }
        }
        
        internal static string SetUnassignedVariable {
            get {
                return ResourceManager.GetString("SetUnassignedVariable", resourceCulture);
            }
        }
        
        internal static string ShapeStateEquals {
            get {
                return ResourceManager.GetString("ShapeStateEquals", resourceCulture);
            }
        }
        
        internal static string ShapeStateEqualsNoIf {
            get {
                return ResourceManager.GetString("ShapeStateEqualsNoIf", resourceCulture);
            }
        }
        
        internal static string ShapeStateNotEquals {
            get {
                return ResourceManager.GetString("ShapeStateNotEquals", resourceCulture);
            }
        }
        
        internal static string ShapeStateNotEqualsNoIf {
            get {
                return ResourceManager.GetString("ShapeStateNotEqualsNoIf", resourceCulture);
            }
        }
        
        internal static string ShowLayer {
            get {
                return ResourceManager.GetString("ShowLayer", resourceCulture);
            }
        }
        
        internal static string SlideIsInPlayerFrame {
            get {
                return ResourceManager.GetString("SlideIsInPlayerFrame", resourceCulture);
            }
        }
        
        internal static string SlideIsInPlayerFrameNoIf {
            get {
                return ResourceManager.GetString("SlideIsInPlayerFrameNoIf", resourceCulture);
            }
        }
        
        internal static string SlideIsLightboxed {
            get {
                return ResourceManager.GetString("SlideIsLightboxed", resourceCulture);
            }
        }
        
        internal static string SlideIsLightboxedNoIf {
            get {
                return ResourceManager.GetString("SlideIsLightboxedNoIf", resourceCulture);
            }
        }
        
        internal static string SliderMoves {
            get {
                return ResourceManager.GetString("SliderMoves", resourceCulture);
            }
        }
        
        internal static string start_of_timeline {
            get {
                return ResourceManager.GetString("start_of_timeline", resourceCulture);
            }
        }
        
        internal static string StopAudio {
            get {
                return ResourceManager.GetString("StopAudio", resourceCulture);
            }
        }
        
        internal static string StopMedia {
            get {
                return ResourceManager.GetString("StopMedia", resourceCulture);
            }
        }
        
        internal static string StopVideo {
            get {
                return ResourceManager.GetString("StopVideo", resourceCulture);
            }
        }
        
        internal static string SubmitInteraction {
            get {
                return ResourceManager.GetString("SubmitInteraction", resourceCulture);
            }
        }
        
        internal static string SubmitResultsByEvent {
            get {
                return ResourceManager.GetString("SubmitResultsByEvent", resourceCulture);
            }
        }
        
        internal static string SubtractRandomFromTarget {
            get {
                return ResourceManager.GetString("SubtractRandomFromTarget", resourceCulture);
            }
        }
        
        internal static string SubtractValueFromTarget {
            get {
                return ResourceManager.GetString("SubtractValueFromTarget", resourceCulture);
            }
        }
        
        internal static string SubtractVariableFromTarget {
            get {
                return ResourceManager.GetString("SubtractVariableFromTarget", resourceCulture);
            }
        }
        
        internal static string TextEntryObjectLosesFocus {
            get {
                return ResourceManager.GetString("TextEntryObjectLosesFocus", resourceCulture);
            }
        }
        
        internal static string TextEntrySetVariableToTypedValue {
            get {
                return ResourceManager.GetString("TextEntrySetVariableToTypedValue", resourceCulture);
            }
        }
        
        internal static string time {
            get {
                return ResourceManager.GetString("time", resourceCulture);
            }
        }
        
        internal static string TimelineEnds {
            get {
                return ResourceManager.GetString("TimelineEnds", resourceCulture);
            }
        }
        
        internal static string TimelineStarts {
            get {
                return ResourceManager.GetString("TimelineStarts", resourceCulture);
            }
        }
        
        internal static string TimeMinutesDisplayText {
            get {
                return ResourceManager.GetString("TimeMinutesDisplayText", resourceCulture);
            }
        }
        
        internal static string TimeSecondsDisplayText {
            get {
                return ResourceManager.GetString("TimeSecondsDisplayText", resourceCulture);
            }
        }
        
        internal static string ToggleVariable {
            get {
                return ResourceManager.GetString("ToggleVariable", resourceCulture);
            }
        }
        
        internal static string UserClick {
            get {
                return ResourceManager.GetString("UserClick", resourceCulture);
            }
        }
        
        internal static string UserClickNext {
            get {
                return ResourceManager.GetString("UserClickNext", resourceCulture);
            }
        }
        
        internal static string UserClickOrSwipeNext {
            get {
                return ResourceManager.GetString("UserClickOrSwipeNext", resourceCulture);
            }
        }
        
        internal static string UserClickOrSwipePrevious {
            get {
                return ResourceManager.GetString("UserClickOrSwipePrevious", resourceCulture);
            }
        }
        
        internal static string UserClickOutside {
            get {
                return ResourceManager.GetString("UserClickOutside", resourceCulture);
            }
        }
        
        internal static string UserClickPrevious {
            get {
                return ResourceManager.GetString("UserClickPrevious", resourceCulture);
            }
        }
        
        internal static string UserClicksOutsidePlural {
            get {
                return ResourceManager.GetString("UserClicksOutsidePlural", resourceCulture);
            }
        }
        
        internal static string UserClicksOutsideSingular {
            get {
                return ResourceManager.GetString("UserClicksOutsideSingular", resourceCulture);
            }
        }
        
        internal static string UserClickSubmit {
            get {
                return ResourceManager.GetString("UserClickSubmit", resourceCulture);
            }
        }
        
        internal static string UserDoubleClick {
            get {
                return ResourceManager.GetString("UserDoubleClick", resourceCulture);
            }
        }
        
        internal static string UserHover {
            get {
                return ResourceManager.GetString("UserHover", resourceCulture);
            }
        }
        
        internal static string UserPressesKey {
            get {
                return ResourceManager.GetString("UserPressesKey", resourceCulture);
            }
        }
        
        internal static string UserRightClick {
            get {
                return ResourceManager.GetString("UserRightClick", resourceCulture);
            }
        }
        
        internal static string UserSwipeNext {
            get {
                return ResourceManager.GetString("UserSwipeNext", resourceCulture);
            }
        }
        
        internal static string UserSwipePrevious {
            get {
                return ResourceManager.GetString("UserSwipePrevious", resourceCulture);
            }
        }
        
        internal static string value {
            get {
                return ResourceManager.GetString("value", resourceCulture);
            }
        }
        
        internal static string variable {
            get {
                return ResourceManager.GetString("variable", resourceCulture);
            }
        }
        
        internal static string VariableBetween {
            get {
                return ResourceManager.GetString("VariableBetween", resourceCulture);
            }
        }
        
        internal static string VariableBetweenNoIf {
            get {
                return ResourceManager.GetString("VariableBetweenNoIf", resourceCulture);
            }
        }
        
        internal static string VariableChanges {
            get {
                return ResourceManager.GetString("VariableChanges", resourceCulture);
            }
        }
        
        internal static string VariableEqualityIgnoreCaseNoIfValue {
            get {
                return ResourceManager.GetString("VariableEqualityIgnoreCaseNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableEqualityIgnoreCaseNoIfVariable {
            get {
                return ResourceManager.GetString("VariableEqualityIgnoreCaseNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableEqualityIgnoreCaseValue {
            get {
                return ResourceManager.GetString("VariableEqualityIgnoreCaseValue", resourceCulture);
            }
        }
        
        internal static string VariableEqualityIgnoreCaseVariable {
            get {
                return ResourceManager.GetString("VariableEqualityIgnoreCaseVariable", resourceCulture);
            }
        }
        
        internal static string VariableEqualityNoIfValue {
            get {
                return ResourceManager.GetString("VariableEqualityNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableEqualityNoIfVariable {
            get {
                return ResourceManager.GetString("VariableEqualityNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableEqualityValue {
            get {
                return ResourceManager.GetString("VariableEqualityValue", resourceCulture);
            }
        }
        
        internal static string VariableEqualityVariable {
            get {
                return ResourceManager.GetString("VariableEqualityVariable", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanNoIfValue {
            get {
                return ResourceManager.GetString("VariableGreaterThanNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanNoIfVariable {
            get {
                return ResourceManager.GetString("VariableGreaterThanNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanOrEqualToNoIfValue {
            get {
                return ResourceManager.GetString("VariableGreaterThanOrEqualToNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanOrEqualToNoIfVariable {
            get {
                return ResourceManager.GetString("VariableGreaterThanOrEqualToNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanOrEqualToValue {
            get {
                return ResourceManager.GetString("VariableGreaterThanOrEqualToValue", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanOrEqualToVariable {
            get {
                return ResourceManager.GetString("VariableGreaterThanOrEqualToVariable", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanValue {
            get {
                return ResourceManager.GetString("VariableGreaterThanValue", resourceCulture);
            }
        }
        
        internal static string VariableGreaterThanVariable {
            get {
                return ResourceManager.GetString("VariableGreaterThanVariable", resourceCulture);
            }
        }
        
        internal static string VariableInequalityIgnoreCaseNoIfValue {
            get {
                return ResourceManager.GetString("VariableInequalityIgnoreCaseNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableInequalityIgnoreCaseNoIfVariable {
            get {
                return ResourceManager.GetString("VariableInequalityIgnoreCaseNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableInequalityIgnoreCaseValue {
            get {
                return ResourceManager.GetString("VariableInequalityIgnoreCaseValue", resourceCulture);
            }
        }
        
        internal static string VariableInequalityIgnoreCaseVariable {
            get {
                return ResourceManager.GetString("VariableInequalityIgnoreCaseVariable", resourceCulture);
            }
        }
        
        internal static string VariableInequalityNoIfValue {
            get {
                return ResourceManager.GetString("VariableInequalityNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableInequalityNoIfVariable {
            get {
                return ResourceManager.GetString("VariableInequalityNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableInequalityValue {
            get {
                return ResourceManager.GetString("VariableInequalityValue", resourceCulture);
            }
        }
        
        internal static string VariableInequalityVariable {
            get {
                return ResourceManager.GetString("VariableInequalityVariable", resourceCulture);
            }
        }
        
        internal static string VariableLessThanNoIfValue {
            get {
                return ResourceManager.GetString("VariableLessThanNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableLessThanNoIfVariable {
            get {
                return ResourceManager.GetString("VariableLessThanNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableLessThanOrEqualToNoIfValue {
            get {
                return ResourceManager.GetString("VariableLessThanOrEqualToNoIfValue", resourceCulture);
            }
        }
        
        internal static string VariableLessThanOrEqualToNoIfVariable {
            get {
                return ResourceManager.GetString("VariableLessThanOrEqualToNoIfVariable", resourceCulture);
            }
        }
        
        internal static string VariableLessThanOrEqualToValue {
            get {
                return ResourceManager.GetString("VariableLessThanOrEqualToValue", resourceCulture);
            }
        }
        
        internal static string VariableLessThanOrEqualToVariable {
            get {
                return ResourceManager.GetString("VariableLessThanOrEqualToVariable", resourceCulture);
            }
        }
        
        internal static string VariableLessThanValue {
            get {
                return ResourceManager.GetString("VariableLessThanValue", resourceCulture);
            }
        }
        
        internal static string VariableLessThanVariable {
            get {
                return ResourceManager.GetString("VariableLessThanVariable", resourceCulture);
            }
        }
    }
}
