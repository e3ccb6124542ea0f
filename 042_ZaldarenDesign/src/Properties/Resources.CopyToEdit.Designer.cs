namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        public static string CopyLink {
            get {
                return ResourceManager.GetString("CopyLink", resourceCulture);
            }
        }
        
        public static string CopyObjectId {
            get {
                return ResourceManager.GetString("CopyObjectId", resourceCulture);
            }
        }
        
        public static string CopyObjectIdToolTip {
            get {
                return ResourceManager.GetString("CopyObjectIdToolTip", resourceCulture);
            }
        }
        
        public static string CopyofX {
            get {
                return ResourceManager.GetString("CopyofX", resourceCulture);
            }
        }
        
        public static string CopySelectedLayer {
            get {
                return ResourceManager.GetString("CopySelectedLayer", resourceCulture);
            }
        }
        
        public static string CopySpaceOfSpaceX {
            get {
                return ResourceManager.GetString("CopySpaceOfSpaceX", resourceCulture);
            }
        }
        
        public static string CopyTheSelectedVariables {
            get {
                return ResourceManager.GetString("CopyTheSelectedVariables", resourceCulture);
            }
        }
        
        public static string CopyVarToolTip {
            get {
                return ResourceManager.GetString("CopyVarToolTip", resourceCulture);
            }
        }
        
        public static string CopyXofY {
            get {
                return ResourceManager.GetString("CopyXofY", resourceCulture);
            }
        }
        
        public static string CopyXSpaceofSpaceY {
            get {
                return ResourceManager.GetString("CopyXSpaceofSpaceY", resourceCulture);
            }
        }
        
        public static string CornerRadius {
            get {
                return ResourceManager.GetString("CornerRadius", resourceCulture);
            }
        }
        
        public static string Correct {
            get {
                return ResourceManager.GetString("Correct", resourceCulture);
            }
        }
        
        public static string CorrectFeedback {
            get {
                return ResourceManager.GetString("CorrectFeedback", resourceCulture);
            }
        }
        
        public static string CouldNotConnectLRS {
            get {
                return ResourceManager.GetString("CouldNotConnectLRS", resourceCulture);
            }
        }
        
        public static string CouldntZipFile {
            get {
                return ResourceManager.GetString("CouldntZipFile", resourceCulture);
            }
        }
        
        public static string Course {
            get {
                return ResourceManager.GetString("Course", resourceCulture);
            }
        }
        
        public static string CourseSummaryCompleteLayoutName {
            get {
                return ResourceManager.GetString("CourseSummaryCompleteLayoutName", resourceCulture);
            }
        }
        
        public static string CourseSummaryContentLayoutName {
            get {
                return ResourceManager.GetString("CourseSummaryContentLayoutName", resourceCulture);
            }
        }
        
        public static string CourseSummaryTitleLayoutName {
            get {
                return ResourceManager.GetString("CourseSummaryTitleLayoutName", resourceCulture);
            }
        }
        
        public static string CourseThumbnailAssetName {
            get {
                return ResourceManager.GetString("CourseThumbnailAssetName", resourceCulture);
            }
        }
        
        public static string CourseThumbnailMediaLibraryConsumerName {
            get {
                return ResourceManager.GetString("CourseThumbnailMediaLibraryConsumerName", resourceCulture);
            }
        }
        
        public static string CreateANewItem {
            get {
                return ResourceManager.GetString("CreateANewItem", resourceCulture);
            }
        }
        
        public static string CreateANewVariable {
            get {
                return ResourceManager.GetString("CreateANewVariable", resourceCulture);
            }
        }
        
        public static string CreateCustomStyleFromSelection {
            get {
                return ResourceManager.GetString("CreateCustomStyleFromSelection", resourceCulture);
            }
        }
        
        public static string CreateNavigation {
            get {
                return ResourceManager.GetString("CreateNavigation", resourceCulture);
            }
        }
        
        public static string CreateNewThemeColors {
            get {
                return ResourceManager.GetString("CreateNewThemeColors", resourceCulture);
            }
        }
        
        public static string CreateNewThemeFonts {
            get {
                return ResourceManager.GetString("CreateNewThemeFonts", resourceCulture);
            }
        }
        
        public static string CreateVarToolTip {
            get {
                return ResourceManager.GetString("CreateVarToolTip", resourceCulture);
            }
        }
        
        public static string Crop {
            get {
                return ResourceManager.GetString("Crop", resourceCulture);
            }
        }
        
        public static string CropPicture {
            get {
                return ResourceManager.GetString("CropPicture", resourceCulture);
            }
        }
        
        public static string CropPictureToolTipTitle {
            get {
                return ResourceManager.GetString("CropPictureToolTipTitle", resourceCulture);
            }
        }
        
        public static string CropPictureTransactionName {
            get {
                return ResourceManager.GetString("CropPictureTransactionName", resourceCulture);
            }
        }
        
        public static string CropsNewLine {
            get {
                return ResourceManager.GetString("CropsNewLine", resourceCulture);
            }
        }
        
        public static string Cross {
            get {
                return ResourceManager.GetString("Cross", resourceCulture);
            }
        }
        
        public static string CsvFileTypeForFileDialog {
            get {
                return ResourceManager.GetString("CsvFileTypeForFileDialog", resourceCulture);
            }
        }
        
        public static string Cube {
            get {
                return ResourceManager.GetString("Cube", resourceCulture);
            }
        }
        
        public static string cue_point_x_on_y {
            get {
                return ResourceManager.GetString("cue_point_x_on_y", resourceCulture);
            }
        }
        
        public static string CurrentSlide {
            get {
                return ResourceManager.GetString("CurrentSlide", resourceCulture);
            }
        }
        
        public static string CurrentThemeColorsColon {
            get {
                return ResourceManager.GetString("CurrentThemeColorsColon", resourceCulture);
            }
        }
        
        public static string Curve {
            get {
                return ResourceManager.GetString("Curve", resourceCulture);
            }
        }
        
        public static string CurveMotionPath {
            get {
                return ResourceManager.GetString("CurveMotionPath", resourceCulture);
            }
        }
        
        public static string Custom {
            get {
                return ResourceManager.GetString("Custom", resourceCulture);
            }
        }
        
        public static string Custom1 {
            get {
                return ResourceManager.GetString("Custom1", resourceCulture);
            }
        }
        
        public static string Custom2 {
            get {
                return ResourceManager.GetString("Custom2", resourceCulture);
            }
        }
        
        public static string CustomAnimation {
            get {
                return ResourceManager.GetString("CustomAnimation", resourceCulture);
            }
        }
        
        public static string CustomAnimationTransactionName {
            get {
                return ResourceManager.GetString("CustomAnimationTransactionName", resourceCulture);
            }
        }
        
        public static string CustomColorsPaletteName {
            get {
                return ResourceManager.GetString("CustomColorsPaletteName", resourceCulture);
            }
        }
        
        public static string CustomDesign {
            get {
                return ResourceManager.GetString("CustomDesign", resourceCulture);
            }
        }
        
        public static string CustomNewLine {
            get {
                return ResourceManager.GetString("CustomNewLine", resourceCulture);
            }
        }
        
        public static string CustomPaletteDialogLabel {
            get {
                return ResourceManager.GetString("CustomPaletteDialogLabel", resourceCulture);
            }
        }
        
        public static string CustomPaletteDialogTitleEdit {
            get {
                return ResourceManager.GetString("CustomPaletteDialogTitleEdit", resourceCulture);
            }
        }
        
        public static string CustomPaletteDialogTitleNew {
            get {
                return ResourceManager.GetString("CustomPaletteDialogTitleNew", resourceCulture);
            }
        }
        
        public static string CustomText {
            get {
                return ResourceManager.GetString("CustomText", resourceCulture);
            }
        }
        
        public static string CustomToolTip {
            get {
                return ResourceManager.GetString("CustomToolTip", resourceCulture);
            }
        }
        
        public static string CustomX {
            get {
                return ResourceManager.GetString("CustomX", resourceCulture);
            }
        }
        
        public static string Cut {
            get {
                return ResourceManager.GetString("Cut", resourceCulture);
            }
        }
        
        public static string CutCommandText {
            get {
                return ResourceManager.GetString("CutCommandText", resourceCulture);
            }
        }
        
        public static string CutCommandTransactionName {
            get {
                return ResourceManager.GetString("CutCommandTransactionName", resourceCulture);
            }
        }
        
        public static string DarkVariations {
            get {
                return ResourceManager.GetString("DarkVariations", resourceCulture);
            }
        }
        
        public static string DarkX {
            get {
                return ResourceManager.GetString("DarkX", resourceCulture);
            }
        }
        
        public static string DashStyle {
            get {
                return ResourceManager.GetString("DashStyle", resourceCulture);
            }
        }
        
        public static string DashType {
            get {
                return ResourceManager.GetString("DashType", resourceCulture);
            }
        }
        
        public static string DashTypeCustom {
            get {
                return ResourceManager.GetString("DashTypeCustom", resourceCulture);
            }
        }
        
        public static string DashTypeDash {
            get {
                return ResourceManager.GetString("DashTypeDash", resourceCulture);
            }
        }
        
        public static string DashTypeDoshDot {
            get {
                return ResourceManager.GetString("DashTypeDoshDot", resourceCulture);
            }
        }
        
        public static string DashTypeLongDash {
            get {
                return ResourceManager.GetString("DashTypeLongDash", resourceCulture);
            }
        }
        
        public static string DashTypeLongDashDot {
            get {
                return ResourceManager.GetString("DashTypeLongDashDot", resourceCulture);
            }
        }
        
        public static string DashTypeLongDashDotDot {
            get {
                return ResourceManager.GetString("DashTypeLongDashDotDot", resourceCulture);
            }
        }
        
        public static string DashTypeRoundDot {
            get {
                return ResourceManager.GetString("DashTypeRoundDot", resourceCulture);
            }
        }
        
        public static string DashTypeSolid {
            get {
                return ResourceManager.GetString("DashTypeSolid", resourceCulture);
            }
        }
        
        public static string DashTypeSquareDot {
            get {
                return ResourceManager.GetString("DashTypeSquareDot", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string Days {
            get {
                return ResourceManager.GetString("Days", resourceCulture);
            }
        }
        
        public static string Deactivate {
            get {
                return ResourceManager.GetString("Deactivate", resourceCulture);
            }
        }
        
        public static string DeactivateProductCommandText {
            get {
                return ResourceManager.GetString("DeactivateProductCommandText", resourceCulture);
            }
        }
        
        public static string DeactivateProductCommandToolTipTitle {
            get {
                return ResourceManager.GetString("DeactivateProductCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string Decision {
            get {
                return ResourceManager.GetString("Decision", resourceCulture);
            }
        }
        
        public static string DecorationColon {
            get {
                return ResourceManager.GetString("DecorationColon", resourceCulture);
            }
        }
        
        public static string DecorationColorPickerAccessibleName {
            get {
                return ResourceManager.GetString("DecorationColorPickerAccessibleName", resourceCulture);
            }
        }
        
        public static string DefaultBackgroundPlaylistName {
            get {
                return ResourceManager.GetString("DefaultBackgroundPlaylistName", resourceCulture);
            }
        }
        
        public static string DefaultBrowserControls {
            get {
                return ResourceManager.GetString("DefaultBrowserControls", resourceCulture);
            }
        }
        
        public static string DefaultGroupID {
            get {
                return ResourceManager.GetString("DefaultGroupID", resourceCulture);
            }
        }
        
        public static string DefaultNameMatchingItem {
            get {
                return ResourceManager.GetString("DefaultNameMatchingItem", resourceCulture);
            }
        }
        
        public static string DefaultSize {
            get {
                return ResourceManager.GetString("DefaultSize", resourceCulture);
            }
        }
        
        public static string DefaultTheme {
            get {
                return ResourceManager.GetString("DefaultTheme", resourceCulture);
            }
        }
        
        public static string DefaultVariableNameX {
            get {
                return ResourceManager.GetString("DefaultVariableNameX", resourceCulture);
            }
        }
        
        public static string Definition {
            get {
                return ResourceManager.GetString("Definition", resourceCulture);
            }
        }
        
        public static string DegreesPostFix {
            get {
                return ResourceManager.GetString("DegreesPostFix", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteAllMarkersCommandText {
            get {
                return ResourceManager.GetString("DeleteAllMarkersCommandText", resourceCulture);
            }
        }
        
        public static string DeleteAllMarkersCommandTransactionName {
            get {
                return ResourceManager.GetString("DeleteAllMarkersCommandTransactionName", resourceCulture);
            }
        }
        
        public static string DeleteAllSubmitTriggersForThisResultSlide {
            get {
                return ResourceManager.GetString("DeleteAllSubmitTriggersForThisResultSlide", resourceCulture);
            }
        }
        
        public static string DeleteCommandText {
            get {
                return ResourceManager.GetString("DeleteCommandText", resourceCulture);
            }
        }
        
        public static string DeleteCommandToolTipTitle {
            get {
                return ResourceManager.GetString("DeleteCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string DeletedOrNotFound {
            get {
                return ResourceManager.GetString("DeletedOrNotFound", resourceCulture);
            }
        }
        
        public static string DeleteEmphasisAnimationHistoryTransaction {
            get {
                return ResourceManager.GetString("DeleteEmphasisAnimationHistoryTransaction", resourceCulture);
            }
        }
        
        public static string DeleteFromProject {
            get {
                return ResourceManager.GetString("DeleteFromProject", resourceCulture);
            }
        }
        
        public static string DeleteFromTimelineCommandText {
            get {
                return ResourceManager.GetString("DeleteFromTimelineCommandText", resourceCulture);
            }
        }
        
        public static string DeleteFromTimelineCommandTransactionName {
            get {
                return ResourceManager.GetString("DeleteFromTimelineCommandTransactionName", resourceCulture);
            }
        }
        
        public static string DeleteHeading {
            get {
                return ResourceManager.GetString("DeleteHeading", resourceCulture);
            }
        }
        
        public static string DeleteLanguage {
            get {
                return ResourceManager.GetString("DeleteLanguage", resourceCulture);
            }
        }
        
        public static string DeleteLanguageMessage {
            get {
                return ResourceManager.GetString("DeleteLanguageMessage", resourceCulture);
            }
        }
        
        public static string DeleteLayoutCommandText {
            get {
                return ResourceManager.GetString("DeleteLayoutCommandText", resourceCulture);
            }
        }
        
        public static string DeleteLayoutCommandToolTipTitle {
            get {
                return ResourceManager.GetString("DeleteLayoutCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string DeleteMarkerCommandText {
            get {
                return ResourceManager.GetString("DeleteMarkerCommandText", resourceCulture);
            }
        }
        
        public static string DeleteMarkerCommandTransactionName {
            get {
                return ResourceManager.GetString("DeleteMarkerCommandTransactionName", resourceCulture);
            }
        }
        
        public static string DeleteMediaTooltipText {
            get {
                return ResourceManager.GetString("DeleteMediaTooltipText", resourceCulture);
            }
        }
        
        public static string DeletePalette {
            get {
                return ResourceManager.GetString("DeletePalette", resourceCulture);
            }
        }
        
        public static string DeletePlaylistText {
            get {
                return ResourceManager.GetString("DeletePlaylistText", resourceCulture);
            }
        }
        
        public static string DeleteRepeatedWord {
            get {
                return ResourceManager.GetString("DeleteRepeatedWord", resourceCulture);
            }
        }
        
        public static string DeleteSelectedLayer {
            get {
                return ResourceManager.GetString("DeleteSelectedLayer", resourceCulture);
            }
        }
        
        public static string DeleteShape {
            get {
                return ResourceManager.GetString("DeleteShape", resourceCulture);
            }
        }
        
        public static string DeleteSlide {
            get {
                return ResourceManager.GetString("DeleteSlide", resourceCulture);
            }
        }
        
        public static string DeleteSlideLayer {
            get {
                return ResourceManager.GetString("DeleteSlideLayer", resourceCulture);
            }
        }
        
        public static string DeleteSlideLayerDialogTitle {
            get {
                return ResourceManager.GetString("DeleteSlideLayerDialogTitle", resourceCulture);
            }
        }
        
        public static string DeleteSlideLayersDialogTitle {
            get {
                return ResourceManager.GetString("DeleteSlideLayersDialogTitle", resourceCulture);
            }
        }
        
        public static string DeleteTextStyleToolTip {
            get {
                return ResourceManager.GetString("DeleteTextStyleToolTip", resourceCulture);
            }
        }
        
        public static string DeleteTheSelectedVariables {
            get {
                return ResourceManager.GetString("DeleteTheSelectedVariables", resourceCulture);
            }
        }
        
        public static string DeleteTheseThemeColors {
            get {
                return ResourceManager.GetString("DeleteTheseThemeColors", resourceCulture);
            }
        }
        
        public static string DeleteTheseThemeFonts {
            get {
                return ResourceManager.GetString("DeleteTheseThemeFonts", resourceCulture);
            }
        }
        
        public static string DeleteTriggerTransactionName {
            get {
                return ResourceManager.GetString("DeleteTriggerTransactionName", resourceCulture);
            }
        }
        
        public static string DeleteUnusedVariableConfirmation {
            get {
                return ResourceManager.GetString("DeleteUnusedVariableConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteUnusedVariablesConfirmation {
            get {
                return ResourceManager.GetString("DeleteUnusedVariablesConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteUnusedVariablesToolTip {
            get {
                return ResourceManager.GetString("DeleteUnusedVariablesToolTip", resourceCulture);
            }
        }
        
        public static string DeleteVariable {
            get {
                return ResourceManager.GetString("DeleteVariable", resourceCulture);
            }
        }
        
        public static string DeleteVarToolTip {
            get {
                return ResourceManager.GetString("DeleteVarToolTip", resourceCulture);
            }
        }
        
        public static string Demote {
            get {
                return ResourceManager.GetString("Demote", resourceCulture);
            }
        }
        
        public static string DescriptionTransactionName {
            get {
                return ResourceManager.GetString("DescriptionTransactionName", resourceCulture);
            }
        }
        
        public static string Design {
            get {
                return ResourceManager.GetString("Design", resourceCulture);
            }
        }
        
        public static string DiagonalStripe {
            get {
                return ResourceManager.GetString("DiagonalStripe", resourceCulture);
            }
        }
        
        public static string DialEndValue {
            get {
                return ResourceManager.GetString("DialEndValue", resourceCulture);
            }
        }
        
        public static string DialIndicatorEndPosition {
            get {
                return ResourceManager.GetString("DialIndicatorEndPosition", resourceCulture);
            }
        }
        
        public static string DialIndicatorStartPosition {
            get {
                return ResourceManager.GetString("DialIndicatorStartPosition", resourceCulture);
            }
        }
        
        public static string DialInitialValue {
            get {
                return ResourceManager.GetString("DialInitialValue", resourceCulture);
            }
        }
        
        public static string DialogInvalidTitle {
            get {
                return ResourceManager.GetString("DialogInvalidTitle", resourceCulture);
            }
        }
        
        public static string DialRotation {
            get {
                return ResourceManager.GetString("DialRotation", resourceCulture);
            }
        }
        
        public static string DialRotationIndicatorPaintMode {
            get {
                return ResourceManager.GetString("DialRotationIndicatorPaintMode", resourceCulture);
            }
        }
        
        public static string DialRotationIndicatorPaintModeAlways {
            get {
                return ResourceManager.GetString("DialRotationIndicatorPaintModeAlways", resourceCulture);
            }
        }
        
        public static string DialRotationIndicatorPaintModeWhenSelected {
            get {
                return ResourceManager.GetString("DialRotationIndicatorPaintModeWhenSelected", resourceCulture);
            }
        }
        
        public static string DialRotationOffset {
            get {
                return ResourceManager.GetString("DialRotationOffset", resourceCulture);
            }
        }
        
        public static string DialStartValue {
            get {
                return ResourceManager.GetString("DialStartValue", resourceCulture);
            }
        }
        
        public static string DialStepValue {
            get {
                return ResourceManager.GetString("DialStepValue", resourceCulture);
            }
        }
        
        public static string DialUpdateActionDrag {
            get {
                return ResourceManager.GetString("DialUpdateActionDrag", resourceCulture);
            }
        }
        
        public static string DialUpdateActionRelease {
            get {
                return ResourceManager.GetString("DialUpdateActionRelease", resourceCulture);
            }
        }
        
        public static string DialVariable {
            get {
                return ResourceManager.GetString("DialVariable", resourceCulture);
            }
        }
        
        public static string DialVariableReferenceString {
            get {
                return ResourceManager.GetString("DialVariableReferenceString", resourceCulture);
            }
        }
        
        public static string Diamond {
            get {
                return ResourceManager.GetString("Diamond", resourceCulture);
            }
        }
        
        public static string DimNonSelectedLayers {
            get {
                return ResourceManager.GetString("DimNonSelectedLayers", resourceCulture);
            }
        }
        
        public static string Direction {
            get {
                return ResourceManager.GetString("Direction", resourceCulture);
            }
        }
        
        public static string DirectionFromBottom {
            get {
                return ResourceManager.GetString("DirectionFromBottom", resourceCulture);
            }
        }
        
        public static string DirectionFromBottomLeft {
            get {
                return ResourceManager.GetString("DirectionFromBottomLeft", resourceCulture);
            }
        }
        
        public static string DirectionFromBottomRight {
            get {
                return ResourceManager.GetString("DirectionFromBottomRight", resourceCulture);
            }
        }
        
        public static string DirectionFromLeft {
            get {
                return ResourceManager.GetString("DirectionFromLeft", resourceCulture);
            }
        }
        
        public static string DirectionFromRight {
            get {
                return ResourceManager.GetString("DirectionFromRight", resourceCulture);
            }
        }
        
        public static string DirectionFromTop {
            get {
                return ResourceManager.GetString("DirectionFromTop", resourceCulture);
            }
        }
        
        public static string DirectionFromTopLeft {
            get {
                return ResourceManager.GetString("DirectionFromTopLeft", resourceCulture);
            }
        }
        
        public static string DirectionFromTopRight {
            get {
                return ResourceManager.GetString("DirectionFromTopRight", resourceCulture);
            }
        }
        
        public static string DisableAllSubmitTriggers {
            get {
                return ResourceManager.GetString("DisableAllSubmitTriggers", resourceCulture);
            }
        }
        
        public static string DisableAllSubmitTriggersForThisResultSlide {
            get {
                return ResourceManager.GetString("DisableAllSubmitTriggersForThisResultSlide", resourceCulture);
            }
        }
        
        public static string DisableTrigger {
            get {
                return ResourceManager.GetString("DisableTrigger", resourceCulture);
            }
        }
        
        public static string Display {
            get {
                return ResourceManager.GetString("Display", resourceCulture);
            }
        }
        
        public static string DisplayQuizResults {
            get {
                return ResourceManager.GetString("DisplayQuizResults", resourceCulture);
            }
        }
        
        public static string DistributeHorizontallyCommandText {
            get {
                return ResourceManager.GetString("DistributeHorizontallyCommandText", resourceCulture);
            }
        }
        
        public static string DistributeHorizontallyCommandTransactionName {
            get {
                return ResourceManager.GetString("DistributeHorizontallyCommandTransactionName", resourceCulture);
            }
        }
        
        public static string DistributeVerticallyCommandText {
            get {
                return ResourceManager.GetString("DistributeVerticallyCommandText", resourceCulture);
            }
        }
        
        public static string DistributeVerticallyCommandTransactionName {
            get {
                return ResourceManager.GetString("DistributeVerticallyCommandTransactionName", resourceCulture);
            }
        }
        
        public static string Division {
            get {
                return ResourceManager.GetString("Division", resourceCulture);
            }
        }
        
        public static string DontAskAgainThisUpdate {
            get {
                return ResourceManager.GetString("DontAskAgainThisUpdate", resourceCulture);
            }
        }
        
        public static string Donut {
            get {
                return ResourceManager.GetString("Donut", resourceCulture);
            }
        }
        
        public static string DoThisForTheNextConflict {
            get {
                return ResourceManager.GetString("DoThisForTheNextConflict", resourceCulture);
            }
        }
        
        public static string DoubleArrow {
            get {
                return ResourceManager.GetString("DoubleArrow", resourceCulture);
            }
        }
        
        public static string DoubleFrameBlack {
            get {
                return ResourceManager.GetString("DoubleFrameBlack", resourceCulture);
            }
        }
        
        public static string Down {
            get {
                return ResourceManager.GetString("Down", resourceCulture);
            }
        }
        
        public static string DownArrow {
            get {
                return ResourceManager.GetString("DownArrow", resourceCulture);
            }
        }
        
        public static string DragDropMediaTransactionName {
            get {
                return ResourceManager.GetString("DragDropMediaTransactionName", resourceCulture);
            }
        }
        
        public static string DragDropMenuCommandText {
            get {
                return ResourceManager.GetString("DragDropMenuCommandText", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationFree {
            get {
                return ResourceManager.GetString("DragDropSnapLocationFree", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationSnapToCenter {
            get {
                return ResourceManager.GetString("DragDropSnapLocationSnapToCenter", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationStackOffset {
            get {
                return ResourceManager.GetString("DragDropSnapLocationStackOffset", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationStackRandom {
            get {
                return ResourceManager.GetString("DragDropSnapLocationStackRandom", resourceCulture);
            }
        }
        
        public static string DragDropSnapLocationTile {
            get {
                return ResourceManager.GetString("DragDropSnapLocationTile", resourceCulture);
            }
        }
        
        public static string DraggableControlUpdateActionDrag {
            get {
                return ResourceManager.GetString("DraggableControlUpdateActionDrag", resourceCulture);
            }
        }
        
        public static string DraggableControlUpdateActionRelease {
            get {
                return ResourceManager.GetString("DraggableControlUpdateActionRelease", resourceCulture);
            }
        }
        
        public static string DragObjectProperties {
            get {
                return ResourceManager.GetString("DragObjectProperties", resourceCulture);
            }
        }
        
        public static string DragReturnMenuItemCommandText {
            get {
                return ResourceManager.GetString("DragReturnMenuItemCommandText", resourceCulture);
            }
        }
        
        public static string Drawing {
            get {
                return ResourceManager.GetString("Drawing", resourceCulture);
            }
        }
        
        public static string DropFreeMenuItemCommandText {
            get {
                return ResourceManager.GetString("DropFreeMenuItemCommandText", resourceCulture);
            }
        }
        
        public static string DropShadowRectangle {
            get {
                return ResourceManager.GetString("DropShadowRectangle", resourceCulture);
            }
        }
        
        public static string DropSnapCenterMenuItemCommandText {
            get {
                return ResourceManager.GetString("DropSnapCenterMenuItemCommandText", resourceCulture);
            }
        }
        
        public static string DropSnapOffsetMenuItemCommandText {
            get {
                return ResourceManager.GetString("DropSnapOffsetMenuItemCommandText", resourceCulture);
            }
        }
        
        public static string DropSnapRandomMenuItemCommandText {
            get {
                return ResourceManager.GetString("DropSnapRandomMenuItemCommandText", resourceCulture);
            }
        }
        
        public static string DropSnapTileMenuItemCommandText {
            get {
                return ResourceManager.GetString("DropSnapTileMenuItemCommandText", resourceCulture);
            }
        }
        
        public static string DropTargetProperties {
            get {
                return ResourceManager.GetString("DropTargetProperties", resourceCulture);
            }
        }
        
        public static System.Drawing.Bitmap DummyQuizSlideThumbnail {
            get {
                object obj = ResourceManager.GetObject("DummyQuizSlideThumbnail", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string DuplicateCommandText {
            get {
                return ResourceManager.GetString("DuplicateCommandText", resourceCulture);
            }
        }
        
        public static string DuplicateCommandToolTipTitle {
            get {
                return ResourceManager.GetString("DuplicateCommandToolTipTitle", resourceCulture);
            }
        }
        
        public static string DuplicateCommandTransactionName {
            get {
                return ResourceManager.GetString("DuplicateCommandTransactionName", resourceCulture);
            }
        }
        
        public static string DuplicateDotDotDot {
            get {
                return ResourceManager.GetString("DuplicateDotDotDot", resourceCulture);
            }
        }
        
        public static string DuplicateLayout {
            get {
                return ResourceManager.GetString("DuplicateLayout", resourceCulture);
            }
        }
        
        public static string DuplicateMaster {
            get {
                return ResourceManager.GetString("DuplicateMaster", resourceCulture);
            }
        }
        
        public static string DuplicateSelectedLayer {
            get {
                return ResourceManager.GetString("DuplicateSelectedLayer", resourceCulture);
            }
        }
        
        public static string DuplicateSlideLayer {
            get {
                return ResourceManager.GetString("DuplicateSlideLayer", resourceCulture);
            }
        }
        
        public static string DuplicateStyle {
            get {
                return ResourceManager.GetString("DuplicateStyle", resourceCulture);
            }
        }
        
        public static string DuplicateTextStyleToolTip {
            get {
                return ResourceManager.GetString("DuplicateTextStyleToolTip", resourceCulture);
            }
        }
        
        public static string Duration {
            get {
                return ResourceManager.GetString("Duration", resourceCulture);
            }
        }
        
        public static string DurationColon {
            get {
                return ResourceManager.GetString("DurationColon", resourceCulture);
            }
        }
        
        public static string DurationFormat {
            get {
                return ResourceManager.GetString("DurationFormat", resourceCulture);
            }
        }
        
        public static string EasingDirectionIn {
            get {
                return ResourceManager.GetString("EasingDirectionIn", resourceCulture);
            }
        }
        
        public static string EasingDirectionInOut {
            get {
                return ResourceManager.GetString("EasingDirectionInOut", resourceCulture);
            }
        }
        
        public static string EasingDirectionNone {
            get {
                return ResourceManager.GetString("EasingDirectionNone", resourceCulture);
            }
        }
        
        public static string EasingDirectionOut {
            get {
                return ResourceManager.GetString("EasingDirectionOut", resourceCulture);
            }
        }
        
        public static string EasingTypeBounce {
            get {
                return ResourceManager.GetString("EasingTypeBounce", resourceCulture);
            }
        }
        
        public static string EasingTypeFast {
            get {
                return ResourceManager.GetString("EasingTypeFast", resourceCulture);
            }
        }
        
        public static string EasingTypeMedium {
            get {
                return ResourceManager.GetString("EasingTypeMedium", resourceCulture);
            }
        }
        
        public static string EasingTypeSlow {
            get {
                return ResourceManager.GetString("EasingTypeSlow", resourceCulture);
            }
        }
        
        public static string EasingTypeVeryFast {
            get {
                return ResourceManager.GetString("EasingTypeVeryFast", resourceCulture);
            }
        }
        
        public static string EditAudio {
            get {
                return ResourceManager.GetString("EditAudio", resourceCulture);
            }
        }
        
        public static string EditAudioCommandText {
            get {
                return ResourceManager.GetString("EditAudioCommandText", resourceCulture);
            }
        }
        
        public static string EditCaptions {
            get {
                return ResourceManager.GetString("EditCaptions", resourceCulture);
            }
        }
        
        public static string EditCaptionsSingleLine {
            get {
                return ResourceManager.GetString("EditCaptionsSingleLine", resourceCulture);
            }
        }
        
        public static string EditCustomPaletteToolTipText {
            get {
                return ResourceManager.GetString("EditCustomPaletteToolTipText", resourceCulture);
            }
        }
        
        public static string EditDefaultLayerPropertiesToolTip {
            get {
                return ResourceManager.GetString("EditDefaultLayerPropertiesToolTip", resourceCulture);
            }
        }
        
        public static string EditDotDotDot {
            get {
                return ResourceManager.GetString("EditDotDotDot", resourceCulture);
            }
        }
        
        public static string Edited {
            get {
                return ResourceManager.GetString("Edited", resourceCulture);
            }
        }
        
        public static string EditHyperlink {
            get {
                return ResourceManager.GetString("EditHyperlink", resourceCulture);
            }
        }
        
        public static string EditHyperlinkCommandText {
            get {
                return ResourceManager.GetString("EditHyperlinkCommandText", resourceCulture);
            }
        }
    }
}
