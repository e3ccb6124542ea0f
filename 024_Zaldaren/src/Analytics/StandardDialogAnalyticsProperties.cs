/*
 * Dialog property keys, plus vocabularies for two of them. The nested DialogResult and UiFramework
 * classes hold the allowed strings for the dialog_result and ui_framework keys.
 */
namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned dialog operational Mixpanel property names shared across dialog analytics shims.
    /// </summary>
    public static class StandardDialogAnalyticsProperties
    {
        public const string DialogName = "dialog_name";
        public const string DialogInstanceId = "dialog_instance_id";
        public const string IsModal = "is_modal";
        public const string UiFramework = "ui_framework";
        public const string DialogResult = "dialog_result";
        public const string DurationMs = "duration_ms";
        public const string MessageBoxSource = "message_box_source";
    }

    public static class StandardDialogAnalyticsPropertyValues
    {
        /// <summary>
        /// Each value is the lower-cased name of a WinForms DialogResult member, with OK written as
        /// ok.
        /// </summary>
        public static class DialogResult
        {
            public const string None = "none";
            public const string Ok = "ok";
            public const string Cancel = "cancel";
            public const string Yes = "yes";
            public const string No = "no";
            public const string Abort = "abort";
            public const string Retry = "retry";
            public const string Ignore = "ignore";
        }

        /// <summary>
        /// Lower-case framework tags. The class name matches the UiFramework key constant, so
        /// qualify it with its outer class.
        /// </summary>
        public static class UiFramework
        {
            public const string WinForms = "winforms";
            public const string Wpf = "wpf";
            public const string Native = "native";
        }
    }
}
