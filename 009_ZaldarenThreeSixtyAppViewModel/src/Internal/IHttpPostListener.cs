/*
 * Listener contract: listen on one URI, then await a cancellable callback for a redirect URI,
 * returned as a string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IHttpPostListener
{
    void StartListening(string listenUri);
    Task<string> WaitForCallbackAsync(string redirectUri, CancellationToken token);
}
