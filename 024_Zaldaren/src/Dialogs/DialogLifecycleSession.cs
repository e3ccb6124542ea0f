/*
 * Tracks one shown dialog until it closes. The stopwatch starts at construction, and the first
 * Close publishes a closed event carrying the elapsed time.
 */
using System;
using System.Diagnostics;
using System.Threading;

namespace Zaldaren.Dialogs {
    public sealed class DialogLifecycleSession {
        private readonly DialogShownNotification shown;
        private readonly Action<DialogLifecycleNotification> publish;
        private readonly Stopwatch stopwatch = Stopwatch.StartNew();
        private int isClosed;

        internal DialogLifecycleSession(DialogShownNotification shown, Action<DialogLifecycleNotification> publish) => (this.shown, this.publish) = (shown, publish);

        public void Close(DialogLifecycleResult result) {
            // The atomic swap lets only the first Close, from any thread, publish; later calls
            // return silently.
            if (Interlocked.Exchange(ref isClosed, 1) != 0)
                return;

            publish(new DialogClosedNotification(shown, result, stopwatch.Elapsed));
        }
    }
}
