using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Doubles.Windows.Threading;

/// <summary>
/// <see cref="Task.Factory"/> behind <see cref="ITaskFactory"/>.
/// </summary>
public sealed class TaskFactoryWrapper : ITaskFactory
{
    public Task StartNew(Action action, CancellationToken cancellationToken, TaskCreationOptions creationOptions, TaskScheduler scheduler) =>
        Task.Factory.StartNew(action, cancellationToken, creationOptions, scheduler);
}
