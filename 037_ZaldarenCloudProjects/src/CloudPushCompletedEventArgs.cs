using System;
namespace Zaldaren.CloudProjects;

/// <summary>
/// Reports the end of one project's push attempt, whatever happened during it.
/// </summary>
internal sealed class CloudPushCompletedEventArgs(
    string projectId,
    CloudPushOutcome outcome
) : EventArgs
{
    /// <summary>
    /// The project whose push ended; paired with Outcome so handlers need no other state.
    /// </summary>
    public string ProjectId { get; } = projectId;

    public CloudPushOutcome Outcome { get; } = outcome;
}
