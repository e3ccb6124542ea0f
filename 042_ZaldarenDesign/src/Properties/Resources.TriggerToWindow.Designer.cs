namespace Zaldaren.Design.Properties {
    public partial class Resources {
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerVarBetweenXandY {
            get {
                return ResourceManager.GetString("TriggerVarBetweenXandY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerVarFromX {
            get {
                return ResourceManager.GetString("TriggerVarFromX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerVarToX {
            get {
                return ResourceManager.GetString("TriggerVarToX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWhen {
            get {
                return ResourceManager.GetString("TriggerWhen", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonAddConditionTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonAddConditionTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonDeleteConditionTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonDeleteConditionTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonEditConditionTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonEditConditionTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonNewVariableTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonNewVariableTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonOpenTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonOpenTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonTestURLTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonTestURLTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerWizButtonWindowTooltip {
            get {
                return ResourceManager.GetString("TriggerWizButtonWindowTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TriggerX {
            get {
                return ResourceManager.GetString("TriggerX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TruncatedFormatString {
            get {
                return ResourceManager.GetString("TruncatedFormatString", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TryAgain {
            get {
                return ResourceManager.GetString("TryAgain", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TryAgainFeedback {
            get {
                return ResourceManager.GetString("TryAgainFeedback", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TryAiAudioButtonText {
            get {
                return ResourceManager.GetString("TryAiAudioButtonText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TryAiAudioMessage {
            get {
                return ResourceManager.GetString("TryAiAudioMessage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TurnMotionPath {
            get {
                return ResourceManager.GetString("TurnMotionPath", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Tutorials {
            get {
                return ResourceManager.GetString("Tutorials", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TutorialsNewLine {
            get {
                return ResourceManager.GetString("TutorialsNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TypeColonX {
            get {
                return ResourceManager.GetString("TypeColonX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string TypingTransationName {
            get {
                return ResourceManager.GetString("TypingTransationName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnableToPublishToAP {
            get {
                return ResourceManager.GetString("UnableToPublishToAP", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Unassigned {
            get {
                return ResourceManager.GetString("Unassigned", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnassignedVariable {
            get {
                return ResourceManager.GetString("UnassignedVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Underline {
            get {
                return ResourceManager.GetString("Underline", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UndoCommandText {
            get {
                return ResourceManager.GetString("UndoCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UndoCommandToolTipitleDefault {
            get {
                return ResourceManager.GetString("UndoCommandToolTipitleDefault", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UndoCommandToolTipTitle {
            get {
                return ResourceManager.GetString("UndoCommandToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UndoLast {
            get {
                return ResourceManager.GetString("UndoLast", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UndoX {
            get {
                return ResourceManager.GetString("UndoX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UngroupCommandText {
            get {
                return ResourceManager.GetString("UngroupCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UngroupObjectsTransactionName {
            get {
                return ResourceManager.GetString("UngroupObjectsTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnhideAccessibilityIssue {
            get {
                return ResourceManager.GetString("UnhideAccessibilityIssue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnhideAccessibilityIssueTooltip {
            get {
                return ResourceManager.GetString("UnhideAccessibilityIssueTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnhideAllAccessibilityIssues {
            get {
                return ResourceManager.GetString("UnhideAllAccessibilityIssues", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnhideAllAccessibilityIssuesTooltip {
            get {
                return ResourceManager.GetString("UnhideAllAccessibilityIssuesTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnifiedThemeDark {
            get {
                object obj = ResourceManager.GetObject("UnifiedThemeDark", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnifiedThemeDarkNew {
            get {
                object obj = ResourceManager.GetObject("UnifiedThemeDarkNew", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnifiedThemeLight {
            get {
                object obj = ResourceManager.GetObject("UnifiedThemeLight", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap UnifiedThemeLightNew {
            get {
                object obj = ResourceManager.GetObject("UnifiedThemeLightNew", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UniqueNameRequiredDialogTitle {
            get {
                return ResourceManager.GetString("UniqueNameRequiredDialogTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Unlimited {
            get {
                return ResourceManager.GetString("Unlimited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnlockVisibility {
            get {
                return ResourceManager.GetString("UnlockVisibility", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Unnamed {
            get {
                return ResourceManager.GetString("Unnamed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Unsupported_Trigger {
            get {
                return ResourceManager.GetString("Unsupported_Trigger", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnsupportedImageFormat {
            get {
                return ResourceManager.GetString("UnsupportedImageFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UnsupportedLmsTrackingMode {
            get {
                return ResourceManager.GetString("UnsupportedLmsTrackingMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UntitledLayerX {
            get {
                return ResourceManager.GetString("UntitledLayerX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UntitledScene {
            get {
                return ResourceManager.GetString("UntitledScene", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UntitledSlide {
            get {
                return ResourceManager.GetString("UntitledSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Up {
            get {
                return ResourceManager.GetString("Up", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpArrow {
            get {
                return ResourceManager.GetString("UpArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateCaptions {
            get {
                return ResourceManager.GetString("UpdateCaptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdatePreview {
            get {
                return ResourceManager.GetString("UpdatePreview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateScale {
            get {
                return ResourceManager.GetString("UpdateScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateStyleFromSelection {
            get {
                return ResourceManager.GetString("UpdateStyleFromSelection", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateTextStyleCommandTransactionName {
            get {
                return ResourceManager.GetString("UpdateTextStyleCommandTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateTextStyleTooltip {
            get {
                return ResourceManager.GetString("UpdateTextStyleTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateTranslationCaptionRadioOptionNo {
            get {
                return ResourceManager.GetString("UpdateTranslationCaptionRadioOptionNo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateTranslationCaptionRadioOptionYes {
            get {
                return ResourceManager.GetString("UpdateTranslationCaptionRadioOptionYes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateTranslationCaptionWarningCaption {
            get {
                return ResourceManager.GetString("UpdateTranslationCaptionWarningCaption", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpdateTranslationCaptionWarningText {
            get {
                return ResourceManager.GetString("UpdateTranslationCaptionWarningText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpDownArrow {
            get {
                return ResourceManager.GetString("UpDownArrow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpgradeAutofit {
            get {
                return ResourceManager.GetString("UpgradeAutofit", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpgradeAutofitTooltip {
            get {
                return ResourceManager.GetString("UpgradeAutofitTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UpgradeProjectText {
            get {
                return ResourceManager.GetString("UpgradeProjectText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized resource of type System.Drawing.Bitmap.
        /// </summary>
        public static System.Drawing.Bitmap upgradetext {
            get {
                object obj = ResourceManager.GetObject("upgradetext", resourceCulture);
                return ((System.Drawing.Bitmap)(obj));
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UploadingCourse {
            get {
                return ResourceManager.GetString("UploadingCourse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UploadingTo360Error {
            get {
                return ResourceManager.GetString("UploadingTo360Error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UrlChangeTransactionName {
            get {
                return ResourceManager.GetString("UrlChangeTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UrlTransactioName {
            get {
                return ResourceManager.GetString("UrlTransactioName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UsageForVariableX {
            get {
                return ResourceManager.GetString("UsageForVariableX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseFlashIfAvailable {
            get {
                return ResourceManager.GetString("UseFlashIfAvailable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseFullLinksAndDocuments {
            get {
                return ResourceManager.GetString("UseFullLinksAndDocuments", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseHandCursorCommandText {
            get {
                return ResourceManager.GetString("UseHandCursorCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseHandCursorCommandTransactionName {
            get {
                return ResourceManager.GetString("UseHandCursorCommandTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseHandCursorTransactionName {
            get {
                return ResourceManager.GetString("UseHandCursorTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseHTML5WhereCompatible {
            get {
                return ResourceManager.GetString("UseHTML5WhereCompatible", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseModernText {
            get {
                return ResourceManager.GetString("UseModernText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseModernTextTooltip {
            get {
                return ResourceManager.GetString("UseModernTextTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UserClicksOrSwipes {
            get {
                return ResourceManager.GetString("UserClicksOrSwipes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UserMaySkip {
            get {
                return ResourceManager.GetString("UserMaySkip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UserMustAnswer {
            get {
                return ResourceManager.GetString("UserMustAnswer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UseTheStablePlayer {
            get {
                return ResourceManager.GetString("UseTheStablePlayer", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string UsingCompleteCourseTriggers {
            get {
                return ResourceManager.GetString("UsingCompleteCourseTriggers", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ValueBetweenXtoY {
            get {
                return ResourceManager.GetString("ValueBetweenXtoY", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ValueColonX {
            get {
                return ResourceManager.GetString("ValueColonX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ValueSimple {
            get {
                return ResourceManager.GetString("ValueSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VanishingPointObjectCenter {
            get {
                return ResourceManager.GetString("VanishingPointObjectCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VanishingPointSlideCenter {
            get {
                return ResourceManager.GetString("VanishingPointSlideCenter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarConflictRenameX {
            get {
                return ResourceManager.GetString("VarConflictRenameX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Variable {
            get {
                return ResourceManager.GetString("Variable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VariableDefaultValueContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("VariableDefaultValueContainsInvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VariableNameContainsInvalidCharacters {
            get {
                return ResourceManager.GetString("VariableNameContainsInvalidCharacters", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VariableNameStartsWithUnderscore {
            get {
                return ResourceManager.GetString("VariableNameStartsWithUnderscore", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Variables {
            get {
                return ResourceManager.GetString("Variables", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VariablesGroupedByType {
            get {
                return ResourceManager.GetString("VariablesGroupedByType", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VariableUsage {
            get {
                return ResourceManager.GetString("VariableUsage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferecedByX {
            get {
                return ResourceManager.GetString("VarReferecedByX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedByShapeTriggerCondXXX {
            get {
                return ResourceManager.GetString("VarReferencedByShapeTriggerCondXXX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedByShapeXXX {
            get {
                return ResourceManager.GetString("VarReferencedByShapeXXX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedBySlideLayerTriggerCondXX {
            get {
                return ResourceManager.GetString("VarReferencedBySlideLayerTriggerCondXX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedByTriggerConditionXX {
            get {
                return ResourceManager.GetString("VarReferencedByTriggerConditionXX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedByTriggerCondX {
            get {
                return ResourceManager.GetString("VarReferencedByTriggerCondX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedByTriggerCondXX {
            get {
                return ResourceManager.GetString("VarReferencedByTriggerCondXX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarReferencedByXOnXInX {
            get {
                return ResourceManager.GetString("VarReferencedByXOnXInX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarUsedBySlideTriggerOnXinX {
            get {
                return ResourceManager.GetString("VarUsedBySlideTriggerOnXinX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarWithNameXExists {
            get {
                return ResourceManager.GetString("VarWithNameXExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VarXExistsPickUniqueNameVariable {
            get {
                return ResourceManager.GetString("VarXExistsPickUniqueNameVariable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VerticalIn {
            get {
                return ResourceManager.GetString("VerticalIn", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VerticalOut {
            get {
                return ResourceManager.GetString("VerticalOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoAssetChangeTransactionName {
            get {
                return ResourceManager.GetString("VideoAssetChangeTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoDisplayModeInNewBrowserWindow {
            get {
                return ResourceManager.GetString("VideoDisplayModeInNewBrowserWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoDisplayModeInSlide {
            get {
                return ResourceManager.GetString("VideoDisplayModeInSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoDisplayModeTransactionName {
            get {
                return ResourceManager.GetString("VideoDisplayModeTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoDisplayTransactionName {
            get {
                return ResourceManager.GetString("VideoDisplayTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoFromAndWebsiteDotDotDot {
            get {
                return ResourceManager.GetString("VideoFromAndWebsiteDotDotDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoFromFile {
            get {
                return ResourceManager.GetString("VideoFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoFromFileDotDotDot {
            get {
                return ResourceManager.GetString("VideoFromFileDotDotDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoGroup {
            get {
                return ResourceManager.GetString("VideoGroup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoModeVideo {
            get {
                return ResourceManager.GetString("VideoModeVideo", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoNewLine {
            get {
                return ResourceManager.GetString("VideoNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoNewLineVolume {
            get {
                return ResourceManager.GetString("VideoNewLineVolume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoOptions {
            get {
                return ResourceManager.GetString("VideoOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoQualityBounds {
            get {
                return ResourceManager.GetString("VideoQualityBounds", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoSourceScreenrX {
            get {
                return ResourceManager.GetString("VideoSourceScreenrX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoSourceTypeDefaultName {
            get {
                return ResourceManager.GetString("VideoSourceTypeDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoSourceTypeOnlineDefaultName {
            get {
                return ResourceManager.GetString("VideoSourceTypeOnlineDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoSourceTypeScreenrDefaultName {
            get {
                return ResourceManager.GetString("VideoSourceTypeScreenrDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoSourceTypeYouTubeDefaultName {
            get {
                return ResourceManager.GetString("VideoSourceTypeYouTubeDefaultName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VideoSourceYouTubeX {
            get {
                return ResourceManager.GetString("VideoSourceYouTubeX", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string View {
            get {
                return ResourceManager.GetString("View", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewGridlinesCommandText {
            get {
                return ResourceManager.GetString("ViewGridlinesCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewInReview360DotDotDot {
            get {
                return ResourceManager.GetString("ViewInReview360DotDotDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewQuickStartGuide {
            get {
                return ResourceManager.GetString("ViewQuickStartGuide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Views {
            get {
                return ResourceManager.GetString("Views", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewSlideCommandText {
            get {
                return ResourceManager.GetString("ViewSlideCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewSlideCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ViewSlideCommandToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewSlidesCommandText {
            get {
                return ResourceManager.GetString("ViewSlidesCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string ViewSlidesCommandToolTipTitle {
            get {
                return ResourceManager.GetString("ViewSlidesCommandToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Visited {
            get {
                return ResourceManager.GetString("Visited", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Volume {
            get {
                return ResourceManager.GetString("Volume", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Volume_SliderBG {
            get {
                return ResourceManager.GetString("Volume_SliderBG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Volume_SliderBorder {
            get {
                return ResourceManager.GetString("Volume_SliderBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Volume_ThumbBG {
            get {
                return ResourceManager.GetString("Volume_ThumbBG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Volume_ThumbBorder {
            get {
                return ResourceManager.GetString("Volume_ThumbBorder", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Volume_ThumbInner {
            get {
                return ResourceManager.GetString("Volume_ThumbInner", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VolumeChangeTransactionName {
            get {
                return ResourceManager.GetString("VolumeChangeTransactionName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VolumeNewLine {
            get {
                return ResourceManager.GetString("VolumeNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VolumeRangeException {
            get {
                return ResourceManager.GetString("VolumeRangeException", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string VolumeSimple {
            get {
                return ResourceManager.GetString("VolumeSimple", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WaitingForPreloadingToComplete {
            get {
                return ResourceManager.GetString("WaitingForPreloadingToComplete", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Washout {
            get {
                return ResourceManager.GetString("Washout", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WasPublishedToLandaraFormat {
            get {
                return ResourceManager.GetString("WasPublishedToLandaraFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagAnimationFromInteractions {
            get {
                return ResourceManager.GetString("WcagAnimationFromInteractions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagAudioControl {
            get {
                return ResourceManager.GetString("WcagAudioControl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagBypassBlocks {
            get {
                return ResourceManager.GetString("WcagBypassBlocks", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagCaptions {
            get {
                return ResourceManager.GetString("WcagCaptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagContrastMinimum {
            get {
                return ResourceManager.GetString("WcagContrastMinimum", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagHeadingsLabels {
            get {
                return ResourceManager.GetString("WcagHeadingsLabels", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagInfoAndRelationships {
            get {
                return ResourceManager.GetString("WcagInfoAndRelationships", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagKeyboard {
            get {
                return ResourceManager.GetString("WcagKeyboard", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagLowOrNoBackgroundAudio {
            get {
                return ResourceManager.GetString("WcagLowOrNoBackgroundAudio", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagNameRoleValue {
            get {
                return ResourceManager.GetString("WcagNameRoleValue", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagNonTextContent {
            get {
                return ResourceManager.GetString("WcagNonTextContent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagOrientation {
            get {
                return ResourceManager.GetString("WcagOrientation", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagPauseStopHide {
            get {
                return ResourceManager.GetString("WcagPauseStopHide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagRecommended {
            get {
                return ResourceManager.GetString("WcagRecommended", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagResizeText {
            get {
                return ResourceManager.GetString("WcagResizeText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagSuccessCriteriaFormatString {
            get {
                return ResourceManager.GetString("WcagSuccessCriteriaFormatString", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagTargetSize {
            get {
                return ResourceManager.GetString("WcagTargetSize", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagTextSpacing {
            get {
                return ResourceManager.GetString("WcagTextSpacing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WcagTimingAdjustable {
            get {
                return ResourceManager.GetString("WcagTimingAdjustable", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WeAreUnableToConnect {
            get {
                return ResourceManager.GetString("WeAreUnableToConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebNewLineObject {
            get {
                return ResourceManager.GetString("WebNewLineObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObject {
            get {
                return ResourceManager.GetString("WebObject", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectBrowserControlsToolTipTitle {
            get {
                return ResourceManager.GetString("WebObjectBrowserControlsToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectChange {
            get {
                return ResourceManager.GetString("WebObjectChange", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectDisplayModeNewBrowserWindow {
            get {
                return ResourceManager.GetString("WebObjectDisplayModeNewBrowserWindow", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectDisplayModeSlide {
            get {
                return ResourceManager.GetString("WebObjectDisplayModeSlide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectEditCommandText {
            get {
                return ResourceManager.GetString("WebObjectEditCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectHeightToolTipTitle {
            get {
                return ResourceManager.GetString("WebObjectHeightToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectMenuCommandText {
            get {
                return ResourceManager.GetString("WebObjectMenuCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectOpenCommandText {
            get {
                return ResourceManager.GetString("WebObjectOpenCommandText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectOptions {
            get {
                return ResourceManager.GetString("WebObjectOptions", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectUnavailableOverlayText {
            get {
                return ResourceManager.GetString("WebObjectUnavailableOverlayText", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectWidthToolTipTitle {
            get {
                return ResourceManager.GetString("WebObjectWidthToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebObjectWindowSizeToolTipTitle {
            get {
                return ResourceManager.GetString("WebObjectWindowSizeToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WebOjectNewLineAddressUrl {
            get {
                return ResourceManager.GetString("WebOjectNewLineAddressUrl", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WeCouldNotConnect {
            get {
                return ResourceManager.GetString("WeCouldNotConnect", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenClickedToolTipTitle {
            get {
                return ResourceManager.GetString("WhenClickedToolTipTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenNewLineClicked {
            get {
                return ResourceManager.GetString("WhenNewLineClicked", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenShouldTheCourseBeMarkedCompleteOnLmsLrs {
            get {
                return ResourceManager.GetString("WhenShouldTheCourseBeMarkedCompleteOnLmsLrs", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheLearnerCompletes {
            get {
                return ResourceManager.GetString("WhenTheLearnerCompletes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheLearnerHasViewed {
            get {
                return ResourceManager.GetString("WhenTheLearnerHasViewed", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheUserClicksTheNextButton {
            get {
                return ResourceManager.GetString("WhenTheUserClicksTheNextButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheUserClicksTheNextButtonOrSwipesNext {
            get {
                return ResourceManager.GetString("WhenTheUserClicksTheNextButtonOrSwipesNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheUserClicksThePreviousButton {
            get {
                return ResourceManager.GetString("WhenTheUserClicksThePreviousButton", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheUserClicksThePreviousButtonOrSwipesPrevious {
            get {
                return ResourceManager.GetString("WhenTheUserClicksThePreviousButtonOrSwipesPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheUserSwipesNext {
            get {
                return ResourceManager.GetString("WhenTheUserSwipesNext", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhenTheUserSwipesPrevious {
            get {
                return ResourceManager.GetString("WhenTheUserSwipesPrevious", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WhyAmISeeing {
            get {
                return ResourceManager.GetString("WhyAmISeeing", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WidgetFromFile {
            get {
                return ResourceManager.GetString("WidgetFromFile", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WidgetFromFileDotDotDot {
            get {
                return ResourceManager.GetString("WidgetFromFileDotDotDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WidgetFromMediaGalleryDotDotDot {
            get {
                return ResourceManager.GetString("WidgetFromMediaGalleryDotDotDot", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WidgetNewLine {
            get {
                return ResourceManager.GetString("WidgetNewLine", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Widgets {
            get {
                return ResourceManager.GetString("Widgets", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string WidthColon {
            get {
                return ResourceManager.GetString("WidthColon", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Win7PlatformUpdateRequiredFormat {
            get {
                return ResourceManager.GetString("Win7PlatformUpdateRequiredFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Window {
            get {
                return ResourceManager.GetString("Window", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Window_BG {
            get {
                return ResourceManager.GetString("Window_BG", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Window_DivA {
            get {
                return ResourceManager.GetString("Window_DivA", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Window_DivB {
            get {
                return ResourceManager.GetString("Window_DivB", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string.
        /// </summary>
        public static string Window_Inner {
            get {
                return ResourceManager.GetString("Window_Inner", resourceCulture);
            }
        }
    }
}
