namespace Zaldaren.Analytics
{
    /// <summary>
    /// Stable standard-owned dialog operational event names. These properties are owned by Standard because
    /// dialogs are reused across course element workflows and cannot carry a single narrower feature vocabulary.
    /// </summary>
    public static class StandardDialogAnalyticsEvents
    {
        /// <summary>
        /// Shown and Closed are paired by dialog_instance_id.
        /// </summary>
        public const string DialogShown = "Dialog Shown";
        public const string DialogClosed = "Dialog Closed";
    }
}
