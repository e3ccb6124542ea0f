/*
 * Keeps the most recent diagnostic failure messages in memory, up to 200, for later reading.
 * Network, download and sync failures all go through one private method that appends to a shared
 * queue under a lock, dropping the oldest entry when full; reads and clears use the same lock.
 */
namespace Zaldaren.ThreeSixty.Core.Internal
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using Zaldaren.ThreeSixty.Model;

    internal sealed class DiagnosticLogger : IDiagnosticsLogManager
    {
        private const int MaxMessageCount = 200;

        private readonly object queueLock = new object();

        private readonly Queue<NetworkFailureLogMessage> messages = new Queue<NetworkFailureLogMessage>();

        public IEnumerable<NetworkFailureLogMessage> Messages
        {
            get
            {
                lock (queueLock)
                {
                    // Returns a copy, so callers can enumerate it while other threads keep
                    // logging.
                    return messages.ToArray();
                }
            }
        }

        public void ClearMessages()
        {
            lock (queueLock)
            {
                messages.Clear();
            }
        }

        public Task LogNetworkRequestFailureAsync(string uri, string message)
        {
            Log(DiagnosticLogMessageType.NetworkRequestFailed, uri, message);

            // The work is done synchronously, so an already-completed task is returned.
            return Task.FromResult(true);
        }

        public Task LogDownloadFailureAsync(string uri, string message)
        {
            Log(DiagnosticLogMessageType.DownloadFailed, uri, message);

            return Task.FromResult(true);
        }
        
        public Task LogSyncFailureAsync(string message)
        {
            // Sync failures have no URI, so an empty string fills that slot.
            Log(DiagnosticLogMessageType.SyncFailed, string.Empty, message);

            return Task.FromResult(true);
        }

        private void Log(DiagnosticLogMessageType messageType, string uri, string message)
        {
            var networkFailureLogMessage = new NetworkFailureLogMessage(messageType, uri, message);

            try
            {
                lock (queueLock)
                {
                    // At 200 entries the oldest is dropped before the new one is added, so the
                    // count never exceeds MaxMessageCount; for example, the 201st message evicts
                    // the first.
                    if (messages.Count >= MaxMessageCount)
                    {
                        messages.Dequeue();
                    }

                    messages.Enqueue(networkFailureLogMessage);
                }
            }
            catch
            {
                // Do nothing. We don't want to crash the application because a diagnostic log message could not be queued.
            }
        }
    }
}
