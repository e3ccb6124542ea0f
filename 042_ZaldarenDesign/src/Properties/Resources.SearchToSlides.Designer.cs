namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        public static string SearchInput_Icon {
            get {
                return ResourceManager.GetString("SearchInput_Icon", resourceCulture);
            }
        }
        
        public static string SearchInput_SearchText {
            get {
                return ResourceManager.GetString("SearchInput_SearchText", resourceCulture);
            }
        }
        
        public static string SearchInput_TextActive {
            get {
                return ResourceManager.GetString("SearchInput_TextActive", resourceCulture);
            }
        }
        
        public static string SearchVariables {
            get {
                return ResourceManager.GetString("SearchVariables", resourceCulture);
            }
        }
        
        public static string SecondsLabelText {
            get {
                return ResourceManager.GetString("SecondsLabelText", resourceCulture);
            }
        }
        
        public static string SecondsShort {
            get {
                return ResourceManager.GetString("SecondsShort", resourceCulture);
            }
        }
        
        public static string SecondsSymbol {
            get {
                return ResourceManager.GetString("SecondsSymbol", resourceCulture);
            }
        }
        
        public static string SeeDetails {
            get {
                return ResourceManager.GetString("SeeDetails", resourceCulture);
            }
        }
        
        public static string SeekbarReadOnly {
            get {
                return ResourceManager.GetString("SeekbarReadOnly", resourceCulture);
            }
        }
        
        public static string SeekbarReadonlyOnce {
            get {
                return ResourceManager.GetString("SeekbarReadonlyOnce", resourceCulture);
            }
        }
        
        public static string SeekControl_BG {
            get {
                return ResourceManager.GetString("SeekControl_BG", resourceCulture);
            }
        }
        
        public static string SeekControl_Border {
            get {
                return ResourceManager.GetString("SeekControl_Border", resourceCulture);
            }
        }
        
        public static string SeekControl_ButtonIconColor {
            get {
                return ResourceManager.GetString("SeekControl_ButtonIconColor", resourceCulture);
            }
        }
        
        public static string SeekControl_ButtonIconHover {
            get {
                return ResourceManager.GetString("SeekControl_ButtonIconHover", resourceCulture);
            }
        }
        
        public static string SeekControl_ButtonIconShadow {
            get {
                return ResourceManager.GetString("SeekControl_ButtonIconShadow", resourceCulture);
            }
        }
        
        public static string SeekControl_SeekBG {
            get {
                return ResourceManager.GetString("SeekControl_SeekBG", resourceCulture);
            }
        }
        
        public static string SeekControl_SeekBorder {
            get {
                return ResourceManager.GetString("SeekControl_SeekBorder", resourceCulture);
            }
        }
        
        public static string SeekControl_SeekPosition {
            get {
                return ResourceManager.GetString("SeekControl_SeekPosition", resourceCulture);
            }
        }
        
        public static string SeekControl_TextColor {
            get {
                return ResourceManager.GetString("SeekControl_TextColor", resourceCulture);
            }
        }
        
        public static string SeekMode {
            get {
                return ResourceManager.GetString("SeekMode", resourceCulture);
            }
        }
        
        public static string SeekTimelineTriggerSubscriptionOnly {
            get {
                return ResourceManager.GetString("SeekTimelineTriggerSubscriptionOnly", resourceCulture);
            }
        }
        
        public static string SeekTriggerCuepointFormat {
            get {
                return ResourceManager.GetString("SeekTriggerCuepointFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerEndOfSlideFormat {
            get {
                return ResourceManager.GetString("SeekTriggerEndOfSlideFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerRelativeTimeBackwardFormat {
            get {
                return ResourceManager.GetString("SeekTriggerRelativeTimeBackwardFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerRelativeTimeForwardFormat {
            get {
                return ResourceManager.GetString("SeekTriggerRelativeTimeForwardFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerRelativeTimeValueFormat {
            get {
                return ResourceManager.GetString("SeekTriggerRelativeTimeValueFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerRelativeTimeVariableFormat {
            get {
                return ResourceManager.GetString("SeekTriggerRelativeTimeVariableFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerStartOfSlideFormat {
            get {
                return ResourceManager.GetString("SeekTriggerStartOfSlideFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerTimeFormat {
            get {
                return ResourceManager.GetString("SeekTriggerTimeFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerTimeValueFormat {
            get {
                return ResourceManager.GetString("SeekTriggerTimeValueFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerTimeVariableFormat {
            get {
                return ResourceManager.GetString("SeekTriggerTimeVariableFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerUnassignedTimeFormat {
            get {
                return ResourceManager.GetString("SeekTriggerUnassignedTimeFormat", resourceCulture);
            }
        }
        
        public static string SeekTriggerUnassignedTimeValueFormat {
            get {
                return ResourceManager.GetString("SeekTriggerUnassignedTimeValueFormat", resourceCulture);
            }
        }
        
        public static string SelectAFile {
            get {
                return ResourceManager.GetString("SelectAFile", resourceCulture);
            }
        }
        
        public static string SelectAllCommandText {
            get {
                return ResourceManager.GetString("SelectAllCommandText", resourceCulture);
            }
        }
        
        public static string SelectAllCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SelectAllCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneReportingOption {
            get {
                return ResourceManager.GetString("SelectAtLeastOneReportingOption", resourceCulture);
            }
        }
        
        public static string SelectAtLeastOneTrackingOption {
            get {
                return ResourceManager.GetString("SelectAtLeastOneTrackingOption", resourceCulture);
            }
        }
        
        public static string SelectionInDocument {
            get {
                return ResourceManager.GetString("SelectionInDocument", resourceCulture);
            }
        }
        
        public static string SelectNewLine {
            get {
                return ResourceManager.GetString("SelectNewLine", resourceCulture);
            }
        }
        
        public static string SelectWebObjectFolder {
            get {
                return ResourceManager.GetString("SelectWebObjectFolder", resourceCulture);
            }
        }
        
        public static string SendBackward {
            get {
                return ResourceManager.GetString("SendBackward", resourceCulture);
            }
        }
        
        public static string SendBackwardCommandText {
            get {
                return ResourceManager.GetString("SendBackwardCommandText", resourceCulture);
            }
        }
        
        public static string SendBackwardCommandTransactionName {
            get {
                return ResourceManager.GetString("SendBackwardCommandTransactionName", resourceCulture);
            }
        }
        
        public static string SendBackwardOrBackCommandText {
            get {
                return ResourceManager.GetString("SendBackwardOrBackCommandText", resourceCulture);
            }
        }
        
        public static string SendBackwardToolTipTitle {
            get {
                return ResourceManager.GetString("SendBackwardToolTipTitle", resourceCulture);
            }
        }
        
        public static string SendBackwardTransactionName {
            get {
                return ResourceManager.GetString("SendBackwardTransactionName", resourceCulture);
            }
        }
        
        public static string SendItemCommandText {
            get {
                return ResourceManager.GetString("SendItemCommandText", resourceCulture);
            }
        }
        
        public static string SendToBackCommandText {
            get {
                return ResourceManager.GetString("SendToBackCommandText", resourceCulture);
            }
        }
        
        public static string SendToBackCommandTransactionName {
            get {
                return ResourceManager.GetString("SendToBackCommandTransactionName", resourceCulture);
            }
        }
        
        public static string SendToBackTransactionName {
            get {
                return ResourceManager.GetString("SendToBackTransactionName", resourceCulture);
            }
        }
        
        public static string SendToCommandText {
            get {
                return ResourceManager.GetString("SendToCommandText", resourceCulture);
            }
        }
        
        public static string SendToCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SendToCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string SendToMailRecipientCommandText {
            get {
                return ResourceManager.GetString("SendToMailRecipientCommandText", resourceCulture);
            }
        }
        
        public static string SendToMailRecipientCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SendToMailRecipientCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string Sequence {
            get {
                return ResourceManager.GetString("Sequence", resourceCulture);
            }
        }
        
        public static string SequenceAsOneObject {
            get {
                return ResourceManager.GetString("SequenceAsOneObject", resourceCulture);
            }
        }
        
        public static string SequenceByParagraph {
            get {
                return ResourceManager.GetString("SequenceByParagraph", resourceCulture);
            }
        }
        
        public static string SetAsAndDefaultShape {
            get {
                return ResourceManager.GetString("SetAsAndDefaultShape", resourceCulture);
            }
        }
        
        public static string SetAsDefaultButton {
            get {
                return ResourceManager.GetString("SetAsDefaultButton", resourceCulture);
            }
        }
        
        public static string SetAsDefaultCaption {
            get {
                return ResourceManager.GetString("SetAsDefaultCaption", resourceCulture);
            }
        }
        
        public static string SetAsDefaultCheckBox {
            get {
                return ResourceManager.GetString("SetAsDefaultCheckBox", resourceCulture);
            }
        }
        
        public static string SetAsDefaultLine {
            get {
                return ResourceManager.GetString("SetAsDefaultLine", resourceCulture);
            }
        }
        
        public static string SetAsDefaultMarker {
            get {
                return ResourceManager.GetString("SetAsDefaultMarker", resourceCulture);
            }
        }
        
        public static string SetAsDefaultRadioButton {
            get {
                return ResourceManager.GetString("SetAsDefaultRadioButton", resourceCulture);
            }
        }
        
        public static string SetAsDefaultShape {
            get {
                return ResourceManager.GetString("SetAsDefaultShape", resourceCulture);
            }
        }
        
        public static string SetAsDefaultShapeCommandText {
            get {
                return ResourceManager.GetString("SetAsDefaultShapeCommandText", resourceCulture);
            }
        }
        
        public static string SetAsDefaultShapeCommandTransactionName {
            get {
                return ResourceManager.GetString("SetAsDefaultShapeCommandTransactionName", resourceCulture);
            }
        }
        
        public static string SetAsDefaultTextBox {
            get {
                return ResourceManager.GetString("SetAsDefaultTextBox", resourceCulture);
            }
        }
        
        public static string SetAutomatically {
            get {
                return ResourceManager.GetString("SetAutomatically", resourceCulture);
            }
        }
        
        public static string SetClosedCaptionsAssetTransactionName {
            get {
                return ResourceManager.GetString("SetClosedCaptionsAssetTransactionName", resourceCulture);
            }
        }
        
        public static string SetDefaults {
            get {
                return ResourceManager.GetString("SetDefaults", resourceCulture);
            }
        }
        
        public static string SetPosterFrameDotDotDot {
            get {
                return ResourceManager.GetString("SetPosterFrameDotDotDot", resourceCulture);
            }
        }
        
        public static string SetTransparentColor {
            get {
                return ResourceManager.GetString("SetTransparentColor", resourceCulture);
            }
        }
        
        public static string SetTransparentColorText {
            get {
                return ResourceManager.GetString("SetTransparentColorText", resourceCulture);
            }
        }
        
        public static string SetTransparentColorTransactionName {
            get {
                return ResourceManager.GetString("SetTransparentColorTransactionName", resourceCulture);
            }
        }
        
        public static string Setup {
            get {
                return ResourceManager.GetString("Setup", resourceCulture);
            }
        }
        
        public static string SetVarXEqualtToTheTypedValue {
            get {
                return ResourceManager.GetString("SetVarXEqualtToTheTypedValue", resourceCulture);
            }
        }
        
        public static string Shadow {
            get {
                return ResourceManager.GetString("Shadow", resourceCulture);
            }
        }
        
        public static string ShakeAmount {
            get {
                return ResourceManager.GetString("ShakeAmount", resourceCulture);
            }
        }
        
        public static string ShakeAnimationName {
            get {
                return ResourceManager.GetString("ShakeAnimationName", resourceCulture);
            }
        }
        
        public static string Shape {
            get {
                return ResourceManager.GetString("Shape", resourceCulture);
            }
        }
        
        public static string ShapeAlreadyHasAMotionPath {
            get {
                return ResourceManager.GetString("ShapeAlreadyHasAMotionPath", resourceCulture);
            }
        }
        
        public static string ShapeAnimationBounce {
            get {
                return ResourceManager.GetString("ShapeAnimationBounce", resourceCulture);
            }
        }
        
        public static string ShapeAnimationFade {
            get {
                return ResourceManager.GetString("ShapeAnimationFade", resourceCulture);
            }
        }
        
        public static string ShapeAnimationFloatIn {
            get {
                return ResourceManager.GetString("ShapeAnimationFloatIn", resourceCulture);
            }
        }
        
        public static string ShapeAnimationFloatOut {
            get {
                return ResourceManager.GetString("ShapeAnimationFloatOut", resourceCulture);
            }
        }
        
        public static string ShapeAnimationFlyIn {
            get {
                return ResourceManager.GetString("ShapeAnimationFlyIn", resourceCulture);
            }
        }
        
        public static string ShapeAnimationFlyOut {
            get {
                return ResourceManager.GetString("ShapeAnimationFlyOut", resourceCulture);
            }
        }
        
        public static string ShapeAnimationGrow {
            get {
                return ResourceManager.GetString("ShapeAnimationGrow", resourceCulture);
            }
        }
        
        public static string ShapeAnimationGrowAndSpin {
            get {
                return ResourceManager.GetString("ShapeAnimationGrowAndSpin", resourceCulture);
            }
        }
        
        public static string ShapeAnimationRandomBars {
            get {
                return ResourceManager.GetString("ShapeAnimationRandomBars", resourceCulture);
            }
        }
        
        public static string ShapeAnimationShape {
            get {
                return ResourceManager.GetString("ShapeAnimationShape", resourceCulture);
            }
        }
        
        public static string ShapeAnimationShrink {
            get {
                return ResourceManager.GetString("ShapeAnimationShrink", resourceCulture);
            }
        }
        
        public static string ShapeAnimationShrinkAndTurn {
            get {
                return ResourceManager.GetString("ShapeAnimationShrinkAndTurn", resourceCulture);
            }
        }
        
        public static string ShapeAnimationSpin {
            get {
                return ResourceManager.GetString("ShapeAnimationSpin", resourceCulture);
            }
        }
        
        public static string ShapeAnimationSpinAndGrow {
            get {
                return ResourceManager.GetString("ShapeAnimationSpinAndGrow", resourceCulture);
            }
        }
        
        public static string ShapeAnimationSpinAndShrink {
            get {
                return ResourceManager.GetString("ShapeAnimationSpinAndShrink", resourceCulture);
            }
        }
        
        public static string ShapeAnimationSplit {
            get {
                return ResourceManager.GetString("ShapeAnimationSplit", resourceCulture);
            }
        }
        
        public static string ShapeAnimationSwivel {
            get {
                return ResourceManager.GetString("ShapeAnimationSwivel", resourceCulture);
            }
        }
        
        public static string ShapeAnimationWheel {
            get {
                return ResourceManager.GetString("ShapeAnimationWheel", resourceCulture);
            }
        }
        
        public static string ShapeAnimationWipe {
            get {
                return ResourceManager.GetString("ShapeAnimationWipe", resourceCulture);
            }
        }
        
        public static string ShapeAnimationZoom {
            get {
                return ResourceManager.GetString("ShapeAnimationZoom", resourceCulture);
            }
        }
        
        public static string ShapeCancelMoveCommandText {
            get {
                return ResourceManager.GetString("ShapeCancelMoveCommandText", resourceCulture);
            }
        }
        
        public static string ShapeCopyHereCommandText {
            get {
                return ResourceManager.GetString("ShapeCopyHereCommandText", resourceCulture);
            }
        }
        
        public static string ShapeCopyHereCommandTransactionName {
            get {
                return ResourceManager.GetString("ShapeCopyHereCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ShapeEditStatesCommandText {
            get {
                return ResourceManager.GetString("ShapeEditStatesCommandText", resourceCulture);
            }
        }
        
        public static string ShapeEditStatesCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ShapeEditStatesCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ShapeFillColorNoneCommandText {
            get {
                return ResourceManager.GetString("ShapeFillColorNoneCommandText", resourceCulture);
            }
        }
        
        public static string ShapeFillColorNoneCommandTransactionName {
            get {
                return ResourceManager.GetString("ShapeFillColorNoneCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTB0005 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTB0005", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTB0006 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTB0006", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTL0001 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTL0001", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTL0002 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTL0002", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTS0003 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTS0003", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTS0004 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTS0004", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTS0007 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTS0007", resourceCulture);
            }
        }
        
        public static string ShapeIssueCodeTS0008 {
            get {
                return ResourceManager.GetString("ShapeIssueCodeTS0008", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniArc {
            get {
                return ResourceManager.GetString("ShapeMotionAniArc", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniArcs {
            get {
                return ResourceManager.GetString("ShapeMotionAniArcs", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniCircle {
            get {
                return ResourceManager.GetString("ShapeMotionAniCircle", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniCurve {
            get {
                return ResourceManager.GetString("ShapeMotionAniCurve", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniEqTriangle {
            get {
                return ResourceManager.GetString("ShapeMotionAniEqTriangle", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniFreeForm {
            get {
                return ResourceManager.GetString("ShapeMotionAniFreeForm", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniLine {
            get {
                return ResourceManager.GetString("ShapeMotionAniLine", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniLines {
            get {
                return ResourceManager.GetString("ShapeMotionAniLines", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniScribble {
            get {
                return ResourceManager.GetString("ShapeMotionAniScribble", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniSquare {
            get {
                return ResourceManager.GetString("ShapeMotionAniSquare", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniTrapezoid {
            get {
                return ResourceManager.GetString("ShapeMotionAniTrapezoid", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniTurn {
            get {
                return ResourceManager.GetString("ShapeMotionAniTurn", resourceCulture);
            }
        }
        
        public static string ShapeMotionAniTurns {
            get {
                return ResourceManager.GetString("ShapeMotionAniTurns", resourceCulture);
            }
        }
        
        public static string ShapeMoveHereCommandText {
            get {
                return ResourceManager.GetString("ShapeMoveHereCommandText", resourceCulture);
            }
        }
        
        public static string ShapeNewLine {
            get {
                return ResourceManager.GetString("ShapeNewLine", resourceCulture);
            }
        }
        
        public static string ShapeOutlineColorNoneCommandText {
            get {
                return ResourceManager.GetString("ShapeOutlineColorNoneCommandText", resourceCulture);
            }
        }
        
        public static string ShapeOutlineColorNoneCommandTransactionName {
            get {
                return ResourceManager.GetString("ShapeOutlineColorNoneCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ShapeOutlineDashesCommandText {
            get {
                return ResourceManager.GetString("ShapeOutlineDashesCommandText", resourceCulture);
            }
        }
        
        public static string ShapeOutlineWeightsCommandText {
            get {
                return ResourceManager.GetString("ShapeOutlineWeightsCommandText", resourceCulture);
            }
        }
        
        public static string Shapes {
            get {
                return ResourceManager.GetString("Shapes", resourceCulture);
            }
        }
        
        public static string ShapeStyle {
            get {
                return ResourceManager.GetString("ShapeStyle", resourceCulture);
            }
        }
        
        public static string ShapeStyles {
            get {
                return ResourceManager.GetString("ShapeStyles", resourceCulture);
            }
        }
        
        public static string ShapeStylesToolTipTitle {
            get {
                return ResourceManager.GetString("ShapeStylesToolTipTitle", resourceCulture);
            }
        }
        
        public static string ShapeXOnSlideXstate {
            get {
                return ResourceManager.GetString("ShapeXOnSlideXstate", resourceCulture);
            }
        }
        
        public static string ShareFeedbackReportIssue {
            get {
                return ResourceManager.GetString("ShareFeedbackReportIssue", resourceCulture);
            }
        }
        
        public static string ShareYourFeedbackDotDotDot {
            get {
                return ResourceManager.GetString("ShareYourFeedbackDotDotDot", resourceCulture);
            }
        }
        
        public static string ShowColon {
            get {
                return ResourceManager.GetString("ShowColon", resourceCulture);
            }
        }
        
        public static string ShowControlsTransactionName {
            get {
                return ResourceManager.GetString("ShowControlsTransactionName", resourceCulture);
            }
        }
        
        public static string ShowFeedback {
            get {
                return ResourceManager.GetString("ShowFeedback", resourceCulture);
            }
        }
        
        public static string ShowHideLayerToolTip {
            get {
                return ResourceManager.GetString("ShowHideLayerToolTip", resourceCulture);
            }
        }
        
        public static string ShowNumbersTransactionName {
            get {
                return ResourceManager.GetString("ShowNumbersTransactionName", resourceCulture);
            }
        }
        
        public static string ShowRotationIndicatorColon {
            get {
                return ResourceManager.GetString("ShowRotationIndicatorColon", resourceCulture);
            }
        }
        
        public static string ShowRulers {
            get {
                return ResourceManager.GetString("ShowRulers", resourceCulture);
            }
        }
        
        public static string ShowRulerToolTipTitle {
            get {
                return ResourceManager.GetString("ShowRulerToolTipTitle", resourceCulture);
            }
        }
        
        public static string ShowSlidesUsingLayout {
            get {
                return ResourceManager.GetString("ShowSlidesUsingLayout", resourceCulture);
            }
        }
        
        public static string ShowSlidesUsingMaster {
            get {
                return ResourceManager.GetString("ShowSlidesUsingMaster", resourceCulture);
            }
        }
        
        public static string ShowThisLayerModal {
            get {
                return ResourceManager.GetString("ShowThisLayerModal", resourceCulture);
            }
        }
        
        public static string ShowTimelinePaneCommandText {
            get {
                return ResourceManager.GetString("ShowTimelinePaneCommandText", resourceCulture);
            }
        }
        
        public static string ShowTitle {
            get {
                return ResourceManager.GetString("ShowTitle", resourceCulture);
            }
        }
        
        public static string ShowUntilEndOnTimelineCommandText {
            get {
                return ResourceManager.GetString("ShowUntilEndOnTimelineCommandText", resourceCulture);
            }
        }
        
        public static string ShowUntilEndOnTimelineCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ShowUntilEndOnTimelineCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string ShowUntilEndOnTimelineCommandTransactionName {
            get {
                return ResourceManager.GetString("ShowUntilEndOnTimelineCommandTransactionName", resourceCulture);
            }
        }
        
        public static string ShowVideoColon {
            get {
                return ResourceManager.GetString("ShowVideoColon", resourceCulture);
            }
        }
        
        public static string ShowVideoControls {
            get {
                return ResourceManager.GetString("ShowVideoControls", resourceCulture);
            }
        }
        
        public static string ShowVideoToolTipTitle {
            get {
                return ResourceManager.GetString("ShowVideoToolTipTitle", resourceCulture);
            }
        }
        
        public static string ShowWebOjectToolTipTitle {
            get {
                return ResourceManager.GetString("ShowWebOjectToolTipTitle", resourceCulture);
            }
        }
        
        public static string ShrinkAmount {
            get {
                return ResourceManager.GetString("ShrinkAmount", resourceCulture);
            }
        }
        
        public static string ShrinkAnimationName {
            get {
                return ResourceManager.GetString("ShrinkAnimationName", resourceCulture);
            }
        }
        
        public static string ShrinkToSmallestCommandText {
            get {
                return ResourceManager.GetString("ShrinkToSmallestCommandText", resourceCulture);
            }
        }
        
        public static string ShuffleTransactionName {
            get {
                return ResourceManager.GetString("ShuffleTransactionName", resourceCulture);
            }
        }
        
        public static string SimpleFrameBlack {
            get {
                return ResourceManager.GetString("SimpleFrameBlack", resourceCulture);
            }
        }
        
        public static string SimpleFrameWhite {
            get {
                return ResourceManager.GetString("SimpleFrameWhite", resourceCulture);
            }
        }
        
        public static string SimpleRectangle {
            get {
                return ResourceManager.GetString("SimpleRectangle", resourceCulture);
            }
        }
        
        public static string SingularSlideFormatString {
            get {
                return ResourceManager.GetString("SingularSlideFormatString", resourceCulture);
            }
        }
        
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        public static string SizeAndPosition {
            get {
                return ResourceManager.GetString("SizeAndPosition", resourceCulture);
            }
        }
        
        public static string SizeAndPositionCommandText {
            get {
                return ResourceManager.GetString("SizeAndPositionCommandText", resourceCulture);
            }
        }
        
        public static string SizeColon {
            get {
                return ResourceManager.GetString("SizeColon", resourceCulture);
            }
        }
        
        public static string SizeCommandText {
            get {
                return ResourceManager.GetString("SizeCommandText", resourceCulture);
            }
        }
        
        public static string SizeToolTipTitle {
            get {
                return ResourceManager.GetString("SizeToolTipTitle", resourceCulture);
            }
        }
        
        public static string SkipAccessibilityIssue {
            get {
                return ResourceManager.GetString("SkipAccessibilityIssue", resourceCulture);
            }
        }
        
        public static string SkipAccessibilityIssueTooltip {
            get {
                return ResourceManager.GetString("SkipAccessibilityIssueTooltip", resourceCulture);
            }
        }
        
        public static string SkipAllAccessibilityInstances {
            get {
                return ResourceManager.GetString("SkipAllAccessibilityInstances", resourceCulture);
            }
        }
        
        public static string SkipAllAccessibilityIssuesTooltip {
            get {
                return ResourceManager.GetString("SkipAllAccessibilityIssuesTooltip", resourceCulture);
            }
        }
        
        public static string SLIDE {
            get {
                return ResourceManager.GetString("SLIDE", resourceCulture);
            }
        }
        
        public static string Slide_Numbers {
            get {
                return ResourceManager.GetString("Slide_Numbers", resourceCulture);
            }
        }
        
        public static string SlideAudio {
            get {
                return ResourceManager.GetString("SlideAudio", resourceCulture);
            }
        }
        
        public static string SlideAudioCommandText {
            get {
                return ResourceManager.GetString("SlideAudioCommandText", resourceCulture);
            }
        }
        
        public static string SlideBackgroundApplyToAllCommandTransactionName {
            get {
                return ResourceManager.GetString("SlideBackgroundApplyToAllCommandTransactionName", resourceCulture);
            }
        }
        
        public static string SlideBackgroundMediaLibraryConsumerName {
            get {
                return ResourceManager.GetString("SlideBackgroundMediaLibraryConsumerName", resourceCulture);
            }
        }
        
        public static string SlideDrawContents {
            get {
                return ResourceManager.GetString("SlideDrawContents", resourceCulture);
            }
        }
        
        public static string SlideLayer {
            get {
                return ResourceManager.GetString("SlideLayer", resourceCulture);
            }
        }
        
        public static string SlideLayerNameMustBeUnique {
            get {
                return ResourceManager.GetString("SlideLayerNameMustBeUnique", resourceCulture);
            }
        }
        
        public static string SlideLayersDialogTitle {
            get {
                return ResourceManager.GetString("SlideLayersDialogTitle", resourceCulture);
            }
        }
        
        public static string SlideLayout {
            get {
                return ResourceManager.GetString("SlideLayout", resourceCulture);
            }
        }
        
        public static string SlideLink {
            get {
                return ResourceManager.GetString("SlideLink", resourceCulture);
            }
        }
        
        public static string SlideLinkCommandText {
            get {
                return ResourceManager.GetString("SlideLinkCommandText", resourceCulture);
            }
        }
        
        public static string SlideMaster {
            get {
                return ResourceManager.GetString("SlideMaster", resourceCulture);
            }
        }
        
        public static string SlideMasterGroupCommandText {
            get {
                return ResourceManager.GetString("SlideMasterGroupCommandText", resourceCulture);
            }
        }
        
        public static string SlideMasterText {
            get {
                return ResourceManager.GetString("SlideMasterText", resourceCulture);
            }
        }
        
        public static string SlideMasterToolTip {
            get {
                return ResourceManager.GetString("SlideMasterToolTip", resourceCulture);
            }
        }
        
        public static string SlideMasterViewText {
            get {
                return ResourceManager.GetString("SlideMasterViewText", resourceCulture);
            }
        }
        
        public static string SlideMasterViewToolTipTitle {
            get {
                return ResourceManager.GetString("SlideMasterViewToolTipTitle", resourceCulture);
            }
        }
        
        public static string SlideName {
            get {
                return ResourceManager.GetString("SlideName", resourceCulture);
            }
        }
        
        public static string SlideNameChange {
            get {
                return ResourceManager.GetString("SlideNameChange", resourceCulture);
            }
        }
        
        public static string SlideNotes {
            get {
                return ResourceManager.GetString("SlideNotes", resourceCulture);
            }
        }
        
        public static string SlideNumber {
            get {
                return ResourceManager.GetString("SlideNumber", resourceCulture);
            }
        }
        
        public static string SlideProperties {
            get {
                return ResourceManager.GetString("SlideProperties", resourceCulture);
            }
        }
        
        public static string SlidePropertiesCommandText {
            get {
                return ResourceManager.GetString("SlidePropertiesCommandText", resourceCulture);
            }
        }
        
        public static string SlideReset {
            get {
                return ResourceManager.GetString("SlideReset", resourceCulture);
            }
        }
        
        public static string Slides {
            get {
                return ResourceManager.GetString("Slides", resourceCulture);
            }
        }
        
        public static string SlidesInMenu {
            get {
                return ResourceManager.GetString("SlidesInMenu", resourceCulture);
            }
        }
        
        public static string SlidesInProject {
            get {
                return ResourceManager.GetString("SlidesInProject", resourceCulture);
            }
        }
        
        public static string SlidesUsingLayoutDialogTitle {
            get {
                return ResourceManager.GetString("SlidesUsingLayoutDialogTitle", resourceCulture);
            }
        }
        
        public static string SlidesUsingLayoutHeader {
            get {
                return ResourceManager.GetString("SlidesUsingLayoutHeader", resourceCulture);
            }
        }
        
        public static string SlidesUsingMasterDialogTitle {
            get {
                return ResourceManager.GetString("SlidesUsingMasterDialogTitle", resourceCulture);
            }
        }
    }
}
