/*
 * Exposes an asynchronous update check and a WasRun flag.
 */
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal interface ICheckForUpdates
{
    bool WasRun { get; }

    Task CheckForUpdatesAsync();
}
