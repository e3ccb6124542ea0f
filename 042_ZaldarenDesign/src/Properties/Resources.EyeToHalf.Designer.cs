namespace Zaldaren.Design.Properties
{
    public partial class Resources
    {
        public static string EyeDropperLineToolTip
        {
            get
            {
                return ResourceManager.GetString("EyeDropperLineToolTip", resourceCulture);
            }
        }
        public static string EyeDropperLineTransactionName
        {
            get
            {
                return ResourceManager.GetString("EyeDropperLineTransactionName", resourceCulture);
            }
        }
        public static string EyeDropperPictogramColorToolTip1
        {
            get
            {
                return ResourceManager.GetString("EyeDropperPictogramColorToolTip1", resourceCulture);
            }
        }
        public static string EyeDropperPictogramColorTransactionName
        {
            get
            {
                return ResourceManager.GetString("EyeDropperPictogramColorTransactionName", resourceCulture);
            }
        }
        public static string EyeDropperRadioButtonColorToolTip
        {
            get
            {
                return ResourceManager.GetString("EyeDropperRadioButtonColorToolTip", resourceCulture);
            }
        }
        public static string EyeDropperRadioButtonColorTransactionName
        {
            get
            {
                return ResourceManager.GetString("EyeDropperRadioButtonColorTransactionName", resourceCulture);
            }
        }
        public static string EyeDropperRadioButtonFillToolTip
        {
            get
            {
                return ResourceManager.GetString("EyeDropperRadioButtonFillToolTip", resourceCulture);
            }
        }
        public static string EyeDropperRadioButtonFillTransactionName
        {
            get
            {
                return ResourceManager.GetString("EyeDropperRadioButtonFillTransactionName", resourceCulture);
            }
        }
        public static string EyeDropperRadioButtonOutlineToolTip
        {
            get
            {
                return ResourceManager.GetString("EyeDropperRadioButtonOutlineToolTip", resourceCulture);
            }
        }
        public static string EyeDropperRadioButtonOutlineTransactionName
        {
            get
            {
                return ResourceManager.GetString("EyeDropperRadioButtonOutlineTransactionName", resourceCulture);
            }
        }
        public static string EyeDropperText
        {
            get
            {
                return ResourceManager.GetString("EyeDropperText", resourceCulture);
            }
        }
        public static string EyeDropperTooltipText
        {
            get
            {
                return ResourceManager.GetString("EyeDropperTooltipText", resourceCulture);
            }
        }
        public static string Face
        {
            get
            {
                return ResourceManager.GetString("Face", resourceCulture);
            }
        }
        public static string FadeOptionSmoothly
        {
            get
            {
                return ResourceManager.GetString("FadeOptionSmoothly", resourceCulture);
            }
        }
        public static string FadeOptionThroughBlack
        {
            get
            {
                return ResourceManager.GetString("FadeOptionThroughBlack", resourceCulture);
            }
        }
        public static string FailedToImportThreeSixtyDegreeImage
        {
            get
            {
                return ResourceManager.GetString("FailedToImportThreeSixtyDegreeImage", resourceCulture);
            }
        }
        public static byte[] FailSvg
        {
            get
            {
                return ((byte[])(ResourceManager.GetObject("FailSvg", resourceCulture)));
            }
        }
        public static string FeaturesTabDescription
        {
            get
            {
                return ResourceManager.GetString("FeaturesTabDescription", resourceCulture);
            }
        }
        public static string FeaturesTabName
        {
            get
            {
                return ResourceManager.GetString("FeaturesTabName", resourceCulture);
            }
        }
        public static string Feedback
        {
            get
            {
                return ResourceManager.GetString("Feedback", resourceCulture);
            }
        }
        public static string FeedbackMaster
        {
            get
            {
                return ResourceManager.GetString("FeedbackMaster", resourceCulture);
            }
        }
        public static string FeedbackTypeByAnswer
        {
            get
            {
                return ResourceManager.GetString("FeedbackTypeByAnswer", resourceCulture);
            }
        }
        public static string FeedbackTypeByQuestion
        {
            get
            {
                return ResourceManager.GetString("FeedbackTypeByQuestion", resourceCulture);
            }
        }
        public static string Female
        {
            get
            {
                return ResourceManager.GetString("Female", resourceCulture);
            }
        }
        public static string FileDoesNotExist
        {
            get
            {
                return ResourceManager.GetString("FileDoesNotExist", resourceCulture);
            }
        }
        public static string FileNamePlusOriginal
        {
            get
            {
                return ResourceManager.GetString("FileNamePlusOriginal", resourceCulture);
            }
        }
        public static string FileOrUrl
        {
            get
            {
                return ResourceManager.GetString("FileOrUrl", resourceCulture);
            }
        }
        public static string FilePathsCannotContainTheseChars
        {
            get
            {
                return ResourceManager.GetString("FilePathsCannotContainTheseChars", resourceCulture);
            }
        }
        public static string Fill
        {
            get
            {
                return ResourceManager.GetString("Fill", resourceCulture);
            }
        }
        public static string FilledRoundBulletToolTip
        {
            get
            {
                return ResourceManager.GetString("FilledRoundBulletToolTip", resourceCulture);
            }
        }
        public static string FilledSquareBulletToolTip
        {
            get
            {
                return ResourceManager.GetString("FilledSquareBulletToolTip", resourceCulture);
            }
        }
        public static string FillEffect
        {
            get
            {
                return ResourceManager.GetString("FillEffect", resourceCulture);
            }
        }
        public static string FillEffects
        {
            get
            {
                return ResourceManager.GetString("FillEffects", resourceCulture);
            }
        }
        public static string FinalAssessment
        {
            get
            {
                return ResourceManager.GetString("FinalAssessment", resourceCulture);
            }
        }
        public static string FinalAssessmentNewLine
        {
            get
            {
                return ResourceManager.GetString("FinalAssessmentNewLine", resourceCulture);
            }
        }
        public static string FinalAssessmentToolTip
        {
            get
            {
                return ResourceManager.GetString("FinalAssessmentToolTip", resourceCulture);
            }
        }
        public static string FindAndReplaceTooltip
        {
            get
            {
                return ResourceManager.GetString("FindAndReplaceTooltip", resourceCulture);
            }
        }
        public static string FindCommandText
        {
            get
            {
                return ResourceManager.GetString("FindCommandText", resourceCulture);
            }
        }
        public static string FindCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("FindCommandToolTipTitle", resourceCulture);
            }
        }
        public static string FindReplace
        {
            get
            {
                return ResourceManager.GetString("FindReplace", resourceCulture);
            }
        }
        public static string FindText
        {
            get
            {
                return ResourceManager.GetString("FindText", resourceCulture);
            }
        }
        public static string Finish
        {
            get
            {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        public static string FirstSelectedOptionGetsReported
        {
            get
            {
                return ResourceManager.GetString("FirstSelectedOptionGetsReported", resourceCulture);
            }
        }
        public static string FirstSelectedOptionGetsReportedToLmsLrs
        {
            get
            {
                return ResourceManager.GetString("FirstSelectedOptionGetsReportedToLmsLrs", resourceCulture);
            }
        }
        public static string FirstSlide
        {
            get
            {
                return ResourceManager.GetString("FirstSlide", resourceCulture);
            }
        }
        public static string FitTimelineToLongestCommandText
        {
            get
            {
                return ResourceManager.GetString("FitTimelineToLongestCommandText", resourceCulture);
            }
        }
        public static string FitTimelineToLongestTransactionName
        {
            get
            {
                return ResourceManager.GetString("FitTimelineToLongestTransactionName", resourceCulture);
            }
        }
        public static string FitToWindow
        {
            get
            {
                return ResourceManager.GetString("FitToWindow", resourceCulture);
            }
        }
        public static System.Drawing.Bitmap fixedsize
        {
            get
            {
                object obj = ResourceManager.GetObject("fixedsize", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static System.Drawing.Bitmap fixedsize_preview
        {
            get
            {
                object obj = ResourceManager.GetObject("fixedsize_preview", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        public static string Flash
        {
            get
            {
                return ResourceManager.GetString("Flash", resourceCulture);
            }
        }
        public static string FlashAnimationName
        {
            get
            {
                return ResourceManager.GetString("FlashAnimationName", resourceCulture);
            }
        }
        public static string FlashPreviewNotAvailable
        {
            get
            {
                return ResourceManager.GetString("FlashPreviewNotAvailable", resourceCulture);
            }
        }
        public static string FlashVideoPropertiesDotDotDot
        {
            get
            {
                return ResourceManager.GetString("FlashVideoPropertiesDotDotDot", resourceCulture);
            }
        }
        public static string FlashWarning
        {
            get
            {
                return ResourceManager.GetString("FlashWarning", resourceCulture);
            }
        }
        public static string FlipHorizontalCommandText
        {
            get
            {
                return ResourceManager.GetString("FlipHorizontalCommandText", resourceCulture);
            }
        }
        public static string FlipObject
        {
            get
            {
                return ResourceManager.GetString("FlipObject", resourceCulture);
            }
        }
        public static string FlipObjectTransactionName
        {
            get
            {
                return ResourceManager.GetString("FlipObjectTransactionName", resourceCulture);
            }
        }
        public static string FlipVerticalCommandText
        {
            get
            {
                return ResourceManager.GetString("FlipVerticalCommandText", resourceCulture);
            }
        }
        public static string FloatAmount
        {
            get
            {
                return ResourceManager.GetString("FloatAmount", resourceCulture);
            }
        }
        public static string FloatAnimationName
        {
            get
            {
                return ResourceManager.GetString("FloatAnimationName", resourceCulture);
            }
        }
        public static string FloatDirectionDown
        {
            get
            {
                return ResourceManager.GetString("FloatDirectionDown", resourceCulture);
            }
        }
        public static string FloatDirectionUp
        {
            get
            {
                return ResourceManager.GetString("FloatDirectionUp", resourceCulture);
            }
        }
        public static string Flowchart
        {
            get
            {
                return ResourceManager.GetString("Flowchart", resourceCulture);
            }
        }
        public static string FoldedCorner
        {
            get
            {
                return ResourceManager.GetString("FoldedCorner", resourceCulture);
            }
        }
        public static string FolderXDoesntExistCreateIt
        {
            get
            {
                return ResourceManager.GetString("FolderXDoesntExistCreateIt", resourceCulture);
            }
        }
        public static string FollowedHyperlink
        {
            get
            {
                return ResourceManager.GetString("FollowedHyperlink", resourceCulture);
            }
        }
        public static string FontCaseAllCapsCommandText
        {
            get
            {
                return ResourceManager.GetString("FontCaseAllCapsCommandText", resourceCulture);
            }
        }
        public static string FontCaseAllCapsCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontCaseAllCapsCommandTransactionName", resourceCulture);
            }
        }
        public static string FontCaseCapitalizeCommandText
        {
            get
            {
                return ResourceManager.GetString("FontCaseCapitalizeCommandText", resourceCulture);
            }
        }
        public static string FontCaseCapitalizeCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontCaseCapitalizeCommandTransactionName", resourceCulture);
            }
        }
        public static string FontCaseLowerCommandText
        {
            get
            {
                return ResourceManager.GetString("FontCaseLowerCommandText", resourceCulture);
            }
        }
        public static string FontCaseLowerCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontCaseLowerCommandTransactionName", resourceCulture);
            }
        }
        public static string FontCaseSentenceCommandText
        {
            get
            {
                return ResourceManager.GetString("FontCaseSentenceCommandText", resourceCulture);
            }
        }
        public static string FontCaseSentenceCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontCaseSentenceCommandTransactionName", resourceCulture);
            }
        }
        public static string FontCaseToggleCommandText
        {
            get
            {
                return ResourceManager.GetString("FontCaseToggleCommandText", resourceCulture);
            }
        }
        public static string FontCaseToggleCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontCaseToggleCommandTransactionName", resourceCulture);
            }
        }
        public static string FontCaseUpperCommandText
        {
            get
            {
                return ResourceManager.GetString("FontCaseUpperCommandText", resourceCulture);
            }
        }
        public static string FontCaseUpperCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontCaseUpperCommandTransactionName", resourceCulture);
            }
        }
        public static string FontColor
        {
            get
            {
                return ResourceManager.GetString("FontColor", resourceCulture);
            }
        }
        public static string FontHighlightColorNoneCommandText
        {
            get
            {
                return ResourceManager.GetString("FontHighlightColorNoneCommandText", resourceCulture);
            }
        }
        public static string FontHighlightColorNoneCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("FontHighlightColorNoneCommandTransactionName", resourceCulture);
            }
        }
        public static string Fonts
        {
            get
            {
                return ResourceManager.GetString("Fonts", resourceCulture);
            }
        }
        public static string FontSize
        {
            get
            {
                return ResourceManager.GetString("FontSize", resourceCulture);
            }
        }
        public static string ForegroundColor
        {
            get
            {
                return ResourceManager.GetString("ForegroundColor", resourceCulture);
            }
        }
        public static string FormatBackground
        {
            get
            {
                return ResourceManager.GetString("FormatBackground", resourceCulture);
            }
        }
        public static string FormatBackgroundCommandText
        {
            get
            {
                return ResourceManager.GetString("FormatBackgroundCommandText", resourceCulture);
            }
        }
        public static string FormatBackgroundToolTip
        {
            get
            {
                return ResourceManager.GetString("FormatBackgroundToolTip", resourceCulture);
            }
        }
        public static string FormatPicture
        {
            get
            {
                return ResourceManager.GetString("FormatPicture", resourceCulture);
            }
        }
        public static string FormatShape
        {
            get
            {
                return ResourceManager.GetString("FormatShape", resourceCulture);
            }
        }
        public static string FormatTextBox
        {
            get
            {
                return ResourceManager.GetString("FormatTextBox", resourceCulture);
            }
        }
        public static string FormatTextBoxAutofitTargetLanguageToolTip
        {
            get
            {
                return ResourceManager.GetString("FormatTextBoxAutofitTargetLanguageToolTip", resourceCulture);
            }
        }
        public static string FormatTextBoxTransactionName
        {
            get
            {
                return ResourceManager.GetString("FormatTextBoxTransactionName", resourceCulture);
            }
        }
        public static string Forums
        {
            get
            {
                return ResourceManager.GetString("Forums", resourceCulture);
            }
        }
        public static string Frame
        {
            get
            {
                return ResourceManager.GetString("Frame", resourceCulture);
            }
        }
        public static string FrameLink
        {
            get
            {
                return ResourceManager.GetString("FrameLink", resourceCulture);
            }
        }
        public static string Freeform
        {
            get
            {
                return ResourceManager.GetString("Freeform", resourceCulture);
            }
        }
        public static string FreeformMotionPath
        {
            get
            {
                return ResourceManager.GetString("FreeformMotionPath", resourceCulture);
            }
        }
        public static string FreeformMotionPathCustom
        {
            get
            {
                return ResourceManager.GetString("FreeformMotionPathCustom", resourceCulture);
            }
        }
        public static string FromSimple
        {
            get
            {
                return ResourceManager.GetString("FromSimple", resourceCulture);
            }
        }
        public static string FTP
        {
            get
            {
                return ResourceManager.GetString("FTP", resourceCulture);
            }
        }
        public static string FTPOverwrite
        {
            get
            {
                return ResourceManager.GetString("FTPOverwrite", resourceCulture);
            }
        }
        public static string FTPServerNameMissing
        {
            get
            {
                return ResourceManager.GetString("FTPServerNameMissing", resourceCulture);
            }
        }
        public static string FTPStopUpload
        {
            get
            {
                return ResourceManager.GetString("FTPStopUpload", resourceCulture);
            }
        }
        public static string FTPUploadCancelled
        {
            get
            {
                return ResourceManager.GetString("FTPUploadCancelled", resourceCulture);
            }
        }
        public static string FTPUsernameMissing
        {
            get
            {
                return ResourceManager.GetString("FTPUsernameMissing", resourceCulture);
            }
        }
        public static string FTPXFileUploadedToY
        {
            get
            {
                return ResourceManager.GetString("FTPXFileUploadedToY", resourceCulture);
            }
        }
        public static string FullReflection10PxOffset
        {
            get
            {
                return ResourceManager.GetString("FullReflection10PxOffset", resourceCulture);
            }
        }
        public static string FullReflection5PxOffset
        {
            get
            {
                return ResourceManager.GetString("FullReflection5PxOffset", resourceCulture);
            }
        }
        public static string FullReflectionTouching
        {
            get
            {
                return ResourceManager.GetString("FullReflectionTouching", resourceCulture);
            }
        }
        public static string FullScreen
        {
            get
            {
                return ResourceManager.GetString("FullScreen", resourceCulture);
            }
        }
        public static string FullScreenCommandText
        {
            get
            {
                return ResourceManager.GetString("FullScreenCommandText", resourceCulture);
            }
        }
        public static string FullScreenCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("FullScreenCommandToolTipTitle", resourceCulture);
            }
        }
        public static string FullscreenVariableTriggerSubscriptionOnly
        {
            get
            {
                return ResourceManager.GetString("FullscreenVariableTriggerSubscriptionOnly", resourceCulture);
            }
        }
        public static string GearIcon
        {
            get
            {
                return ResourceManager.GetString("GearIcon", resourceCulture);
            }
        }
        public static string GeneralAppOptions
        {
            get
            {
                return ResourceManager.GetString("GeneralAppOptions", resourceCulture);
            }
        }
        public static string GeneralIOException
        {
            get
            {
                return ResourceManager.GetString("GeneralIOException", resourceCulture);
            }
        }
        public static string Generate
        {
            get
            {
                return ResourceManager.GetString("Generate", resourceCulture);
            }
        }
        public static string GenerateAltTextBulkDetailHeader
        {
            get
            {
                return ResourceManager.GetString("GenerateAltTextBulkDetailHeader", resourceCulture);
            }
        }
        public static string GenerateAltTextBulkDetailSubHeader
        {
            get
            {
                return ResourceManager.GetString("GenerateAltTextBulkDetailSubHeader", resourceCulture);
            }
        }
        public static string GenerateAltTextBulkOperationLabel
        {
            get
            {
                return ResourceManager.GetString("GenerateAltTextBulkOperationLabel", resourceCulture);
            }
        }
        public static string GenerateCaptions
        {
            get
            {
                return ResourceManager.GetString("GenerateCaptions", resourceCulture);
            }
        }
        public static string GenerateCaptionsBulkDetailHeader
        {
            get
            {
                return ResourceManager.GetString("GenerateCaptionsBulkDetailHeader", resourceCulture);
            }
        }
        public static string GenerateCaptionsBulkDetailSubHeader
        {
            get
            {
                return ResourceManager.GetString("GenerateCaptionsBulkDetailSubHeader", resourceCulture);
            }
        }
        public static string GenerateCaptionsBulkOperationLabel
        {
            get
            {
                return ResourceManager.GetString("GenerateCaptionsBulkOperationLabel", resourceCulture);
            }
        }
        public static string GenerateCaptionsToolTip
        {
            get
            {
                return ResourceManager.GetString("GenerateCaptionsToolTip", resourceCulture);
            }
        }
        public static string GeneratingPreviewEscToCancel
        {
            get
            {
                return ResourceManager.GetString("GeneratingPreviewEscToCancel", resourceCulture);
            }
        }
        public static string Glossary_BG
        {
            get
            {
                return ResourceManager.GetString("Glossary_BG", resourceCulture);
            }
        }
        public static string Glossary_DivA
        {
            get
            {
                return ResourceManager.GetString("Glossary_DivA", resourceCulture);
            }
        }
        public static string Glossary_DivB
        {
            get
            {
                return ResourceManager.GetString("Glossary_DivB", resourceCulture);
            }
        }
        public static string Glossary_DivC
        {
            get
            {
                return ResourceManager.GetString("Glossary_DivC", resourceCulture);
            }
        }
        public static string Glossary_HeadingText
        {
            get
            {
                return ResourceManager.GetString("Glossary_HeadingText", resourceCulture);
            }
        }
        public static string Glossary_Hover
        {
            get
            {
                return ResourceManager.GetString("Glossary_Hover", resourceCulture);
            }
        }
        public static string Glossary_Selected
        {
            get
            {
                return ResourceManager.GetString("Glossary_Selected", resourceCulture);
            }
        }
        public static string Glossary_SelectedText
        {
            get
            {
                return ResourceManager.GetString("Glossary_SelectedText", resourceCulture);
            }
        }
        public static string Glossary_Text
        {
            get
            {
                return ResourceManager.GetString("Glossary_Text", resourceCulture);
            }
        }
        public static string GlossaryExport
        {
            get
            {
                return ResourceManager.GetString("GlossaryExport", resourceCulture);
            }
        }
        public static string GlossaryImport
        {
            get
            {
                return ResourceManager.GetString("GlossaryImport", resourceCulture);
            }
        }
        public static string GlossaryItem
        {
            get
            {
                return ResourceManager.GetString("GlossaryItem", resourceCulture);
            }
        }
        public static string GlossaryMultiDeletePrompt
        {
            get
            {
                return ResourceManager.GetString("GlossaryMultiDeletePrompt", resourceCulture);
            }
        }
        public static string GlossaryTermColon
        {
            get
            {
                return ResourceManager.GetString("GlossaryTermColon", resourceCulture);
            }
        }
        public static string Glow
        {
            get
            {
                return ResourceManager.GetString("Glow", resourceCulture);
            }
        }
        public static string GotoCommandText
        {
            get
            {
                return ResourceManager.GetString("GotoCommandText", resourceCulture);
            }
        }
        public static string GotoCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("GotoCommandToolTipTitle", resourceCulture);
            }
        }
        public static string GoToTime
        {
            get
            {
                return ResourceManager.GetString("GoToTime", resourceCulture);
            }
        }
        public static string GradientAngle
        {
            get
            {
                return ResourceManager.GetString("GradientAngle", resourceCulture);
            }
        }
        public static string GradientFillCommandText
        {
            get
            {
                return ResourceManager.GetString("GradientFillCommandText", resourceCulture);
            }
        }
        public static string GradientFromCenter
        {
            get
            {
                return ResourceManager.GetString("GradientFromCenter", resourceCulture);
            }
        }
        public static string GradientFromCorner
        {
            get
            {
                return ResourceManager.GetString("GradientFromCorner", resourceCulture);
            }
        }
        public static string GradientLinearDiagonal
        {
            get
            {
                return ResourceManager.GetString("GradientLinearDiagonal", resourceCulture);
            }
        }
        public static string GradientLinearDown
        {
            get
            {
                return ResourceManager.GetString("GradientLinearDown", resourceCulture);
            }
        }
        public static string GradientLinearLeft
        {
            get
            {
                return ResourceManager.GetString("GradientLinearLeft", resourceCulture);
            }
        }
        public static string GradientLinearRight
        {
            get
            {
                return ResourceManager.GetString("GradientLinearRight", resourceCulture);
            }
        }
        public static string GradientLinearUp
        {
            get
            {
                return ResourceManager.GetString("GradientLinearUp", resourceCulture);
            }
        }
        public static string GradientPresetBrass
        {
            get
            {
                return ResourceManager.GetString("GradientPresetBrass", resourceCulture);
            }
        }
        public static string GradientPresetCalmWater
        {
            get
            {
                return ResourceManager.GetString("GradientPresetCalmWater", resourceCulture);
            }
        }
        public static string GradientPresetChrome
        {
            get
            {
                return ResourceManager.GetString("GradientPresetChrome", resourceCulture);
            }
        }
        public static string GradientPresetChromeII
        {
            get
            {
                return ResourceManager.GetString("GradientPresetChromeII", resourceCulture);
            }
        }
        public static string GradientPresetDaybreak
        {
            get
            {
                return ResourceManager.GetString("GradientPresetDaybreak", resourceCulture);
            }
        }
        public static string GradientPresetDesert
        {
            get
            {
                return ResourceManager.GetString("GradientPresetDesert", resourceCulture);
            }
        }
        public static string GradientPresetEarlySunset
        {
            get
            {
                return ResourceManager.GetString("GradientPresetEarlySunset", resourceCulture);
            }
        }
        public static string GradientPresetFire
        {
            get
            {
                return ResourceManager.GetString("GradientPresetFire", resourceCulture);
            }
        }
        public static string GradientPresetFog
        {
            get
            {
                return ResourceManager.GetString("GradientPresetFog", resourceCulture);
            }
        }
        public static string GradientPresetGold
        {
            get
            {
                return ResourceManager.GetString("GradientPresetGold", resourceCulture);
            }
        }
        public static string GradientPresetGoldII
        {
            get
            {
                return ResourceManager.GetString("GradientPresetGoldII", resourceCulture);
            }
        }
        public static string GradientPresetHorizon
        {
            get
            {
                return ResourceManager.GetString("GradientPresetHorizon", resourceCulture);
            }
        }
        public static string GradientPresetLateSunset
        {
            get
            {
                return ResourceManager.GetString("GradientPresetLateSunset", resourceCulture);
            }
        }
        public static string GradientPresetMahogany
        {
            get
            {
                return ResourceManager.GetString("GradientPresetMahogany", resourceCulture);
            }
        }
        public static string GradientPresetMoss
        {
            get
            {
                return ResourceManager.GetString("GradientPresetMoss", resourceCulture);
            }
        }
        public static string GradientPresetNightfall
        {
            get
            {
                return ResourceManager.GetString("GradientPresetNightfall", resourceCulture);
            }
        }
        public static string GradientPresetOcean
        {
            get
            {
                return ResourceManager.GetString("GradientPresetOcean", resourceCulture);
            }
        }
        public static string GradientPresetParchment
        {
            get
            {
                return ResourceManager.GetString("GradientPresetParchment", resourceCulture);
            }
        }
        public static string GradientPresetPeacock
        {
            get
            {
                return ResourceManager.GetString("GradientPresetPeacock", resourceCulture);
            }
        }
        public static string GradientPresetRainbow
        {
            get
            {
                return ResourceManager.GetString("GradientPresetRainbow", resourceCulture);
            }
        }
        public static string GradientPresetRainbowII
        {
            get
            {
                return ResourceManager.GetString("GradientPresetRainbowII", resourceCulture);
            }
        }
        public static string GradientPresetSapphire
        {
            get
            {
                return ResourceManager.GetString("GradientPresetSapphire", resourceCulture);
            }
        }
        public static string GradientPresetSilver
        {
            get
            {
                return ResourceManager.GetString("GradientPresetSilver", resourceCulture);
            }
        }
        public static string GradientPresetWheat
        {
            get
            {
                return ResourceManager.GetString("GradientPresetWheat", resourceCulture);
            }
        }
        public static string GradientStopColor
        {
            get
            {
                return ResourceManager.GetString("GradientStopColor", resourceCulture);
            }
        }
        public static string GradientStopPosition
        {
            get
            {
                return ResourceManager.GetString("GradientStopPosition", resourceCulture);
            }
        }
        public static string GradientStopX
        {
            get
            {
                return ResourceManager.GetString("GradientStopX", resourceCulture);
            }
        }
        public static string GradientType
        {
            get
            {
                return ResourceManager.GetString("GradientType", resourceCulture);
            }
        }
        public static string GradientVariationDark
        {
            get
            {
                return ResourceManager.GetString("GradientVariationDark", resourceCulture);
            }
        }
        public static string GradientVariationLight
        {
            get
            {
                return ResourceManager.GetString("GradientVariationLight", resourceCulture);
            }
        }
        public static string Grayscale
        {
            get
            {
                return ResourceManager.GetString("Grayscale", resourceCulture);
            }
        }
        public static string Gridlines
        {
            get
            {
                return ResourceManager.GetString("Gridlines", resourceCulture);
            }
        }
        public static string GridlinesToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("GridlinesToolTipTitle", resourceCulture);
            }
        }
        public static string GridsAndGuidesCommandText
        {
            get
            {
                return ResourceManager.GetString("GridsAndGuidesCommandText", resourceCulture);
            }
        }
        public static string GridsAndGuidesCommandTooltip
        {
            get
            {
                return ResourceManager.GetString("GridsAndGuidesCommandTooltip", resourceCulture);
            }
        }
        public static string GridSettingsCommandText
        {
            get
            {
                return ResourceManager.GetString("GridSettingsCommandText", resourceCulture);
            }
        }
        public static string Group
        {
            get
            {
                return ResourceManager.GetString("Group", resourceCulture);
            }
        }
        public static string Group_Accessibility
        {
            get
            {
                return ResourceManager.GetString("Group_Accessibility", resourceCulture);
            }
        }
        public static string Group_Base
        {
            get
            {
                return ResourceManager.GetString("Group_Base", resourceCulture);
            }
        }
        public static string Group_Button
        {
            get
            {
                return ResourceManager.GetString("Group_Button", resourceCulture);
            }
        }
        public static string Group_Checkbox
        {
            get
            {
                return ResourceManager.GetString("Group_Checkbox", resourceCulture);
            }
        }
        public static string Group_Editor
        {
            get
            {
                return ResourceManager.GetString("Group_Editor", resourceCulture);
            }
        }
        public static string Group_Glossary
        {
            get
            {
                return ResourceManager.GetString("Group_Glossary", resourceCulture);
            }
        }
        public static string Group_InfoPanel
        {
            get
            {
                return ResourceManager.GetString("Group_InfoPanel", resourceCulture);
            }
        }
        public static string Group_InfoPanelPopup
        {
            get
            {
                return ResourceManager.GetString("Group_InfoPanelPopup", resourceCulture);
            }
        }
        public static string Group_ListItem
        {
            get
            {
                return ResourceManager.GetString("Group_ListItem", resourceCulture);
            }
        }
        public static string Group_Logo
        {
            get
            {
                return ResourceManager.GetString("Group_Logo", resourceCulture);
            }
        }
        public static string Group_Menu
        {
            get
            {
                return ResourceManager.GetString("Group_Menu", resourceCulture);
            }
        }
        public static string Group_Outline
        {
            get
            {
                return ResourceManager.GetString("Group_Outline", resourceCulture);
            }
        }
        public static string Group_Resource
        {
            get
            {
                return ResourceManager.GetString("Group_Resource", resourceCulture);
            }
        }
        public static string Group_ScrollArea
        {
            get
            {
                return ResourceManager.GetString("Group_ScrollArea", resourceCulture);
            }
        }
        public static string Group_SearchInput
        {
            get
            {
                return ResourceManager.GetString("Group_SearchInput", resourceCulture);
            }
        }
        public static string Group_SeekControl
        {
            get
            {
                return ResourceManager.GetString("Group_SeekControl", resourceCulture);
            }
        }
        public static string Group_Tabs
        {
            get
            {
                return ResourceManager.GetString("Group_Tabs", resourceCulture);
            }
        }
        public static string Group_Timer
        {
            get
            {
                return ResourceManager.GetString("Group_Timer", resourceCulture);
            }
        }
        public static string Group_Transcript
        {
            get
            {
                return ResourceManager.GetString("Group_Transcript", resourceCulture);
            }
        }
        public static string Group_Volume
        {
            get
            {
                return ResourceManager.GetString("Group_Volume", resourceCulture);
            }
        }
        public static string Group_Window
        {
            get
            {
                return ResourceManager.GetString("Group_Window", resourceCulture);
            }
        }
        public static string GroupCommandText
        {
            get
            {
                return ResourceManager.GetString("GroupCommandText", resourceCulture);
            }
        }
        public static string GroupMenuCommandText
        {
            get
            {
                return ResourceManager.GetString("GroupMenuCommandText", resourceCulture);
            }
        }
        public static string GroupNewLine
        {
            get
            {
                return ResourceManager.GetString("GroupNewLine", resourceCulture);
            }
        }
        public static string GroupObjects
        {
            get
            {
                return ResourceManager.GetString("GroupObjects", resourceCulture);
            }
        }
        public static string GroupObjectsTransactionName
        {
            get
            {
                return ResourceManager.GetString("GroupObjectsTransactionName", resourceCulture);
            }
        }
        public static string GrowAmount
        {
            get
            {
                return ResourceManager.GetString("GrowAmount", resourceCulture);
            }
        }
        public static string GrowAnimationName
        {
            get
            {
                return ResourceManager.GetString("GrowAnimationName", resourceCulture);
            }
        }
        public static string GrowToLargestCommandText
        {
            get
            {
                return ResourceManager.GetString("GrowToLargestCommandText", resourceCulture);
            }
        }
        public static string Guides
        {
            get
            {
                return ResourceManager.GetString("Guides", resourceCulture);
            }
        }
        public static string GuidesCommandText
        {
            get
            {
                return ResourceManager.GetString("GuidesCommandText", resourceCulture);
            }
        }
        public static string GuidesCommandToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("GuidesCommandToolTipTitle", resourceCulture);
            }
        }
        public static string GuidesCommandTransactionName
        {
            get
            {
                return ResourceManager.GetString("GuidesCommandTransactionName", resourceCulture);
            }
        }
        public static string GuidesToolTipTitle
        {
            get
            {
                return ResourceManager.GetString("GuidesToolTipTitle", resourceCulture);
            }
        }
        public static string HalfFrame
        {
            get
            {
                return ResourceManager.GetString("HalfFrame", resourceCulture);
            }
        }
        public static string HalfReflection10PxOffset
        {
            get
            {
                return ResourceManager.GetString("HalfReflection10PxOffset", resourceCulture);
            }
        }
        public static string HalfReflection5PxOffset
        {
            get
            {
                return ResourceManager.GetString("HalfReflection5PxOffset", resourceCulture);
            }
        }
    }
}
