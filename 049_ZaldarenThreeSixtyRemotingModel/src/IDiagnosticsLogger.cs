/*
 * Declares a sink for three kinds of failure report: network request, download and sync. Each call
 * returns void, so the caller learns the outcome only through the completion source it passes in.
 */
namespace Zaldaren.ThreeSixty.Remoting.Model
{
    public interface IDiagnosticsLogger
    {
        void LogNetworkRequestFailureAsync(
            string uri,
            string message,
            MarshalableCompletionSource marshalableCompletionSource);

        void LogDownloadFailureAsync(
            string uri,
            string message,
            MarshalableCompletionSource marshalableCompletionSource);

        void LogSyncFailureAsync(
            string message,
            MarshalableCompletionSource marshalableCompletionSource);
    }
}
