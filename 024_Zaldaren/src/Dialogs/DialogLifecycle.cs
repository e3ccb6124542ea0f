/*
 * Publishes dialog shown and closed events on one process-wide stream. PublishShown emits the
 * shown event and returns a session whose Close later pushes the matching closed event into the
 * same subject. Ignored dialog types produce neither an event nor a session.
 */
using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace Zaldaren.Dialogs {
    public static class DialogLifecycle {
        /// <summary>
        /// Synchronized so OnNext calls from different threads reach subscribers one at a time.
        /// </summary>
        private static readonly ISubject<DialogLifecycleNotification> WhenDialogLifecycleChangedSubject = Subject.Synchronize<DialogLifecycleNotification>(new Subject<DialogLifecycleNotification>());

        public static IObservable<DialogLifecycleNotification> WhenDialogLifecycleChanged => WhenDialogLifecycleChangedSubject;

        public static DialogLifecycleSession PublishShown(Type dialogType, bool isModal, DialogUiFramework uiFramework, string messageBoxSource = null) {
            // Callers receive null for ignored types and must null-check before calling Close.
            if (DialogAnalyticsIgnoreAttribute.IsIgnored(dialogType))
                return null;

            // A fresh Guid per call links this shown event to the later closed event for the same
            // dialog instance.
            var shown = new DialogShownNotification(dialogType.Name, Guid.NewGuid(), isModal, uiFramework, messageBoxSource);
            var session = new DialogLifecycleSession(shown, WhenDialogLifecycleChangedSubject.OnNext);
            WhenDialogLifecycleChangedSubject.OnNext(shown);
            return session;
        }
    }

    public abstract class DialogLifecycleNotification {
        protected DialogLifecycleNotification(string dialogName, Guid instanceId, bool isModal, DialogUiFramework uiFramework, string messageBoxSource) =>
            (DialogName, InstanceId, IsModal, UiFramework, MessageBoxSource) = (dialogName, instanceId, isModal, uiFramework, messageBoxSource);

        public string DialogName { get; }
        public Guid InstanceId { get; }
        public bool IsModal { get; }
        public DialogUiFramework UiFramework { get; }
        public string MessageBoxSource { get; }
    }
}
