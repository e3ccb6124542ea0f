using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Microsoft.VisualStudio.Threading;

namespace Zaldaren.Wpf;

/// <summary>
/// Async command that won't let the user call it again until it completes.
/// </summary>
/// <remarks>
/// <see cref="JoinableTaskFactory"/> is for part to help detect dead locks - ViewModels can be constructed
/// on the UI thread, so that controls can bind to them.
/// Use this for all asynchronous commands executed on the UI in Storyline.
/// </remarks>
public sealed class NonReentrantAsyncCommand : ICommand
{
    private bool _executing;
    private readonly Func<object, Task> _asyncExecuteFunc;
    private readonly JoinableTaskFactory _joinableTaskFactory;

    public NonReentrantAsyncCommand(
        JoinableTaskFactory joinableTaskFactory,
        Func<Task> asyncExecuteFunc)
        : this(joinableTaskFactory, _ => asyncExecuteFunc())
    {
    }

    public NonReentrantAsyncCommand(
        JoinableTaskFactory joinableTaskFactory,
        Func<object, Task> asyncExecuteFunc)
    {
        _joinableTaskFactory = joinableTaskFactory;
        _asyncExecuteFunc = asyncExecuteFunc;
    }

    public bool CanExecute(object? parameter) => !_executing;

    /// <summary>
    /// Fire-and-forget: exceptions from the function are not rethrown to the caller of Execute.
    /// </summary>
    public void Execute(object? parameter) => ExecuteAsync(parameter).Forget();

    private async Task ExecuteAsync(object? parameter)
    {
        // Set before the first await so a second Execute arriving in the same UI tick already sees
        // CanExecute false.
        _executing = true;
        try
        {
            // Ensure we're running on the main thread, so it's safe to fire the event. As an added bonus
            // any binding that is run afterwards (e.g. toggle a loading wheel) will be run on the UI thread.
            await _joinableTaskFactory.SwitchToMainThreadAsync();
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);

            // RunAsync registers the work with the factory, so a main-thread wait on it can join
            // instead of deadlocking.
            await _joinableTaskFactory.RunAsync(() => _asyncExecuteFunc(parameter));
        }
        finally
        {
            // Cleared before the event fires, so handlers querying CanExecute see true again even
            // when the function threw.
            _executing = false;
            await _joinableTaskFactory.SwitchToMainThreadAsync();
            CanExecuteChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public event EventHandler? CanExecuteChanged;
}
