using System;
using System.Threading;
using System.Threading.Tasks;

namespace Zaldaren.Doubles.Windows.Threading;

/// <summary>
/// The task factory as its users call it, so that code can take the factory or a double of it.
/// </summary>
public interface ITaskFactory
{
    Task StartNew(Action action, CancellationToken cancellationToken, TaskCreationOptions creationOptions, TaskScheduler scheduler);
}
