#nullable enable
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using StreamJsonRpc;

namespace Zaldaren.ThreeSixty.Model.CloudProjects
{
    /// <summary>
    /// Classifies failures from cloud-file transfer and platform-registration calls.
    /// </summary>
    public static class CloudTransferErrors
    {
        /// <summary>
        /// ERROR_DISK_FULL: the copy cannot make room.
        /// </summary>
        public const int DiskFullHResult = unchecked((int)0x80070070);

        /// <summary>
        /// Whether <paramref name="exception"/> describes a failure that is expected to clear
        /// on its own: lost connectivity, a platform that is briefly unable to answer, or a
        /// server, rate-limit or timeout error.
        /// </summary>
        public static bool IsTransient(Exception exception)
        {
            return Unwrap(exception) switch
            {
                FileNotFoundException => false,
                DirectoryNotFoundException => false,

                // A full disk won't clear by retrying; any other I/O fault might.
                IOException io => !IsDiskFull(io),

                HttpClientException http => http.IsServerError || http.IsRateLimited || (int)http.StatusCode == 408,
                HttpRequestException request => request.StatusCode is { } status
                    ? (int)status >= 500 || status == (HttpStatusCode)429 || status == HttpStatusCode.RequestTimeout
                    : true,
                System.Net.Sockets.SocketException => true,
                TimeoutException => true,
                TaskCanceledException => true,

                // The platform was reached but wedged mid-call; the next ping settles whether it is back.
                RemoteInvocationException => true,

                _ => false
            };
        }

        public static bool IsDiskFull(IOException exception)
        {
            // The low 16 bits of an HRESULT carry the Win32 error code; for DiskFullHResult this
            // yields 112.
            var code = exception.HResult & 0xFFFF;
            return code is 39 or 112; // HANDLE_DISK_FULL / DISK_FULL
        }

        /// <summary>
        /// Whether the reason is reaching the platform at all, as opposed to answering or having
        /// not signed anyone in. Only this failure justifies showing local copies as the stale
        /// copies; a signed-out account has no projects to be stale.
        /// </summary>
        public static bool IsConnectivityFailure(Exception exception)
        {
            return Unwrap(exception) switch
            {
                // Only an answer that never came; one that arrived as an HTTP error still reached the service.
                HttpRequestException request => request.StatusCode is null,
                System.Net.Sockets.SocketException => true,
                RemoteInvocationException => false,
                _ => false
            };
        }

        /// <summary>
        /// Whether the platform refused the request as forbidden rather than failing to answer it.
        /// </summary>
        public static bool IsAccessDenied(Exception exception) => Unwrap(exception) is HttpClientException http && http.IsForbidden;

        /// <summary>
        /// Whether <paramref name="exception"/> is a file copy failing in a way a later attempt can clear
        /// — the remote dying mid-copy rather than a missing file or a full disk. That is the one failure
        /// that warrants backing off: it means the network is unreliable rather than that this account
        /// must stop.
        /// </summary>
        public static bool IsCloudTransferFailure(Exception exception)
        {
            var inner = Unwrap(exception);

            // A local I/O fault is not a transfer failure, unless it is a socket dropping underneath it
            // (.NET Framework has no HttpIOException to tell the HTTP stream breaking).
            var transferCause = inner is IOException io && inner.InnerException is not System.Net.Sockets.SocketException;

            return IsTransient(exception) && !transferCause;
        }

        // Strips RPC and aggregate wrappers to reach the platform's actual answer. A wrapper with no inner
        // exception is returned as it is, so the caller can ask it about itself.
        private static Exception Unwrap(Exception exception)
        {
            var current = exception;
            // Unwrapping follows only the first inner exception, so an AggregateException with
            // several causes is judged by its first one alone.
            while (current is RemoteInvocationException or AggregateException && current.InnerException != null)
            {
                current = current.InnerException;
            }

            return current;
        }
    }
}
