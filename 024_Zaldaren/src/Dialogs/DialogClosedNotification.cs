/*
 * Closing event that copies identity fields from its matching shown event, so both carry one
 * instance id, and adds the outcome and how long the dialog was open.
 */
using System;

namespace Zaldaren.Dialogs {
    public sealed class DialogClosedNotification : DialogLifecycleNotification {
        public DialogClosedNotification(DialogShownNotification shown, DialogLifecycleResult result, TimeSpan duration) : base(shown.DialogName, shown.InstanceId, shown.IsModal, shown.UiFramework, shown.MessageBoxSource) => (Result, Duration) = (result, duration);

        public DialogLifecycleResult Result { get; }
        public TimeSpan Duration { get; }
    }
}
