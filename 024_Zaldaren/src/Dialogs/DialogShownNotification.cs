/*
 * Opening event for a dialog instance; it adds no data beyond the shared fields and its type.
 */
using System;

namespace Zaldaren.Dialogs {
    public sealed class DialogShownNotification : DialogLifecycleNotification {
        public DialogShownNotification(string dialogName, Guid instanceId, bool isModal, DialogUiFramework uiFramework, string messageBoxSource) : base(dialogName, instanceId, isModal, uiFramework, messageBoxSource) {
        }
    }
}
