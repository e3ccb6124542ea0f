using System;
using System.Diagnostics;

namespace Zaldaren.PublishToMp4;

/// <summary>
/// Watches the process that started this one (its id is given on the command line) and raises
/// ParentProcessDied once it has ended, or at once when it is already gone.
/// </summary>
internal sealed class ParentProcessMonitor
{
    private readonly int parentProcessId;

    public ParentProcessMonitor(int parentProcessId)
    {
        this.parentProcessId = parentProcessId;
    }

    public event EventHandler ParentProcessDied;

    public void StartMonitoring()
    {
        Process parent;
        try
        {
            parent = Process.GetProcessById(parentProcessId);
        }
        catch (ArgumentException)
        {
            OnParentProcessDied();
            return;
        }

        parent.EnableRaisingEvents = true;
        parent.Exited += (sender, args) => OnParentProcessDied();
        if (parent.HasExited)
            OnParentProcessDied();
    }

    private void OnParentProcessDied() => ParentProcessDied?.Invoke(this, EventArgs.Empty);
}
