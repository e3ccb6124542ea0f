/*
 * Starting to listen returns the redirect URI together with a task that completes with the
 * callback string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IOidcLoopbackListener
{
    (string RedirectUri, Task<string> WaitForCallbackAsync) StartListening(CancellationToken cancellationToken);
}
