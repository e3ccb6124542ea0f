namespace Zaldaren.Design.Properties {
    
    
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    public partial class Resources {

        public static string ResponsivePlaybackPhoneOrientation {
            get {
                return ResourceManager.GetString("ResponsivePlaybackPhoneOrientation", resourceCulture);
            }
        }

        public static string ResponsivePlaybackTabletOrientation {
            get {
                return ResourceManager.GetString("ResponsivePlaybackTabletOrientation", resourceCulture);
            }
        }

        public static string RibbonParagraphDecreaseIndentCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphDecreaseIndentCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphDecreaseIndentCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphDecreaseIndentCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphFullJustifyCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphFullJustifyCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphFullJustifyCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphFullJustifyCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphIncreaseIndentCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphIncreaseIndentCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphIncreaseIndentCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphIncreaseIndentCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphLeftJustifyCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphLeftJustifyCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphLeftJustifyCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphLeftJustifyCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphLeftToRightCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphLeftToRightCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphLeftToRightCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphLeftToRightCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphLineSpacingCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphLineSpacingCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphNumberingCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphNumberingCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphNumberingCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphNumberingCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphRightJustifyCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphRightJustifyCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphRightJustifyCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphRightJustifyCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonParagraphRightToLeftCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonParagraphRightToLeftCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonParagraphRightToLeftCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonParagraphRightToLeftCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonPasteCommandText {
            get {
                return ResourceManager.GetString("RibbonPasteCommandText", resourceCulture);
            }
        }

        public static string RibbonPlayerTemplateManagerCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonPlayerTemplateManagerCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonQuickStylesCommandText {
            get {
                return ResourceManager.GetString("RibbonQuickStylesCommandText", resourceCulture);
            }
        }

        public static string RibbonQuickStylesCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonQuickStylesCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonQuickStylesCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonQuickStylesCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonQuizCommandText {
            get {
                return ResourceManager.GetString("RibbonQuizCommandText", resourceCulture);
            }
        }

        public static string RibbonResetSlideCommandText {
            get {
                return ResourceManager.GetString("RibbonResetSlideCommandText", resourceCulture);
            }
        }

        public static string RibbonSaveAndReturnCommandText {
            get {
                return ResourceManager.GetString("RibbonSaveAndReturnCommandText", resourceCulture);
            }
        }

        public static string RibbonSaveAndReturnCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonSaveAndReturnCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShadowOptionsCommandText {
            get {
                return ResourceManager.GetString("RibbonShadowOptionsCommandText", resourceCulture);
            }
        }

        public static string RibbonShadowOptionsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShadowOptionsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEffectsCommandText {
            get {
                return ResourceManager.GetString("RibbonShapeEffectsCommandText", resourceCulture);
            }
        }

        public static string RibbonShapeEffectsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEffectsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEmphasisAnimationText {
            get {
                return ResourceManager.GetString("RibbonShapeEmphasisAnimationText", resourceCulture);
            }
        }

        public static string RibbonShapeEmphasisAnimationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEmphasisAnimationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEmphasisDeleteToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEmphasisDeleteToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEmphasisDurationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEmphasisDurationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEmphasisOptionsText {
            get {
                return ResourceManager.GetString("RibbonShapeEmphasisOptionsText", resourceCulture);
            }
        }

        public static string RibbonShapeEmphasisOptionsToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEmphasisOptionsToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEntranceAnimationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEntranceAnimationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEntranceDurationText {
            get {
                return ResourceManager.GetString("RibbonShapeEntranceDurationText", resourceCulture);
            }
        }

        public static string RibbonShapeEntranceDurationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEntranceDurationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeEntranceOptionsText {
            get {
                return ResourceManager.GetString("RibbonShapeEntranceOptionsText", resourceCulture);
            }
        }

        public static string RibbonShapeEntranceOptionsToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeEntranceOptionsToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeExitAnimationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeExitAnimationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeExitDurationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeExitDurationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeExitOptionsToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeExitOptionsToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeFillCommandText {
            get {
                return ResourceManager.GetString("RibbonShapeFillCommandText", resourceCulture);
            }
        }

        public static string RibbonShapeFillCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeFillCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeFillCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonShapeFillCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonShapeMotionPathAnimationText {
            get {
                return ResourceManager.GetString("RibbonShapeMotionPathAnimationText", resourceCulture);
            }
        }

        public static string RibbonShapeMotionPathAnimationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeMotionPathAnimationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeMotionPathDurationToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeMotionPathDurationToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeMotionPathNameText {
            get {
                return ResourceManager.GetString("RibbonShapeMotionPathNameText", resourceCulture);
            }
        }

        public static string RibbonShapeMotionPathNameToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeMotionPathNameToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeMotionPathOptionsText {
            get {
                return ResourceManager.GetString("RibbonShapeMotionPathOptionsText", resourceCulture);
            }
        }

        public static string RibbonShapeOutlineCommandText {
            get {
                return ResourceManager.GetString("RibbonShapeOutlineCommandText", resourceCulture);
            }
        }

        public static string RibbonShapeOutlineCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonShapeOutlineCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonShapeOutlineCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonShapeOutlineCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonShowVideoControlsText {
            get {
                return ResourceManager.GetString("RibbonShowVideoControlsText", resourceCulture);
            }
        }

        public static string RibbonShowVideoControlsToolTip {
            get {
                return ResourceManager.GetString("RibbonShowVideoControlsToolTip", resourceCulture);
            }
        }

        public static string RibbonSpellingCommandText {
            get {
                return ResourceManager.GetString("RibbonSpellingCommandText", resourceCulture);
            }
        }

        public static string RibbonTabAnimationsCommandText {
            get {
                return ResourceManager.GetString("RibbonTabAnimationsCommandText", resourceCulture);
            }
        }

        public static string RibbonTabHomeCommandText {
            get {
                return ResourceManager.GetString("RibbonTabHomeCommandText", resourceCulture);
            }
        }

        public static string RibbonTabTransitionsCommandText {
            get {
                return ResourceManager.GetString("RibbonTabTransitionsCommandText", resourceCulture);
            }
        }

        public static string RibbonTextDirectionCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RibbonTextDirectionCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RibbonTextEntryCommandText {
            get {
                return ResourceManager.GetString("RibbonTextEntryCommandText", resourceCulture);
            }
        }

        public static string RibbonTransitionApplyToAllText {
            get {
                return ResourceManager.GetString("RibbonTransitionApplyToAllText", resourceCulture);
            }
        }

        public static string RibbonTransitionDurationText {
            get {
                return ResourceManager.GetString("RibbonTransitionDurationText", resourceCulture);
            }
        }

        public static string RibbonTransitionEffectOptionsCommandText {
            get {
                return ResourceManager.GetString("RibbonTransitionEffectOptionsCommandText", resourceCulture);
            }
        }

        public static string RibbonTransitionSoundText {
            get {
                return ResourceManager.GetString("RibbonTransitionSoundText", resourceCulture);
            }
        }

        public static string RibbonVideoCompressionAutomaticText {
            get {
                return ResourceManager.GetString("RibbonVideoCompressionAutomaticText", resourceCulture);
            }
        }

        public static string RibbonVideoCompressionNoneText {
            get {
                return ResourceManager.GetString("RibbonVideoCompressionNoneText", resourceCulture);
            }
        }

        public static string RibbonVideoControlsBelowText {
            get {
                return ResourceManager.GetString("RibbonVideoControlsBelowText", resourceCulture);
            }
        }

        public static string RibbonVideoControlsNoneText {
            get {
                return ResourceManager.GetString("RibbonVideoControlsNoneText", resourceCulture);
            }
        }

        public static string RibbonVideoControlsShowNoneText {
            get {
                return ResourceManager.GetString("RibbonVideoControlsShowNoneText", resourceCulture);
            }
        }

        public static string RibbonVideoEncodingToolTip {
            get {
                return ResourceManager.GetString("RibbonVideoEncodingToolTip", resourceCulture);
            }
        }

        public static string RibbonWebObjectDisplayInNewBrowserCommandText {
            get {
                return ResourceManager.GetString("RibbonWebObjectDisplayInNewBrowserCommandText", resourceCulture);
            }
        }

        public static string RibbonWebObjectDisplayInNewBrowserCommandToolTip {
            get {
                return ResourceManager.GetString("RibbonWebObjectDisplayInNewBrowserCommandToolTip", resourceCulture);
            }
        }

        public static string RibbonWebObjectGroupCommandText {
            get {
                return ResourceManager.GetString("RibbonWebObjectGroupCommandText", resourceCulture);
            }
        }

        public static string RibbonWebObjectHideBrowserControlsCommandText {
            get {
                return ResourceManager.GetString("RibbonWebObjectHideBrowserControlsCommandText", resourceCulture);
            }
        }

        public static string RibbonWebObjectHideBrowserControlsCommandToolTip {
            get {
                return ResourceManager.GetString("RibbonWebObjectHideBrowserControlsCommandToolTip", resourceCulture);
            }
        }

        public static string RibbonWebObjectLoadAutomaticallyCommandText {
            get {
                return ResourceManager.GetString("RibbonWebObjectLoadAutomaticallyCommandText", resourceCulture);
            }
        }

        public static string RibbonWebObjectLoadAutomaticallyCommandToolTip {
            get {
                return ResourceManager.GetString("RibbonWebObjectLoadAutomaticallyCommandToolTip", resourceCulture);
            }
        }

        public static string RibbonWebObjectScaleToFitSlideCommandText {
            get {
                return ResourceManager.GetString("RibbonWebObjectScaleToFitSlideCommandText", resourceCulture);
            }
        }

        public static string RibbonWebObjectScaleToFitSlideCommandTooltip {
            get {
                return ResourceManager.GetString("RibbonWebObjectScaleToFitSlideCommandTooltip", resourceCulture);
            }
        }

        public static string RibbonWebObjectWindowSizeCommandText {
            get {
                return ResourceManager.GetString("RibbonWebObjectWindowSizeCommandText", resourceCulture);
            }
        }

        public static string RibbonWebObjectWindowSizeCommandToolTip {
            get {
                return ResourceManager.GetString("RibbonWebObjectWindowSizeCommandToolTip", resourceCulture);
            }
        }

        public static string RibbonWidgetActionsCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetActionsCommandText", resourceCulture);
            }
        }

        public static string RibbonWidgetEditDataCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetEditDataCommandText", resourceCulture);
            }
        }

        public static string RibbonWidgetGroupCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetGroupCommandText", resourceCulture);
            }
        }

        public static string RibbonWidgetResetDataCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetResetDataCommandText", resourceCulture);
            }
        }

        public static string RibbonWidgetResetDataCommandTransactionName {
            get {
                return ResourceManager.GetString("RibbonWidgetResetDataCommandTransactionName", resourceCulture);
            }
        }

        public static string RibbonWidgetRotateCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetRotateCommandText", resourceCulture);
            }
        }

        public static string RibbonWidgetSaveAsTemplateCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetSaveAsTemplateCommandText", resourceCulture);
            }
        }

        public static string RibbonWidgetTimelinePaneCommandText {
            get {
                return ResourceManager.GetString("RibbonWidgetTimelinePaneCommandText", resourceCulture);
            }
        }

        public static string RightArrow {
            get {
                return ResourceManager.GetString("RightArrow", resourceCulture);
            }
        }

        public static string RighttoLeft {
            get {
                return ResourceManager.GetString("RighttoLeft", resourceCulture);
            }
        }

        public static string RightTriangle {
            get {
                return ResourceManager.GetString("RightTriangle", resourceCulture);
            }
        }

        public static string RootFileCommandText {
            get {
                return ResourceManager.GetString("RootFileCommandText", resourceCulture);
            }
        }

        public static string RootFileCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RootFileCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RootHelpCommandText {
            get {
                return ResourceManager.GetString("RootHelpCommandText", resourceCulture);
            }
        }

        public static string RootHelpCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RootHelpCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RootInsertCommandText {
            get {
                return ResourceManager.GetString("RootInsertCommandText", resourceCulture);
            }
        }

        public static string RootPictureCommandText {
            get {
                return ResourceManager.GetString("RootPictureCommandText", resourceCulture);
            }
        }

        public static string RootPictureCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RootPictureCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RootToolsCommandText {
            get {
                return ResourceManager.GetString("RootToolsCommandText", resourceCulture);
            }
        }

        public static string RootToolsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("RootToolsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string RootViewCommandText {
            get {
                return ResourceManager.GetString("RootViewCommandText", resourceCulture);
            }
        }

        public static string RootZoomCommandText {
            get {
                return ResourceManager.GetString("RootZoomCommandText", resourceCulture);
            }
        }

        public static string Rotate {
            get {
                return ResourceManager.GetString("Rotate", resourceCulture);
            }
        }

        public static string RotateAnimationName {
            get {
                return ResourceManager.GetString("RotateAnimationName", resourceCulture);
            }
        }

        public static string RotateCommandText {
            get {
                return ResourceManager.GetString("RotateCommandText", resourceCulture);
            }
        }

        public static string RotateLeftCommandText {
            get {
                return ResourceManager.GetString("RotateLeftCommandText", resourceCulture);
            }
        }

        public static string RotateNewLine {
            get {
                return ResourceManager.GetString("RotateNewLine", resourceCulture);
            }
        }

        public static string RotateNinety {
            get {
                return ResourceManager.GetString("RotateNinety", resourceCulture);
            }
        }

        public static string RotateObject {
            get {
                return ResourceManager.GetString("RotateObject", resourceCulture);
            }
        }

        public static string RotateObjectTransactionName {
            get {
                return ResourceManager.GetString("RotateObjectTransactionName", resourceCulture);
            }
        }

        public static string RotateRightCommandText {
            get {
                return ResourceManager.GetString("RotateRightCommandText", resourceCulture);
            }
        }

        public static string RotateTwoSeventy {
            get {
                return ResourceManager.GetString("RotateTwoSeventy", resourceCulture);
            }
        }

        public static string RotateWithShape {
            get {
                return ResourceManager.GetString("RotateWithShape", resourceCulture);
            }
        }

        public static string Rotation {
            get {
                return ResourceManager.GetString("Rotation", resourceCulture);
            }
        }

        public static string RotationColon {
            get {
                return ResourceManager.GetString("RotationColon", resourceCulture);
            }
        }

        public static string Round {
            get {
                return ResourceManager.GetString("Round", resourceCulture);
            }
        }

        public static string RoundDiagonalCorner {
            get {
                return ResourceManager.GetString("RoundDiagonalCorner", resourceCulture);
            }
        }

        public static string RoundedCornerRadiusAdornerFormatString {
            get {
                return ResourceManager.GetString("RoundedCornerRadiusAdornerFormatString", resourceCulture);
            }
        }

        public static string RoundedCornerRadiusPercentageAdornerFormatString {
            get {
                return ResourceManager.GetString("RoundedCornerRadiusPercentageAdornerFormatString", resourceCulture);
            }
        }

        public static string RoundedCornersCommandToolTip {
            get {
                return ResourceManager.GetString("RoundedCornersCommandToolTip", resourceCulture);
            }
        }

        public static string RoundedCornersIndeterminateText {
            get {
                return ResourceManager.GetString("RoundedCornersIndeterminateText", resourceCulture);
            }
        }

        public static string RoundedCornersLinkRadii {
            get {
                return ResourceManager.GetString("RoundedCornersLinkRadii", resourceCulture);
            }
        }

        public static string RoundedCornersOptionsResetLink {
            get {
                return ResourceManager.GetString("RoundedCornersOptionsResetLink", resourceCulture);
            }
        }

        public static string RoundedCornersTransactionName {
            get {
                return ResourceManager.GetString("RoundedCornersTransactionName", resourceCulture);
            }
        }

        public static string RoundedCornersUnlinkRadii {
            get {
                return ResourceManager.GetString("RoundedCornersUnlinkRadii", resourceCulture);
            }
        }

        public static string RoundedRectangularCallout {
            get {
                return ResourceManager.GetString("RoundedRectangularCallout", resourceCulture);
            }
        }

        public static string RoundedRectangularCalloutShape {
            get {
                return ResourceManager.GetString("RoundedRectangularCalloutShape", resourceCulture);
            }
        }

        public static string RoundSameSideCornerShape {
            get {
                return ResourceManager.GetString("RoundSameSideCornerShape", resourceCulture);
            }
        }

        public static string RoundSingleCornerShape {
            get {
                return ResourceManager.GetString("RoundSingleCornerShape", resourceCulture);
            }
        }

        public static string Ruler {
            get {
                return ResourceManager.GetString("Ruler", resourceCulture);
            }
        }

        public static string RulerCommandText {
            get {
                return ResourceManager.GetString("RulerCommandText", resourceCulture);
            }
        }

        public static string SaveAndClose {
            get {
                return ResourceManager.GetString("SaveAndClose", resourceCulture);
            }
        }

        public static string SaveAndCloseNewLine {
            get {
                return ResourceManager.GetString("SaveAndCloseNewLine", resourceCulture);
            }
        }

        public static string SaveAndCloseThreeSixtyDegreeMediaToolTip {
            get {
                return ResourceManager.GetString("SaveAndCloseThreeSixtyDegreeMediaToolTip", resourceCulture);
            }
        }

        public static string SaveAndReturnItemCommandText {
            get {
                return ResourceManager.GetString("SaveAndReturnItemCommandText", resourceCulture);
            }
        }

        public static string SaveArchive {
            get {
                return ResourceManager.GetString("SaveArchive", resourceCulture);
            }
        }

        public static string SaveAsCommandText {
            get {
                return ResourceManager.GetString("SaveAsCommandText", resourceCulture);
            }
        }

        public static string SaveAsCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SaveAsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string SaveAsCopyFileNameFormat {
            get {
                return ResourceManager.GetString("SaveAsCopyFileNameFormat", resourceCulture);
            }
        }

        public static string SaveAsDotDotDot {
            get {
                return ResourceManager.GetString("SaveAsDotDotDot", resourceCulture);
            }
        }

        public static string SaveAsItemCommandText {
            get {
                return ResourceManager.GetString("SaveAsItemCommandText", resourceCulture);
            }
        }

        public static string SaveAsPictureCommandText {
            get {
                return ResourceManager.GetString("SaveAsPictureCommandText", resourceCulture);
            }
        }

        public static string SaveAsPictureDialogTitle {
            get {
                return ResourceManager.GetString("SaveAsPictureDialogTitle", resourceCulture);
            }
        }

        public static string SaveAsPictureFileNameDefault {
            get {
                return ResourceManager.GetString("SaveAsPictureFileNameDefault", resourceCulture);
            }
        }

        public static string SaveAsWidgetTemplateDialogTitle {
            get {
                return ResourceManager.GetString("SaveAsWidgetTemplateDialogTitle", resourceCulture);
            }
        }

        public static string SaveCommandText {
            get {
                return ResourceManager.GetString("SaveCommandText", resourceCulture);
            }
        }

        public static string SaveCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SaveCommandToolTipTitle", resourceCulture);
            }
        }

        public static string SaveConfirmation {
            get {
                return ResourceManager.GetString("SaveConfirmation", resourceCulture);
            }
        }

        public static string SaveCurrentThemeDialogTitle {
            get {
                return ResourceManager.GetString("SaveCurrentThemeDialogTitle", resourceCulture);
            }
        }

        public static string SaveCurrentThemeDotDotDot {
            get {
                return ResourceManager.GetString("SaveCurrentThemeDotDotDot", resourceCulture);
            }
        }

        public static string SaveCurrentThemeToolTipTitle {
            get {
                return ResourceManager.GetString("SaveCurrentThemeToolTipTitle", resourceCulture);
            }
        }

        public static string SaveDotDotDot {
            get {
                return ResourceManager.GetString("SaveDotDotDot", resourceCulture);
            }
        }

        public static string SaveFailedIoException {
            get {
                return ResourceManager.GetString("SaveFailedIoException", resourceCulture);
            }
        }

        public static string SaveItemCommandText {
            get {
                return ResourceManager.GetString("SaveItemCommandText", resourceCulture);
            }
        }

        public static string SaveItemCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SaveItemCommandToolTipTitle", resourceCulture);
            }
        }

        public static string SaveLabelsFile {
            get {
                return ResourceManager.GetString("SaveLabelsFile", resourceCulture);
            }
        }

        public static string SaveProjectColorsToolTipText {
            get {
                return ResourceManager.GetString("SaveProjectColorsToolTipText", resourceCulture);
            }
        }

        public static string SaveSourceAs {
            get {
                return ResourceManager.GetString("SaveSourceAs", resourceCulture);
            }
        }

        public static string SaveThemeCommandText {
            get {
                return ResourceManager.GetString("SaveThemeCommandText", resourceCulture);
            }
        }

        public static string SaveThemeCommandToolTipTitle {
            get {
                return ResourceManager.GetString("SaveThemeCommandToolTipTitle", resourceCulture);
            }
        }

        public static string SaveTranslationAs {
            get {
                return ResourceManager.GetString("SaveTranslationAs", resourceCulture);
            }
        }

        public static string ScaleTextTransactionName {
            get {
                return ResourceManager.GetString("ScaleTextTransactionName", resourceCulture);
            }
        }

        public static string ScaleToFitSlideTransactionName {
            get {
                return ResourceManager.GetString("ScaleToFitSlideTransactionName", resourceCulture);
            }
        }

        public static string Scene {
            get {
                return ResourceManager.GetString("Scene", resourceCulture);
            }
        }

        public static string SceneGroupCommandText {
            get {
                return ResourceManager.GetString("SceneGroupCommandText", resourceCulture);
            }
        }

        public static string SceneName {
            get {
                return ResourceManager.GetString("SceneName", resourceCulture);
            }
        }

        public static string SceneNameChange {
            get {
                return ResourceManager.GetString("SceneNameChange", resourceCulture);
            }
        }

        public static string SceneNumber {
            get {
                return ResourceManager.GetString("SceneNumber", resourceCulture);
            }
        }

        public static string SceneXofY {
            get {
                return ResourceManager.GetString("SceneXofY", resourceCulture);
            }
        }

        public static string SceneXSlideX {
            get {
                return ResourceManager.GetString("SceneXSlideX", resourceCulture);
            }
        }

        public static string Scorm1_2 {
            get {
                return ResourceManager.GetString("Scorm1_2", resourceCulture);
            }
        }

        public static string Scorm2004 {
            get {
                return ResourceManager.GetString("Scorm2004", resourceCulture);
            }
        }

        public static string ScratchContentPublisherCopyingFinalOutput {
            get {
                return ResourceManager.GetString("ScratchContentPublisherCopyingFinalOutput", resourceCulture);
            }
        }

        public static string Scribble {
            get {
                return ResourceManager.GetString("Scribble", resourceCulture);
            }
        }

        public static string ScribbleMotionPath {
            get {
                return ResourceManager.GetString("ScribbleMotionPath", resourceCulture);
            }
        }

        public static string Scroll {
            get {
                return ResourceManager.GetString("Scroll", resourceCulture);
            }
        }

        public static string ScrollArea_BG {
            get {
                return ResourceManager.GetString("ScrollArea_BG", resourceCulture);
            }
        }

        public static string ScrollArea_Border {
            get {
                return ResourceManager.GetString("ScrollArea_Border", resourceCulture);
            }
        }

        public static string ScrollArea_ButtonBG {
            get {
                return ResourceManager.GetString("ScrollArea_ButtonBG", resourceCulture);
            }
        }

        public static string ScrollArea_ButtonBorder {
            get {
                return ResourceManager.GetString("ScrollArea_ButtonBorder", resourceCulture);
            }
        }

        public static string ScrollArea_ButtonInner {
            get {
                return ResourceManager.GetString("ScrollArea_ButtonInner", resourceCulture);
            }
        }

        public static string ScrollArea_DetailA {
            get {
                return ResourceManager.GetString("ScrollArea_DetailA", resourceCulture);
            }
        }

        public static string ScrollArea_DetailB {
            get {
                return ResourceManager.GetString("ScrollArea_DetailB", resourceCulture);
            }
        }

        public static string ScrollArea_Icons {
            get {
                return ResourceManager.GetString("ScrollArea_Icons", resourceCulture);
            }
        }

        public static string ScrollArea_Shadow {
            get {
                return ResourceManager.GetString("ScrollArea_Shadow", resourceCulture);
            }
        }

        public static string ScrollingPanel {
            get {
                return ResourceManager.GetString("ScrollingPanel", resourceCulture);
            }
        }

        public static string SearchInput_BG {
            get {
                return ResourceManager.GetString("SearchInput_BG", resourceCulture);
            }
        }

        public static string SearchInput_BGActive {
            get {
                return ResourceManager.GetString("SearchInput_BGActive", resourceCulture);
            }
        }

        public static string SearchInput_Border {
            get {
                return ResourceManager.GetString("SearchInput_Border", resourceCulture);
            }
        }

        public static string SearchInput_ButtonHover {
            get {
                return ResourceManager.GetString("SearchInput_ButtonHover", resourceCulture);
            }
        }

        public static string SearchInput_HoverGlow {
            get {
                return ResourceManager.GetString("SearchInput_HoverGlow", resourceCulture);
            }
        }
    }
}
