/*
 * Tracks whether flag evaluation is inside a project scope, along with an epoch counter that rises
 * on every scope change, and announces each change to subscribers. AdvanceProjectEpoch stores the
 * scope first, then increments the epoch, logs, and finally raises the event.
 */
#nullable enable
namespace Zaldaren.Configuration.Internal;

using System;
using System.Threading;
using Serilog;

internal sealed class ProjectScopeCoordinator : IProjectScopeCoordinator
{
    public event EventHandler<ProjectEpochChangedEventArgs>? ProjectEpochChanged;

    // Accessed through Interlocked so scope changes are visible to readers on other threads.
    private int projectScopeState;
    /// <summary>
    /// Starts at 0 and only increases, so the first advance yields epoch 1.
    /// </summary>
    private long projectEpoch;
    private readonly ILogger logger;

    public ProjectScopeCoordinator(ILogger logger)
    {
        this.logger = logger;
    }

    public long ProjectEpoch => Interlocked.Read(ref projectEpoch);

    /// <summary>
    /// Swapping 0 for 0 never changes the field; this is only an atomic read of the 0/1 scope
    /// state.
    /// </summary>
    public bool IsInProjectScope => Interlocked.CompareExchange(ref projectScopeState, 0, 0) == 1;

    public void AdvanceProjectEpoch(bool isInProjectScope)
    {
        Interlocked.Exchange(ref projectScopeState, isInProjectScope ? 1 : 0);
        var epoch = Interlocked.Increment(ref projectEpoch);
        logger.Debug(
            "Advancing feature flag project epoch to {ProjectEpoch} with project scope {IsInProjectScope}",
            epoch,
            isInProjectScope);
        ProjectEpochChanged?.Invoke(this, new ProjectEpochChangedEventArgs(isInProjectScope));
    }
}
