/*
 * Starts listening and returns a redirect address plus a task yielding the response string.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface IOidcCallbackListener
{
    (string redirectAddress, Task<string> response) StartListening(CancellationToken cancellationToken);
}
