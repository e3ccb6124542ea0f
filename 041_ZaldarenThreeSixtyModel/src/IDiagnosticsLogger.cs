/*
 * Logs three kinds of failure asynchronously: network requests and downloads with their URI, and
 * syncs with only a message.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Model
{
    public interface IDiagnosticsLogger
    {
        Task LogNetworkRequestFailureAsync(string uri, string message);
        
        Task LogDownloadFailureAsync(string uri, string message);
        
        Task LogSyncFailureAsync(string message);
    }
}
