using System;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace Zaldaren.Windows.Forms;

/// <summary>
/// Waiting on the UI thread for work that runs elsewhere without freezing the windows.
/// </summary>
public static class TaskMessagePumpExtensions
{
    private const int PumpIntervalMilliseconds = 10;

    /// <summary>
    /// Blocks until the task ends, handling the thread's window messages meanwhile; a failure of
    /// the task is rethrown as it was thrown.
    /// </summary>
    public static void WaitAndPumpMessages(this Task task)
    {
        var handle = ((IAsyncResult)task).AsyncWaitHandle;
        while (!task.IsCompleted)
        {
            Application.DoEvents();
            handle.WaitOne(PumpIntervalMilliseconds);
        }

        task.GetAwaiter().GetResult();
    }
}
