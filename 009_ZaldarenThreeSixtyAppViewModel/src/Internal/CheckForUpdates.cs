/*
 * Runs a manual update check by clearing any snooze on product updates and then signing in with a
 * reason string. WasRun is set before anything is awaited, so it reads true even while sign-in is
 * pending or after it fails.
 */
using System.Threading.Tasks;
using Zaldaren.ThreeSixty.Common.Deployment;

namespace Zaldaren.ThreeSixty.App.ViewModel.Internal;

internal sealed class CheckForUpdates : ICheckForUpdates
{
    private readonly IApplicationState applicationState;
    private readonly global::Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates;

    public bool WasRun { get; private set; }

    public CheckForUpdates(
        IApplicationState applicationState,
        global::Zaldaren.ThreeSixty.Common.Deployment.ISnoozeProductUpdates snoozeProductUpdates)
    {
        this.applicationState = applicationState;
        this.snoozeProductUpdates = snoozeProductUpdates;
    }

    public async Task CheckForUpdatesAsync()
    {
        WasRun = true;
        snoozeProductUpdates.Resume();
        await applicationState.SignInAsync("check for updates").ConfigureAwait(false);
    }
}
