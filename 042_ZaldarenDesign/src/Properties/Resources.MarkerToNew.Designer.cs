namespace Zaldaren.Design.Properties
{
    public partial class Resources
    {
        public static string Marker
        {
            get
            {
                return ResourceManager.GetString("Marker", resourceCulture);
            }
        }

        public static string MarkerAnimationPulse
        {
            get
            {
                return ResourceManager.GetString("MarkerAnimationPulse", resourceCulture);
            }
        }

        public static string MarkerAnimationSwirl
        {
            get
            {
                return ResourceManager.GetString("MarkerAnimationSwirl", resourceCulture);
            }
        }

        public static string MarkerClickHereForATitle
        {
            get
            {
                return ResourceManager.GetString("MarkerClickHereForATitle", resourceCulture);
            }
        }

        public static string MarkerDescription
        {
            get
            {
                return ResourceManager.GetString("MarkerDescription", resourceCulture);
            }
        }

        public static string MarkerHeightToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MarkerHeightToolTipTitle", resourceCulture);
            }
        }

        public static string MarkerIcon
        {
            get
            {
                return ResourceManager.GetString("MarkerIcon", resourceCulture);
            }
        }

        public static string MarkerWidthToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MarkerWidthToolTipTitle", resourceCulture);
            }
        }

        public static string Master
        {
            get
            {
                return ResourceManager.GetString("Master", resourceCulture);
            }
        }

        public static string MasterLayout
        {
            get
            {
                return ResourceManager.GetString("MasterLayout", resourceCulture);
            }
        }

        public static string MasterLayoutToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MasterLayoutToolTipTitle", resourceCulture);
            }
        }

        public static string MasterNewLineLayout
        {
            get
            {
                return ResourceManager.GetString("MasterNewLineLayout", resourceCulture);
            }
        }

        public static string MasterSlideXUsedByNoSlides
        {
            get
            {
                return ResourceManager.GetString("MasterSlideXUsedByNoSlides", resourceCulture);
            }
        }

        public static string MasterSlideXUsedByOneSlide
        {
            get
            {
                return ResourceManager.GetString("MasterSlideXUsedByOneSlide", resourceCulture);
            }
        }

        public static string MasterSlideXUsedXSlides
        {
            get
            {
                return ResourceManager.GetString("MasterSlideXUsedXSlides", resourceCulture);
            }
        }

        public static string MatchingDropDown
        {
            get
            {
                return ResourceManager.GetString("MatchingDropDown", resourceCulture);
            }
        }

        public static string MathExpressionDefaultTypeName
        {
            get
            {
                return ResourceManager.GetString("MathExpressionDefaultTypeName", resourceCulture);
            }
        }

        public static string MaxProjectSize
        {
            get
            {
                return ResourceManager.GetString("MaxProjectSize", resourceCulture);
            }
        }

        public static string Media
        {
            get
            {
                return ResourceManager.GetString("Media", resourceCulture);
            }
        }

        public static string MediaGalleryToolTip
        {
            get
            {
                return ResourceManager.GetString("MediaGalleryToolTip", resourceCulture);
            }
        }

        public static string MediaLibraryDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MediaLibraryDotDotDot", resourceCulture);
            }
        }

        public static string MediaNewLineGallery
        {
            get
            {
                return ResourceManager.GetString("MediaNewLineGallery", resourceCulture);
            }
        }

        public static string Menu
        {
            get
            {
                return ResourceManager.GetString("Menu", resourceCulture);
            }
        }

        public static string Menu_BG
        {
            get
            {
                return ResourceManager.GetString("Menu_BG", resourceCulture);
            }
        }

        public static string Menu_Shadow
        {
            get
            {
                return ResourceManager.GetString("Menu_Shadow", resourceCulture);
            }
        }

        public static string MenuItem
        {
            get
            {
                return ResourceManager.GetString("MenuItem", resourceCulture);
            }
        }

        public static string MenusAndControlsColon
        {
            get
            {
                return ResourceManager.GetString("MenusAndControlsColon", resourceCulture);
            }
        }

        public static string MenuSettings
        {
            get
            {
                return ResourceManager.GetString("MenuSettings", resourceCulture);
            }
        }

        public static string MergedShapePluralTriggerDescription
        {
            get
            {
                return ResourceManager.GetString("MergedShapePluralTriggerDescription", resourceCulture);
            }
        }

        public static string MergedShapeTypeName
        {
            get
            {
                return ResourceManager.GetString("MergedShapeTypeName", resourceCulture);
            }
        }

        public static string MergeShapes
        {
            get
            {
                return ResourceManager.GetString("MergeShapes", resourceCulture);
            }
        }

        public static string MergeShapesCommandText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesCommandText", resourceCulture);
            }
        }

        public static string MergeShapesCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MergeShapesCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MergeShapesExcludeCommandText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesExcludeCommandText", resourceCulture);
            }
        }

        public static string MergeShapesExcludeCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("MergeShapesExcludeCommandToolTip", resourceCulture);
            }
        }

        public static string MergeShapesFragmentCommandText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesFragmentCommandText", resourceCulture);
            }
        }

        public static string MergeShapesFragmentCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("MergeShapesFragmentCommandToolTip", resourceCulture);
            }
        }

        public static string MergeShapesIntersectCommandText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesIntersectCommandText", resourceCulture);
            }
        }

        public static string MergeShapesIntersectCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("MergeShapesIntersectCommandToolTip", resourceCulture);
            }
        }

        public static string MergeShapesRemoveStatesPromptText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesRemoveStatesPromptText", resourceCulture);
            }
        }

        public static string MergeShapesSubtractCommandText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesSubtractCommandText", resourceCulture);
            }
        }

        public static string MergeShapesSubtractCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("MergeShapesSubtractCommandToolTip", resourceCulture);
            }
        }

        public static string MergeShapesTransactioName
        {
            get
            {
                return ResourceManager.GetString("MergeShapesTransactioName", resourceCulture);
            }
        }

        public static string MergeShapesUnionCommandText
        {
            get
            {
                return ResourceManager.GetString("MergeShapesUnionCommandText", resourceCulture);
            }
        }

        public static string MergeShapesUnionCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("MergeShapesUnionCommandToolTip", resourceCulture);
            }
        }

        public static string MessageBoxButtonOverwrite
        {
            get
            {
                return ResourceManager.GetString("MessageBoxButtonOverwrite", resourceCulture);
            }
        }

        public static string MessageBoxButtonSaveACopy
        {
            get
            {
                return ResourceManager.GetString("MessageBoxButtonSaveACopy", resourceCulture);
            }
        }

        public static string MessageBoxCancelButton
        {
            get
            {
                return ResourceManager.GetString("MessageBoxCancelButton", resourceCulture);
            }
        }

        public static string MessageBoxDontSaveButton
        {
            get
            {
                return ResourceManager.GetString("MessageBoxDontSaveButton", resourceCulture);
            }
        }

        public static string MessageBoxSaveButton
        {
            get
            {
                return ResourceManager.GetString("MessageBoxSaveButton", resourceCulture);
            }
        }

        public static string Mini
        {
            get
            {
                return ResourceManager.GetString("Mini", resourceCulture);
            }
        }

        public static string Minus
        {
            get
            {
                return ResourceManager.GetString("Minus", resourceCulture);
            }
        }

        public static string MinutesLabelText
        {
            get
            {
                return ResourceManager.GetString("MinutesLabelText", resourceCulture);
            }
        }

        public static string MinutesShort
        {
            get
            {
                return ResourceManager.GetString("MinutesShort", resourceCulture);
            }
        }

        public static string MissingAOInfo
        {
            get
            {
                return ResourceManager.GetString("MissingAOInfo", resourceCulture);
            }
        }

        public static string MissingAudio
        {
            get
            {
                return ResourceManager.GetString("MissingAudio", resourceCulture);
            }
        }

        public static string MissingFolder
        {
            get
            {
                return ResourceManager.GetString("MissingFolder", resourceCulture);
            }
        }

        public static string MissingIndexHtml
        {
            get
            {
                return ResourceManager.GetString("MissingIndexHtml", resourceCulture);
            }
        }

        public static string MissingRequiredInformation
        {
            get
            {
                return ResourceManager.GetString("MissingRequiredInformation", resourceCulture);
            }
        }

        public static string MissingStateToolTipMany
        {
            get
            {
                return ResourceManager.GetString("MissingStateToolTipMany", resourceCulture);
            }
        }

        public static string MissingStateToolTipSingle
        {
            get
            {
                return ResourceManager.GetString("MissingStateToolTipSingle", resourceCulture);
            }
        }

        public static string ModerateFrameBlack
        {
            get
            {
                return ResourceManager.GetString("ModerateFrameBlack", resourceCulture);
            }
        }

        public static string ModerateFrameWhite
        {
            get
            {
                return ResourceManager.GetString("ModerateFrameWhite", resourceCulture);
            }
        }

        public static string ModernColorPickerRibbonPopupHeadingCommandToolTip
        {
            get
            {
                return ResourceManager.GetString("ModernColorPickerRibbonPopupHeadingCommandToolTip", resourceCulture);
            }
        }

        public static string ModernPlayerFeatures
        {
            get
            {
                return ResourceManager.GetString("ModernPlayerFeatures", resourceCulture);
            }
        }

        public static string ModernPlayerFeaturesMessage
        {
            get
            {
                return ResourceManager.GetString("ModernPlayerFeaturesMessage", resourceCulture);
            }
        }

        public static string ModernPlayerSingleFeatureUpgradePromptMessage
        {
            get
            {
                return ResourceManager.GetString("ModernPlayerSingleFeatureUpgradePromptMessage", resourceCulture);
            }
        }

        public static string ModifiedByPlaceholderTooltipNote
        {
            get
            {
                return ResourceManager.GetString("ModifiedByPlaceholderTooltipNote", resourceCulture);
            }
        }

        public static string ModifyDotDotDot
        {
            get
            {
                return ResourceManager.GetString("ModifyDotDotDot", resourceCulture);
            }
        }

        public static string ModifyHyperlinkStyle
        {
            get
            {
                return ResourceManager.GetString("ModifyHyperlinkStyle", resourceCulture);
            }
        }

        public static string ModifyHyperlinkTextStyleToolTip
        {
            get
            {
                return ResourceManager.GetString("ModifyHyperlinkTextStyleToolTip", resourceCulture);
            }
        }

        public static string ModifyStyle
        {
            get
            {
                return ResourceManager.GetString("ModifyStyle", resourceCulture);
            }
        }

        public static string ModifyTextStyleToolTip
        {
            get
            {
                return ResourceManager.GetString("ModifyTextStyleToolTip", resourceCulture);
            }
        }

        public static string ModifyTheme
        {
            get
            {
                return ResourceManager.GetString("ModifyTheme", resourceCulture);
            }
        }

        public static string ModifyThemeColors
        {
            get
            {
                return ResourceManager.GetString("ModifyThemeColors", resourceCulture);
            }
        }

        public static string ModifyThemeFonts
        {
            get
            {
                return ResourceManager.GetString("ModifyThemeFonts", resourceCulture);
            }
        }

        public static string ModifyThemeFontsCurrent
        {
            get
            {
                return ResourceManager.GetString("ModifyThemeFontsCurrent", resourceCulture);
            }
        }

        public static string Moon
        {
            get
            {
                return ResourceManager.GetString("Moon", resourceCulture);
            }
        }

        public static string MoreBorderColors
        {
            get
            {
                return ResourceManager.GetString("MoreBorderColors", resourceCulture);
            }
        }

        public static string MoreBorderColorsDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MoreBorderColorsDotDotDot", resourceCulture);
            }
        }

        public static string MoreCheckColors
        {
            get
            {
                return ResourceManager.GetString("MoreCheckColors", resourceCulture);
            }
        }

        public static string MoreCheckColorsDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MoreCheckColorsDotDotDot", resourceCulture);
            }
        }

        public static string MoreColorsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreColorsCommandText", resourceCulture);
            }
        }

        public static string MoreColorsCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreColorsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MoreFillColors
        {
            get
            {
                return ResourceManager.GetString("MoreFillColors", resourceCulture);
            }
        }

        public static string MoreFillColorsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreFillColorsCommandText", resourceCulture);
            }
        }

        public static string MoreFillColorsCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreFillColorsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MoreFillColorsCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("MoreFillColorsCommandTransactionName", resourceCulture);
            }
        }

        public static string MoreFillColorsDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MoreFillColorsDotDotDot", resourceCulture);
            }
        }

        public static string MoreGradientsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreGradientsCommandText", resourceCulture);
            }
        }

        public static string MoreGradientsCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreGradientsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MoreIconColors
        {
            get
            {
                return ResourceManager.GetString("MoreIconColors", resourceCulture);
            }
        }

        public static string MoreIconColorsDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MoreIconColorsDotDotDot", resourceCulture);
            }
        }

        public static string MoreLinesCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreLinesCommandText", resourceCulture);
            }
        }

        public static string MoreLinesCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreLinesCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MoreMotionPathsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreMotionPathsCommandText", resourceCulture);
            }
        }

        public static string MoreMotionPathsCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreMotionPathsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MoreOptions
        {
            get
            {
                return ResourceManager.GetString("MoreOptions", resourceCulture);
            }
        }

        public static string MoreOptionsDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MoreOptionsDotDotDot", resourceCulture);
            }
        }

        public static string MoreOutlineColorsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreOutlineColorsCommandText", resourceCulture);
            }
        }

        public static string MoreOutlineColorsCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreOutlineColorsCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MoreOutlineColorsCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("MoreOutlineColorsCommandTransactionName", resourceCulture);
            }
        }

        public static string MoreRadioColors
        {
            get
            {
                return ResourceManager.GetString("MoreRadioColors", resourceCulture);
            }
        }

        public static string MoreRadioColorsDotDotDot
        {
            get
            {
                return ResourceManager.GetString("MoreRadioColorsDotDotDot", resourceCulture);
            }
        }

        public static string MoreRotationOptionsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreRotationOptionsCommandText", resourceCulture);
            }
        }

        public static string MoreSizeOptionsCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreSizeOptionsCommandText", resourceCulture);
            }
        }

        public static string MoreTexturesCommandText
        {
            get
            {
                return ResourceManager.GetString("MoreTexturesCommandText", resourceCulture);
            }
        }

        public static string MoreTexturesCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MoreTexturesCommandToolTipTitle", resourceCulture);
            }
        }

        public static string MotionPathDirectionDown
        {
            get
            {
                return ResourceManager.GetString("MotionPathDirectionDown", resourceCulture);
            }
        }

        public static string MotionPathDirectionDownRight
        {
            get
            {
                return ResourceManager.GetString("MotionPathDirectionDownRight", resourceCulture);
            }
        }

        public static string MotionPathDirectionLeft
        {
            get
            {
                return ResourceManager.GetString("MotionPathDirectionLeft", resourceCulture);
            }
        }

        public static string MotionPathDirectionRight
        {
            get
            {
                return ResourceManager.GetString("MotionPathDirectionRight", resourceCulture);
            }
        }

        public static string MotionPathDirectionUp
        {
            get
            {
                return ResourceManager.GetString("MotionPathDirectionUp", resourceCulture);
            }
        }

        public static string MotionPathDirectionUpRight
        {
            get
            {
                return ResourceManager.GetString("MotionPathDirectionUpRight", resourceCulture);
            }
        }

        public static string MotionPathsOnX
        {
            get
            {
                return ResourceManager.GetString("MotionPathsOnX", resourceCulture);
            }
        }

        public static string MoveAndEditTrigger
        {
            get
            {
                return ResourceManager.GetString("MoveAndEditTrigger", resourceCulture);
            }
        }

        public static string MoveDown
        {
            get
            {
                return ResourceManager.GetString("MoveDown", resourceCulture);
            }
        }

        public static string MoveMarker
        {
            get
            {
                return ResourceManager.GetString("MoveMarker", resourceCulture);
            }
        }

        public static string MoveMedia
        {
            get
            {
                return ResourceManager.GetString("MoveMedia", resourceCulture);
            }
        }

        public static string MoveObject
        {
            get
            {
                return ResourceManager.GetString("MoveObject", resourceCulture);
            }
        }

        public static string MoveObjectTransactionName
        {
            get
            {
                return ResourceManager.GetString("MoveObjectTransactionName", resourceCulture);
            }
        }

        public static string MovePanel
        {
            get
            {
                return ResourceManager.GetString("MovePanel", resourceCulture);
            }
        }

        public static string MoveSlideLayersHistory
        {
            get
            {
                return ResourceManager.GetString("MoveSlideLayersHistory", resourceCulture);
            }
        }

        public static string MoveTrackDownButtonTooltip
        {
            get
            {
                return ResourceManager.GetString("MoveTrackDownButtonTooltip", resourceCulture);
            }
        }

        public static string MoveTrackUpButtonTooltip
        {
            get
            {
                return ResourceManager.GetString("MoveTrackUpButtonTooltip", resourceCulture);
            }
        }

        public static string MoveUp
        {
            get
            {
                return ResourceManager.GetString("MoveUp", resourceCulture);
            }
        }

        public static string Movie
        {
            get
            {
                return ResourceManager.GetString("Movie", resourceCulture);
            }
        }

        public static string MovieControls
        {
            get
            {
                return ResourceManager.GetString("MovieControls", resourceCulture);
            }
        }

        public static string MovieFromSite
        {
            get
            {
                return ResourceManager.GetString("MovieFromSite", resourceCulture);
            }
        }

        public static string MovieHeightToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MovieHeightToolTipTitle", resourceCulture);
            }
        }

        public static string MovieWidthToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("MovieWidthToolTipTitle", resourceCulture);
            }
        }

        public static string Multiple
        {
            get
            {
                return ResourceManager.GetString("Multiple", resourceCulture);
            }
        }

        public static string Multiply
        {
            get
            {
                return ResourceManager.GetString("Multiply", resourceCulture);
            }
        }

        public static string Mute
        {
            get
            {
                return ResourceManager.GetString("Mute", resourceCulture);
            }
        }

        public static string MuteTransactionName
        {
            get
            {
                return ResourceManager.GetString("MuteTransactionName", resourceCulture);
            }
        }

        public static string Name
        {
            get
            {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        public static string NameColon
        {
            get
            {
                return ResourceManager.GetString("NameColon", resourceCulture);
            }
        }

        public static string NameInUse
        {
            get
            {
                return ResourceManager.GetString("NameInUse", resourceCulture);
            }
        }

        public static string NameLabelText
        {
            get
            {
                return ResourceManager.GetString("NameLabelText", resourceCulture);
            }
        }

        public static string NavFlowFree
        {
            get
            {
                return ResourceManager.GetString("NavFlowFree", resourceCulture);
            }
        }

        public static string NavFlowLocked
        {
            get
            {
                return ResourceManager.GetString("NavFlowLocked", resourceCulture);
            }
        }

        public static string NavFlowRestricted
        {
            get
            {
                return ResourceManager.GetString("NavFlowRestricted", resourceCulture);
            }
        }

        public static string NeuralVoiceCalloutText
        {
            get
            {
                return ResourceManager.GetString("NeuralVoiceCalloutText", resourceCulture);
            }
        }

        public static string NeuralVoiceCalloutTitle
        {
            get
            {
                return ResourceManager.GetString("NeuralVoiceCalloutTitle", resourceCulture);
            }
        }

        public static string NeuralVoices
        {
            get
            {
                return ResourceManager.GetString("NeuralVoices", resourceCulture);
            }
        }

        public static string New10PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New10PointStarCommandText", resourceCulture);
            }
        }

        public static string New10PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New10PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New12PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New12PointStarCommandText", resourceCulture);
            }
        }

        public static string New12PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New12PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New16PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New16PointStarCommandText", resourceCulture);
            }
        }

        public static string New16PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New16PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New24PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New24PointStarCommandText", resourceCulture);
            }
        }

        public static string New24PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New24PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New32PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New32PointStarCommandText", resourceCulture);
            }
        }

        public static string New32PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New32PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New4PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New4PointStarCommandText", resourceCulture);
            }
        }

        public static string New4PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New4PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New5PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New5PointStarCommandText", resourceCulture);
            }
        }

        public static string New5PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New5PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New6PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New6PointStarCommandText", resourceCulture);
            }
        }

        public static string New6PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New6PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New7PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New7PointStarCommandText", resourceCulture);
            }
        }

        public static string New7PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New7PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string New8PointStarCommandText
        {
            get
            {
                return ResourceManager.GetString("New8PointStarCommandText", resourceCulture);
            }
        }

        public static string New8PointStarCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("New8PointStarCommandTransactionName", resourceCulture);
            }
        }

        public static string NewArcCommandText
        {
            get
            {
                return ResourceManager.GetString("NewArcCommandText", resourceCulture);
            }
        }

        public static string NewArcCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewArcCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewArcCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewArcCommandTransactionName", resourceCulture);
            }
        }

        public static string NewArrowCommandText
        {
            get
            {
                return ResourceManager.GetString("NewArrowCommandText", resourceCulture);
            }
        }

        public static string NewArrowCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewArrowCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewArrowCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewArrowCommandTransactionName", resourceCulture);
            }
        }

        public static string NewBevelCommandText
        {
            get
            {
                return ResourceManager.GetString("NewBevelCommandText", resourceCulture);
            }
        }

        public static string NewBevelCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewBevelCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewBevelCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewBevelCommandTransactionName", resourceCulture);
            }
        }

        public static string NewBlockArcCommandText
        {
            get
            {
                return ResourceManager.GetString("NewBlockArcCommandText", resourceCulture);
            }
        }

        public static string NewBlockArcCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewBlockArcCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewBlockArcCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewBlockArcCommandTransactionName", resourceCulture);
            }
        }

        public static string NewButtonCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewButtonCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewButtonCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewButtonCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCalloutCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCalloutCommandText", resourceCulture);
            }
        }

        public static string NewCalloutCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCalloutCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCalloutCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCalloutCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCanCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCanCommandText", resourceCulture);
            }
        }

        public static string NewCanCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCanCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCanCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCanCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCheckBoxCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCheckBoxCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCheckBoxStyle1CommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCheckBoxStyle1CommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCheckBoxStyle2CommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCheckBoxStyle2CommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCheckBoxStyle3CommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCheckBoxStyle3CommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCheckBoxStyle4CommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCheckBoxStyle4CommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCheckMarkShapeCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCheckMarkShapeCommandText", resourceCulture);
            }
        }

        public static string NewCheckMarkShapeCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCheckMarkShapeCommandTransactionName", resourceCulture);
            }
        }

        public static string NewChevronCommandText
        {
            get
            {
                return ResourceManager.GetString("NewChevronCommandText", resourceCulture);
            }
        }

        public static string NewChevronCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewChevronCommandTransactionName", resourceCulture);
            }
        }

        public static string NewChordCommandText
        {
            get
            {
                return ResourceManager.GetString("NewChordCommandText", resourceCulture);
            }
        }

        public static string NewChordCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewChordCommandTransactionName", resourceCulture);
            }
        }

        public static string NewClickBoxCommandText
        {
            get
            {
                return ResourceManager.GetString("NewClickBoxCommandText", resourceCulture);
            }
        }

        public static string NewClickBoxCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewClickBoxCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCloudCalloutCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCloudCalloutCommandText", resourceCulture);
            }
        }

        public static string NewCloudCalloutCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCloudCalloutCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCloudCalloutNoPointerCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCloudCalloutNoPointerCommandText", resourceCulture);
            }
        }

        public static string NewCloudCalloutNoPointerCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCloudCalloutNoPointerCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCommandText", resourceCulture);
            }
        }

        public static string NewCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCrossCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCrossCommandText", resourceCulture);
            }
        }

        public static string NewCrossCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCrossCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCrossCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCrossCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCubeCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCubeCommandText", resourceCulture);
            }
        }

        public static string NewCubeCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCubeCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCubeCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCubeCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCurveCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCurveCommandText", resourceCulture);
            }
        }

        public static string NewCurveCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("NewCurveCommandToolTipTitle", resourceCulture);
            }
        }

        public static string NewCurveCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("NewCurveCommandTransactionName", resourceCulture);
            }
        }

        public static string NewCustomMotionPathCommandText
        {
            get
            {
                return ResourceManager.GetString("NewCustomMotionPathCommandText", resourceCulture);
            }
        }
    }
}
