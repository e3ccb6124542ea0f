namespace Zaldaren.Wpf.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "18.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal Resources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((resourceMan == null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Zaldaren.Wpf.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        public static string AnErrorOccurred {
            get {
                return ResourceManager.GetString("AnErrorOccurred", resourceCulture);
            }
        }

        public static string ApiForbidden {
            get {
                return ResourceManager.GetString("ApiForbidden", resourceCulture);
            }
        }

        public static string CalloutWindowGotItButtonText {
            get {
                return ResourceManager.GetString("CalloutWindowGotItButtonText", resourceCulture);
            }
        }

        public static string CalloutWindowNextButtonText {
            get {
                return ResourceManager.GetString("CalloutWindowNextButtonText", resourceCulture);
            }
        }

        public static string CalloutWindowPageCounterText {
            get {
                return ResourceManager.GetString("CalloutWindowPageCounterText", resourceCulture);
            }
        }

        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }

        public static string CancellingDotDotDot {
            get {
                return ResourceManager.GetString("CancellingDotDotDot", resourceCulture);
            }
        }

        public static string CouldNotConnectToServiceForReason {
            get {
                return ResourceManager.GetString("CouldNotConnectToServiceForReason", resourceCulture);
            }
        }

        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }

        public static string Details {
            get {
                return ResourceManager.GetString("Details", resourceCulture);
            }
        }

        public static string DownloadFailed {
            get {
                return ResourceManager.GetString("DownloadFailed", resourceCulture);
            }
        }

        public static string ErrorReportMessageRun01of04 {
            get {
                return ResourceManager.GetString("ErrorReportMessageRun01of04", resourceCulture);
            }
        }

        public static string FeedbackAdditionalDetailsOptional {
            get {
                return ResourceManager.GetString("FeedbackAdditionalDetailsOptional", resourceCulture);
            }
        }

        public static string FeedbackAdditionalDetailsRequired {
            get {
                return ResourceManager.GetString("FeedbackAdditionalDetailsRequired", resourceCulture);
            }
        }

        public static string FeedbackLearnMore {
            get {
                return ResourceManager.GetString("FeedbackLearnMore", resourceCulture);
            }
        }

        public static string GlossaryDetails {
            get {
                return ResourceManager.GetString("GlossaryDetails", resourceCulture);
            }
        }

        public static string GlossaryDetailsShort {
            get {
                return ResourceManager.GetString("GlossaryDetailsShort", resourceCulture);
            }
        }

        public static string InReview {
            get {
                return ResourceManager.GetString("InReview", resourceCulture);
            }
        }

        public static string Keep {
            get {
                return ResourceManager.GetString("Keep", resourceCulture);
            }
        }

        public static string Landara {
            get {
                return ResourceManager.GetString("Landara", resourceCulture);
            }
        }

        public static string LearnMoreDotDotDot {
            get {
                return ResourceManager.GetString("LearnMoreDotDotDot", resourceCulture);
            }
        }

        public static string LoadingDotDotDot {
            get {
                return ResourceManager.GetString("LoadingDotDotDot", resourceCulture);
            }
        }

        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }

        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }

        public static string PleaseEnterANumber {
            get {
                return ResourceManager.GetString("PleaseEnterANumber", resourceCulture);
            }
        }

        public static string PleaseEnterValidUrIUrn {
            get {
                return ResourceManager.GetString("PleaseEnterValidUrIUrn", resourceCulture);
            }
        }

        public static string PublishFailedSecondMessageUnableToPublish {
            get {
                return ResourceManager.GetString("PublishFailedSecondMessageUnableToPublish", resourceCulture);
            }
        }

        public static string PublishedToReview {
            get {
                return ResourceManager.GetString("PublishedToReview", resourceCulture);
            }
        }

        public static string RequestTimedOut {
            get {
                return ResourceManager.GetString("RequestTimedOut", resourceCulture);
            }
        }

        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }

        public static string ReviewComplete {
            get {
                return ResourceManager.GetString("ReviewComplete", resourceCulture);
            }
        }

        public static string RunInBackground {
            get {
                return ResourceManager.GetString("RunInBackground", resourceCulture);
            }
        }

        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }

        public static string SignIn {
            get {
                return ResourceManager.GetString("SignIn", resourceCulture);
            }
        }

        public static string SourceLanguage {
            get {
                return ResourceManager.GetString("SourceLanguage", resourceCulture);
            }
        }

        public static string Submit {
            get {
                return ResourceManager.GetString("Submit", resourceCulture);
            }
        }

        public static string Translations {
            get {
                return ResourceManager.GetString("Translations", resourceCulture);
            }
        }

        public static string XErrorReport {
            get {
                return ResourceManager.GetString("XErrorReport", resourceCulture);
            }
        }

        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }

        public static string YouMustBeSignedInToAccessThisApi {
            get {
                return ResourceManager.GetString("YouMustBeSignedInToAccessThisApi", resourceCulture);
            }
        }

        public static string TranslationProgressCollapse {
            get {
                return ResourceManager.GetString("TranslationProgressCollapse", resourceCulture);
            }
        }

        public static string TranslationProgressExpand {
            get {
                return ResourceManager.GetString("TranslationProgressExpand", resourceCulture);
            }
        }

        public static string TranslationProgressCancellingUpdates {
            get {
                return ResourceManager.GetString("TranslationProgressCancellingUpdates", resourceCulture);
            }
        }

        public static string TranslationProgressCancellingImports {
            get {
                return ResourceManager.GetString("TranslationProgressCancellingImports", resourceCulture);
            }
        }

        public static string TranslationProgressCancellingTranslations {
            get {
                return ResourceManager.GetString("TranslationProgressCancellingTranslations", resourceCulture);
            }
        }

        public static string TranslationProgressUpdatingHeaderOneLanguage {
            get {
                return ResourceManager.GetString("TranslationProgressUpdatingHeaderOneLanguage", resourceCulture);
            }
        }

        public static string TranslationProgressUpdatingHeader {
            get {
                return ResourceManager.GetString("TranslationProgressUpdatingHeader", resourceCulture);
            }
        }

        public static string TranslationProgressImportingHeaderOneLanguage {
            get {
                return ResourceManager.GetString("TranslationProgressImportingHeaderOneLanguage", resourceCulture);
            }
        }

        public static string TranslationProgressImportingHeader {
            get {
                return ResourceManager.GetString("TranslationProgressImportingHeader", resourceCulture);
            }
        }

        public static string TranslationProgressTranslatingHeaderOneLanguage {
            get {
                return ResourceManager.GetString("TranslationProgressTranslatingHeaderOneLanguage", resourceCulture);
            }
        }

        public static string TranslationProgressTranslatingHeader {
            get {
                return ResourceManager.GetString("TranslationProgressTranslatingHeader", resourceCulture);
            }
        }

        public static string TranslationProgressCancelUpdates {
            get {
                return ResourceManager.GetString("TranslationProgressCancelUpdates", resourceCulture);
            }
        }

        public static string TranslationProgressCancelImports {
            get {
                return ResourceManager.GetString("TranslationProgressCancelImports", resourceCulture);
            }
        }

        public static string TranslationProgressCancelTranslation {
            get {
                return ResourceManager.GetString("TranslationProgressCancelTranslation", resourceCulture);
            }
        }

        public static string TranslationProgressLanguagesComplete {
            get {
                return ResourceManager.GetString("TranslationProgressLanguagesComplete", resourceCulture);
            }
        }

        public static string TranslationProgressCourseTextUpdates {
            get {
                return ResourceManager.GetString("TranslationProgressCourseTextUpdates", resourceCulture);
            }
        }

        public static string TranslationProgressCourseTextTranslation {
            get {
                return ResourceManager.GetString("TranslationProgressCourseTextTranslation", resourceCulture);
            }
        }

        public static string TranslationProgressMediaUpdates {
            get {
                return ResourceManager.GetString("TranslationProgressMediaUpdates", resourceCulture);
            }
        }

        public static string TranslationProgressMediaTranslation {
            get {
                return ResourceManager.GetString("TranslationProgressMediaTranslation", resourceCulture);
            }
        }

        public static string TranslationProgressFinalizing {
            get {
                return ResourceManager.GetString("TranslationProgressFinalizing", resourceCulture);
            }
        }

        public static string TranslationProgressCourseTextImports {
            get {
                return ResourceManager.GetString("TranslationProgressCourseTextImports", resourceCulture);
            }
        }

        public static string TranslationProgressMediaImports {
            get {
                return ResourceManager.GetString("TranslationProgressMediaImports", resourceCulture);
            }
        }

        public static string AllLogsDeletedSuccessfully {
            get {
                return ResourceManager.GetString("AllLogsDeletedSuccessfully", resourceCulture);
            }
        }

        public static string ApiOverrides {
            get {
                return ResourceManager.GetString("ApiOverrides", resourceCulture);
            }
        }

        public static string Cache {
            get {
                return ResourceManager.GetString("Cache", resourceCulture);
            }
        }

        public static string ClearCache {
            get {
                return ResourceManager.GetString("ClearCache", resourceCulture);
            }
        }

        public static string ClearCachePrompt {
            get {
                return ResourceManager.GetString("ClearCachePrompt", resourceCulture);
            }
        }

        public static string DeleteLogs {
            get {
                return ResourceManager.GetString("DeleteLogs", resourceCulture);
            }
        }

        public static string DeleteLogsPrompt {
            get {
                return ResourceManager.GetString("DeleteLogsPrompt", resourceCulture);
            }
        }

        public static string DiagnosticInformationCopiedToClipboard {
            get {
                return ResourceManager.GetString("DiagnosticInformationCopiedToClipboard", resourceCulture);
            }
        }

        public static string DiagnosticMessagesCopiedToClipboard {
            get {
                return ResourceManager.GetString("DiagnosticMessagesCopiedToClipboard", resourceCulture);
            }
        }

        public static string InternalTools {
            get {
                return ResourceManager.GetString("InternalTools", resourceCulture);
            }
        }

        public static string InvalidApiUriOverrides {
            get {
                return ResourceManager.GetString("InvalidApiUriOverrides", resourceCulture);
            }
        }

        public static string LatestMessages {
            get {
                return ResourceManager.GetString("LatestMessages", resourceCulture);
            }
        }

        public static string LocalData {
            get {
                return ResourceManager.GetString("LocalData", resourceCulture);
            }
        }

        public static string LocalDataDeletedSuccessfully {
            get {
                return ResourceManager.GetString("LocalDataDeletedSuccessfully", resourceCulture);
            }
        }

        public static string Logs {
            get {
                return ResourceManager.GetString("Logs", resourceCulture);
            }
        }

        public static string NetworkRequestFailed {
            get {
                return ResourceManager.GetString("NetworkRequestFailed", resourceCulture);
            }
        }

        public static string Options {
            get {
                return ResourceManager.GetString("Options", resourceCulture);
            }
        }

        public static string RestartDesktopServicePrompt {
            get {
                return ResourceManager.GetString("RestartDesktopServicePrompt", resourceCulture);
            }
        }

        public static string RestartRequired {
            get {
                return ResourceManager.GetString("RestartRequired", resourceCulture);
            }
        }

        public static string Save {
            get {
                return ResourceManager.GetString("Save", resourceCulture);
            }
        }

        public static string SaveApiUriOverrides {
            get {
                return ResourceManager.GetString("SaveApiUriOverrides", resourceCulture);
            }
        }

        public static string SomeLogsFailedToDelete {
            get {
                return ResourceManager.GetString("SomeLogsFailedToDelete", resourceCulture);
            }
        }

        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }

        public static string StorylineIsRunning {
            get {
                return ResourceManager.GetString("StorylineIsRunning", resourceCulture);
            }
        }

        public static string StorylineIsRunningTryAgain {
            get {
                return ResourceManager.GetString("StorylineIsRunningTryAgain", resourceCulture);
            }
        }

        public static string SyncFailed {
            get {
                return ResourceManager.GetString("SyncFailed", resourceCulture);
            }
        }
    }
}

