using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.VisualStudio.Threading;

namespace ElbeLia.Agent.Hosting;

/// <summary>
/// Runs an agent operation on the UI thread. The flushing form then lets the UI handle what the
/// operation posted (layout, paint, ribbon updates) before the result goes back, so that the next
/// snapshot sees the editor settled.
/// </summary>
internal static class AuthoringAgentUiFlush
{
    public static async Task<T> RunOnUiThreadAsync<T>(JoinableTaskFactory joinableTaskFactory, Func<Task<T>> work, CancellationToken cancellationToken)
    {
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        var result = await work();
        Application.DoEvents();
        return result;
    }

    public static async Task<T> RunOnUiThreadWithoutPostFlushAsync<T>(JoinableTaskFactory joinableTaskFactory, Func<Task<T>> work, CancellationToken cancellationToken)
    {
        await joinableTaskFactory.SwitchToMainThreadAsync(cancellationToken);
        return await work();
    }
}
