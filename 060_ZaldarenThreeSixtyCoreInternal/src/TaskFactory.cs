/*
 * Delegates to Task.Delay, and cancelling the token ends the delay as a cancelled task.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.ThreeSixty.Core.Internal;

internal sealed class TaskFactory : ITaskFactory
{
    public Task Delay(TimeSpan delay, CancellationToken token = default) => Task.Delay(delay, token);
}
